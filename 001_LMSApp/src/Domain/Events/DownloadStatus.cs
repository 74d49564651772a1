/*
 * Download states with implicit values 0 to 4, in declaration order.
 */
namespace LMS.App.Domain.Events
{
    public enum DownloadStatus
    {
        Started,
        Running,
        Completed,
        Error,
        Canceled
    }
}
