/*
 * Wraps the remote notification service so that a successful mark-as-read or delete is followed by
 * a refresh of the unread count. MarkAsReadAsync and DeleteAsync call the remote service and, on
 * success, await UpdateUnreadCountAsync. They then return the remote result unchanged. The refresh
 * stores the count in UnreadCount and raises UnreadCountChanged. All three dependencies are Lazy,
 * so each is built at its first Value use rather than at construction.
 */
using LMS.App.Domain;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.Domain.Contracts.DistributedServices.Notification;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Enum;
using LMS.App.Domain.Enum.Notification;
using LMS.App.Domain.Events;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.Application.Notification
{
    /// <summary>
    /// Keeps the unread count from the server and refreshes it after a notification is marked as
    /// read or deleted.
    /// </summary>
    public class NotificationSentService : INotificationSentService
    {
        protected readonly Lazy<INotificationSentRemoteService> _notificationSentRemoteService;
        protected readonly Lazy<IConnectivityService> _connectivityService;
        protected readonly Lazy<IAppContext> _appContext;

        /// <summary>
        /// Raised only after a successful count query and a non-null Data, with the new count, even
        /// when the count has not changed.
        /// </summary>
        public event EventHandler<NotificationSentServiceUnreadCountChangedEventArgs> UnreadCountChanged;

        /// <summary>
        /// Starts at 0 and keeps its last value whenever a refresh is skipped or fails.
        /// </summary>
        public int UnreadCount { get; protected set; }

        public NotificationSentService(Lazy<INotificationSentRemoteService> notificationSentRemoteService,
                                       Lazy<IConnectivityService> connectivityService,
                                       Lazy<IAppContext> appContext)
        {
            _notificationSentRemoteService = notificationSentRemoteService;
            _connectivityService = connectivityService;
            _appContext = appContext;
        }

        public async Task<OperationResult<string>> MarkAsReadAsync(long id, NotificationHistoryOrigin origin, CancellationToken cancellationToken = default)
        {
            // The cancellation token reaches only this remote call; the count refresh that follows
            // takes no token.
            var result = await _notificationSentRemoteService.Value.MarkAsRead(id, origin, cancellationToken);

            if (result.Status == OperationResultStatus.Success)
            {
                // Awaited, so the returned task completes only after the refresh. The refresh
                // catches its own exceptions, so it cannot turn a successful result into a
                // failure.
                await UpdateUnreadCountAsync();
            }

            return result;
        }

        public async Task<OperationResult<string>> DeleteAsync(long id, NotificationHistoryOrigin origin, CancellationToken cancellationToken = default)
        {
            var result = await _notificationSentRemoteService.Value.Delete(id, origin, cancellationToken);

            if (result.Status == OperationResultStatus.Success)
            {
                // Same refresh as after marking as read, so a deleted unread notification lowers
                // the stored count.
                await UpdateUnreadCountAsync();
            }

            return result;
        }

        /// <summary>
        /// Callers do not await this, so it never throws: offline, logged out or on a failed
        /// request the count is left as it is.
        /// </summary>
        public async Task UpdateUnreadCountAsync()
        {
            try
            {
                // Both checks come before any request, so a logged-out or offline app sends
                // nothing and raises no event.
                if (!_appContext.Value.IsLogged || !_connectivityService.Value.IsConnected())
                {
                    return;
                }

                // A page size of 0 asks for the count only.
                var result = await _notificationSentRemoteService.Value.Get(string.Empty, null, 0, 0, true);

                // A failed status or a null Data leaves UnreadCount as it was.
                if (result.Status == OperationResultStatus.Success && result.Data != null)
                {
                    UnreadCount = result.Data.Count;
                    // Handlers run on this call's thread. An exception in a handler lands in the
                    // catch below after UnreadCount is already updated.
                    UnreadCountChanged?.Invoke(this, new NotificationSentServiceUnreadCountChangedEventArgs(UnreadCount));
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
