// Stands in for Xamarin.Essentials' DeviceInfo and DevicePlatform: the Host stands for an Android
// phone.
using System;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Always Android here, whatever machine runs the code, unlike Xamarin.Essentials, which
    /// reports the real device's platform.
    /// </summary>
    public static class DeviceInfo
    {
        /// <summary>The platform the app runs on: Android.</summary>
        public static DevicePlatform Platform => DevicePlatform.Android;
    }

    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        private readonly string _devicePlatform;

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");

        private DevicePlatform(string devicePlatform)
        {
            _devicePlatform = devicePlatform;
        }

        public bool Equals(DevicePlatform other) => _devicePlatform == other._devicePlatform;

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => _devicePlatform?.GetHashCode() ?? 0;

        public override string ToString() => _devicePlatform ?? string.Empty;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }
}
