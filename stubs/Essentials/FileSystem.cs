// Stands in for Xamarin.Essentials' FileSystem: the app's data folder on this machine.
using System;
using System.IO;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        /// <summary>
        /// The folder of the app's own files (database, downloads): the setting LMS_DATA_DIR, else a
        /// folder under the user's local application data. Created when missing.
        /// </summary>
        public static string AppDataDirectory
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("LMS_DATA_DIR");
                if (string.IsNullOrWhiteSpace(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "LMS.App");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}
