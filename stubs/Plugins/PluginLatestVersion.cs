// Stands in for Xam.Plugin.LatestVersion: the app store's latest version is the setting
// LMS_LATEST_VERSION, else the installed version.
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Plugin.LatestVersion
{
    public static class CrossLatestVersion
    {
        public static LatestVersionImplementation Current { get; } = new LatestVersionImplementation();
    }

    public class LatestVersionImplementation
    {
        /// <summary>The version number of the app's latest release in the store.</summary>
        public Task<string> GetLatestVersionNumber()
        {
            var latest = Environment.GetEnvironmentVariable("LMS_LATEST_VERSION");
            return Task.FromResult(string.IsNullOrWhiteSpace(latest) ? AppInfo.VersionString : latest);
        }
    }
}
