/*
 * Carries the new connection state; IsConnected is set once, at construction.
 */
using System;

namespace LMS.App.Domain.Events
{
    public class ConnectivityServiceConnectionChangedEventArgs : EventArgs
    {
        public ConnectivityServiceConnectionChangedEventArgs(bool isConnected)
        {
            IsConnected = isConnected;
        }

        public bool IsConnected { get; }
    }
}
