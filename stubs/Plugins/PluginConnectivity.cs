// Stands in for Xam.Plugin.Connectivity: the device's network, put on and off line by the Host with
// CrossConnectivity.SetConnected. While connected it is on Wi-Fi or on mobile data.
using System;
using System.Collections.Generic;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public enum ConnectionType
    {
        Cellular,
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
        /// Host hook: the device goes on line (true), on Wi-Fi or on mobile data, or off line
        /// (false). A change of line raises ConnectivityChanged on the calling thread.
        /// </summary>
        public static void SetConnected(bool connected, bool wifi = true)
        {
            Current.SetConnected(connected, wifi);
        }
    }

    /// <summary>The device's network connection.</summary>
    public class ConnectivityImplementation
    {
        private static readonly ConnectionType[] WIFI = { ConnectionType.WiFi };
        private static readonly ConnectionType[] CELLULAR = { ConnectionType.Cellular };
        private static readonly ConnectionType[] NONE = { };

        private bool _wifi = true;

        public bool IsConnected { get; private set; } = true;

        /// <summary>The kinds of the connections up: Wi-Fi or mobile data while connected, none otherwise.</summary>
        public IEnumerable<ConnectionType> ConnectionTypes => !IsConnected ? NONE : _wifi ? WIFI : CELLULAR;

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        internal void SetConnected(bool connected, bool wifi)
        {
            _wifi = wifi;
            if (IsConnected == connected)
            {
                return;
            }
            IsConnected = connected;
            ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs());
        }
    }
}
