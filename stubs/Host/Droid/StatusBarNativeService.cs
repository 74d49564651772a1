// Stands in for the Android head's IStatusBarNativeService: whether the status bar shows.
using LMS.App.Domain.Contracts.UI.Native;

namespace LMS.Host.Droid
{
    public class StatusBarNativeService : IStatusBarNativeService
    {
        public bool Visible { get; private set; } = true;

        public void UpdateVisibility(bool visible) => Visible = visible;
    }
}
