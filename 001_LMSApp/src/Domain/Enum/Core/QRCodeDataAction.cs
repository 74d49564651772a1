/*
 * QR code actions with implicit values: ConfirmAttendance is 0 and AppleTest is 1.
 */
namespace LMS.App.Domain.Enum.Core
{
    public enum QRCodeDataAction
    {
        ConfirmAttendance,

        AppleTest
    }
}
