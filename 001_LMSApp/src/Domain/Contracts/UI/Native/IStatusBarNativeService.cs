/*
 * Native contract that shows or hides the status bar according to a bool.
 */
namespace LMS.App.Domain.Contracts.UI.Native
{
    public interface IStatusBarNativeService
    {
        void UpdateVisibility(bool visible);
    }
}
