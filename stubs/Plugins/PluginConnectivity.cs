// Stands in for Xam.Plugin.Connectivity: the device's network, put on and off line by the Host with
// CrossConnectivity.SetConnected. While connected it is on Wi-Fi.
using System;
using System.Collections.Generic;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public enum ConnectionType
    {
        WiFi
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static bool IsSupported => true;

        public static ConnectivityImplementation Current { get; } = new ConnectivityImplementation();

        /// <summary>
        /// Host hook: the device goes on line (true) or off line (false). A change raises
        /// ConnectivityChanged on the calling thread.
        /// </summary>
        public static void SetConnected(bool connected)
        {
            Current.SetConnected(connected);
        }
    }

    /// <summary>The device's network connection.</summary>
    public class ConnectivityImplementation
    {
        private static readonly ConnectionType[] WIFI = { ConnectionType.WiFi };
        private static readonly ConnectionType[] NONE = { };

        public bool IsConnected { get; private set; } = true;

        /// <summary>The kinds of the connections up: Wi-Fi while connected, none otherwise.</summary>
        public IEnumerable<ConnectionType> ConnectionTypes => IsConnected ? WIFI : NONE;

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        internal void SetConnected(bool connected)
        {
            if (IsConnected == connected)
            {
                return;
            }
            IsConnected = connected;
            ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs());
        }
    }
}
