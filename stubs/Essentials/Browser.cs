// Stands in for Xamarin.Essentials' Browser: the opened address goes to the Host, which prints it.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        SystemPreferred
    }

    public static class Browser
    {
        /// <summary>
        /// Host hook: raised with each address the app opens in the browser, and the launch mode.
        /// </summary>
        public static event Action<Uri, BrowserLaunchMode> Opened;

        /// <summary>Opens the address in the browser: hands it to <see cref="Opened"/>.</summary>
        public static Task OpenAsync(Uri uri, BrowserLaunchMode launchMode)
        {
            Opened?.Invoke(uri, launchMode);
            return Task.CompletedTask;
        }
    }
}
