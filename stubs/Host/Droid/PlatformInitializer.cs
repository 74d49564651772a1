// Stands in for the Android head's IPlatformInitializer: the native services the shared app asks
// the container for.
using System;
using LMS.App.Domain.Contracts.UI;
using LMS.App.Domain.Contracts.UI.Native;
using Prism;
using Prism.Ioc;

namespace LMS.Host.Droid
{
    public class PlatformInitializer : IPlatformInitializer
    {
        public PlatformInitializer(Action<string> print, ILocalizeNativeService localizeNativeService)
        {
            LocalizeNativeService = localizeNativeService;
            ToastNativeService = new ToastNativeService(print);
            FileNativeService = new FileNativeService(print);
        }

        public ILocalizeNativeService LocalizeNativeService { get; }

        public ToastNativeService ToastNativeService { get; }

        public FileNativeService FileNativeService { get; }

        public DownloadNativeService DownloadNativeService { get; } = new DownloadNativeService();

        public CookieNativeService CookieNativeService { get; } = new CookieNativeService();

        public StatusBarNativeService StatusBarNativeService { get; } = new StatusBarNativeService();

        public PlatformColorsNativeService PlatformColorsNativeService { get; } = new PlatformColorsNativeService();

        /// <summary>
        /// The localize service is the instance also registered in the DependencyService.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterInstance<ILocalizeNativeService>(LocalizeNativeService);
            containerRegistry.RegisterInstance<IToastNativeService>(ToastNativeService);
            containerRegistry.RegisterInstance<IFileNativeService>(FileNativeService);
            containerRegistry.RegisterInstance<IDownloadNativeService>(DownloadNativeService);
            containerRegistry.RegisterInstance<ICookieNativeService>(CookieNativeService);
            containerRegistry.RegisterInstance<IStatusBarNativeService>(StatusBarNativeService);
            containerRegistry.RegisterInstance<IPlatformColorsNativeService>(PlatformColorsNativeService);
            containerRegistry.RegisterSingleton<IPushNotificationService, PushNotificationService>();
        }
    }
}
