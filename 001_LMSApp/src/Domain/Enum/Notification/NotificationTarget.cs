/*
 * Targets use the powers of two 1, 2, 4 and 8, so they can be combined as bits.
 */
namespace LMS.App.Domain.Enum.Notification
{
    public enum NotificationTarget
    {
        Notification = 1,
        Email = 2,
        Push = 4,
        Message = 8
    }
}
