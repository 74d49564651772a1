// Stands in for Xamarin.Essentials' AppInfo: the installed app is the assembly of the running
// Xamarin.Forms Application.
using System;
using System.Reflection;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        private static AssemblyName AppAssemblyName => Xamarin.Forms.Application.Current.GetType().Assembly.GetName();

        /// <summary>The package name: the name of the App's assembly.</summary>
        public static string PackageName => AppAssemblyName.Name;

        /// <summary>The installed version: the version of the App's assembly.</summary>
        public static Version Version => AppAssemblyName.Version;

        /// <summary>The installed version as text.</summary>
        public static string VersionString => Version.ToString();
    }
}
