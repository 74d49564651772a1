// Stands in for Xamarin.Essentials' DeviceDisplay: the Host's headless screen, one pixel per unit.
namespace Xamarin.Essentials
{
    public static class DeviceDisplay
    {
        /// <summary>The main screen.</summary>
        public static DisplayInfo MainDisplayInfo { get; } = new DisplayInfo(1);
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double density)
        {
            Density = density;
        }

        /// <summary>Pixels per device-independent unit.</summary>
        public double Density { get; }
    }
}
