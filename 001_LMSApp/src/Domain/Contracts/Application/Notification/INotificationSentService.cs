/*
 * Contract for sent notifications that tracks an unread count. UnreadCount holds the current
 * value, UpdateUnreadCountAsync refreshes it, and UnreadCountChanged notifies listeners.
 * Mark-as-read and delete take the notification id plus its NotificationHistoryOrigin.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using LMS.App.Domain.Enum.Notification;
using LMS.App.Domain.Events;

namespace LMS.App.Domain.Contracts.Application.Notification
{
    public interface INotificationSentService
    {
        event EventHandler<NotificationSentServiceUnreadCountChangedEventArgs> UnreadCountChanged;

        int UnreadCount { get; }

        Task<OperationResult<string>> MarkAsReadAsync(
            long id,
            NotificationHistoryOrigin origin,
            CancellationToken cancellationToken = default);

        Task<OperationResult<string>> DeleteAsync(
            long id,
            NotificationHistoryOrigin origin,
            CancellationToken cancellationToken = default);

        Task UpdateUnreadCountAsync();
    }
}
