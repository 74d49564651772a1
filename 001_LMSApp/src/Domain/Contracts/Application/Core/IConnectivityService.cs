/*
 * Contract exposing the current connection state, a separate Wi-Fi check, and a ConnectionChanged
 * event.
 */
using System;
using LMS.App.Domain.Events;

namespace LMS.App.Domain.Contracts.Application.Core
{
    public interface IConnectivityService
    {
        event EventHandler<ConnectivityServiceConnectionChangedEventArgs> ConnectionChanged;

        bool IsConnected();

        bool IsConnectedOnWifi();
    }
}
