/*
 * Wraps the cross-platform connectivity plugin. It reports whether the device is online or on
 * Wi-Fi, and it re-raises the plugin's change event as ConnectionChanged, carrying the current
 * connected state. The constructor subscribes to the plugin event.
 */
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Events;
using Plugin.Connectivity;
using System;
using System.Linq;

namespace LMS.App.Application.Core
{
    public class ConnectivityService : IConnectivityService
    {
        private readonly Lazy<IAppContext> _appContext;

        public event EventHandler<ConnectivityServiceConnectionChangedEventArgs> ConnectionChanged;

        public ConnectivityService(Lazy<IAppContext> appContext)
        {
            _appContext = appContext;

            CrossConnectivity.Current.ConnectivityChanged += OnConnectivityChanged;
        }

        public bool IsConnected()
        {
            if (!CrossConnectivity.IsSupported)
                return false;

            return CrossConnectivity.Current.IsConnected;
        }

        /// <summary>
        /// When the plugin is unsupported this reports Wi-Fi, so Wi-Fi-only downloads can still
        /// proceed, while IsConnected reports offline in the same case.
        /// </summary>
        public bool IsConnectedOnWifi()
        {
            if (!CrossConnectivity.IsSupported)
                return true;

            return CrossConnectivity.Current.ConnectionTypes.Contains(Plugin.Connectivity.Abstractions.ConnectionType.WiFi);
        }

        private void OnConnectivityChanged(object sender, Plugin.Connectivity.Abstractions.ConnectivityChangedEventArgs e)
        {
            ConnectionChanged?.Invoke(this, new ConnectivityServiceConnectionChangedEventArgs(IsConnected()));
        }
    }
}
