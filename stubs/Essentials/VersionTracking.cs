// Stands in for Xamarin.Essentials' VersionTracking: the versions that have run, kept in a file
// in the app's data folder.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        private const string VERSIONS_FILE_NAME = "versions.txt";

        private static readonly Dictionary<string, bool> _firstLaunchByFolder = new Dictionary<string, bool>();

        /// <summary>
        /// True during every run of the process in which the current version ran for the first time
        /// in this data folder. The first read records the version in the folder's versions file.
        /// </summary>
        public static bool IsFirstLaunchForCurrentVersion
        {
            get
            {
                var folder = FileSystem.AppDataDirectory;
                lock (_firstLaunchByFolder)
                {
                    if (!_firstLaunchByFolder.TryGetValue(folder, out var isFirst))
                    {
                        var file = Path.Combine(folder, VERSIONS_FILE_NAME);
                        var versions = File.Exists(file) ? File.ReadAllLines(file) : new string[0];
                        isFirst = !versions.Contains(AppInfo.VersionString);
                        if (isFirst)
                        {
                            File.AppendAllLines(file, new[] { AppInfo.VersionString });
                        }
                        _firstLaunchByFolder[folder] = isFirst;
                    }
                    return isFirst;
                }
            }
        }
    }
}
