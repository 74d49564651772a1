/*
 * Dialog outcomes: OK as 0 and Cancel as 1.
 */
namespace LMS.App.Domain.Enum.UI
{
    public enum DialogResultStatus
    {
        OK,
        Cancel
    }
}
