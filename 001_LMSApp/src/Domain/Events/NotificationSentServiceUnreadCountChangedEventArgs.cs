/*
 * Carries the new unread count for a change event; the count is set once and cannot change
 * afterwards.
 */
using System;

namespace LMS.App.Domain.Events
{
    public class NotificationSentServiceUnreadCountChangedEventArgs : EventArgs
    {
        public NotificationSentServiceUnreadCountChangedEventArgs(int unreadCount)
        {
            UnreadCount = unreadCount;
        }

        public int UnreadCount { get; }
    }
}
