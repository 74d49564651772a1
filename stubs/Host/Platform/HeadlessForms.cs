// Stands in for Xamarin.Forms.Forms.Init of the Android head: puts the headless platform in
// place before any Xamarin.Forms object is made.
using System;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace LMS.Host.Platform
{
    public static class HeadlessForms
    {
        /// <summary>
        /// Sets Device.PlatformServices, Device.Info, the phone idiom and the system resources.
        /// </summary>
        public static HeadlessPlatformServices Init(UiThread uiThread, Action<string> print, Assembly[] assemblies, string storeDirectory)
        {
            var services = new HeadlessPlatformServices(uiThread, print, assemblies, storeDirectory);
            Device.PlatformServices = services;
            Device.Info = new HeadlessDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlags(Array.Empty<string>());
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            return services;
        }
    }
}
