// Stands in for the Xamarin.Forms Android DeviceInfo of the phone: a 1080x1920 screen at 420 dpi,
// whose orientation the Host's rotate command changes.
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace LMS.Host.Platform
{
    public class HeadlessDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize =>
            CurrentOrientation.IsLandscape() ? new Size(1920, 1080) : new Size(1080, 1920);

        public override Size ScaledScreenSize =>
            new Size(PixelScreenSize.Width / ScalingFactor, PixelScreenSize.Height / ScalingFactor);

        public override double ScalingFactor => 2.625;
    }
}
