/*
 * Notification actions: Read as 0 and Rejected as 1.
 */
namespace LMS.App.Domain.Enum.Notification
{
    public enum NotificationHistoryActionType
    {
        Read = 0,
        Rejected = 1
    }
}
