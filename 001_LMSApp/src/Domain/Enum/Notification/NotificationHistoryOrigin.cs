/*
 * Notification origins with implicit values 0 to 3, in declaration order.
 */
namespace LMS.App.Domain.Enum.Notification
{
    public enum NotificationHistoryOrigin
    {
        NotificationBox,
        WebPush,
        AppPush,
        AppNotificationBox
    }
}
