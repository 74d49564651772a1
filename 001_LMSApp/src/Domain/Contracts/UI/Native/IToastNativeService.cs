/*
 * Native contract that shows a message as either a long or a short alert.
 */
namespace LMS.App.Domain.Contracts.UI.Native
{
    public interface IToastNativeService
    {
        void LongAlert(string message);

        void ShortAlert(string message);
    }
}
