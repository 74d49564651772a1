// Stands in for Xam.Plugin.DeviceOrientation: the screen's orientation follows the device, turned
// by the Host with CrossDeviceOrientation.Rotate, unless the app locks it.
using System;
using Plugin.DeviceOrientation.Abstractions;
using Xamarin.Forms;

namespace Plugin.DeviceOrientation.Abstractions
{
    public enum DeviceOrientations
    {
        Portrait,
        Landscape,
        LandscapeFlipped
    }

    public class OrientationChangedEventArgs : EventArgs
    {
        public DeviceOrientations Orientation { get; set; }
    }
}

namespace Plugin.DeviceOrientation
{
    public static class CrossDeviceOrientation
    {
        public static DeviceOrientationImplementation Current { get; } = new DeviceOrientationImplementation();

        /// <summary>
        /// Host hook: the user turns the device. The screen follows unless the app locked it; a
        /// change of the screen's orientation raises OrientationChanged on the main thread.
        /// </summary>
        public static void Rotate(DeviceOrientations orientation)
        {
            Current.Rotate(orientation);
        }
    }

    /// <summary>The orientation of the device and of the screen.</summary>
    public class DeviceOrientationImplementation
    {
        private readonly object _lock = new object();
        private DeviceOrientations _device = DeviceOrientations.Portrait;
        private DeviceOrientations _screen = DeviceOrientations.Portrait;
        private DeviceOrientations? _locked;

        /// <summary>Raised when the screen's orientation changes.</summary>
        public event EventHandler<OrientationChangedEventArgs> OrientationChanged;

        /// <summary>Keeps the screen in the orientation, whichever way the device turns.</summary>
        public void LockOrientation(DeviceOrientations orientation)
        {
            lock (_lock)
            {
                _locked = orientation;
                SetScreen(orientation);
            }
        }

        /// <summary>Lets the screen follow the device again.</summary>
        public void UnlockOrientation()
        {
            lock (_lock)
            {
                _locked = null;
                SetScreen(_device);
            }
        }

        internal void Rotate(DeviceOrientations orientation)
        {
            lock (_lock)
            {
                _device = orientation;
                if (_locked == null)
                {
                    SetScreen(orientation);
                }
            }
        }

        private void SetScreen(DeviceOrientations orientation)
        {
            if (_screen == orientation)
            {
                return;
            }
            _screen = orientation;
            Device.BeginInvokeOnMainThread(() => OrientationChanged?.Invoke(this, new OrientationChangedEventArgs { Orientation = orientation }));
        }
    }
}
