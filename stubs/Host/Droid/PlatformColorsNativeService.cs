// Stands in for the Android head's IPlatformColorsNativeService: the colours of the status and
// navigation bars.
using LMS.App.Domain.Contracts.UI.Native;

namespace LMS.Host.Droid
{
    public class PlatformColorsNativeService : IPlatformColorsNativeService
    {
        /// <summary>
        /// Null: the theme's own colours.
        /// </summary>
        public string MainColor { get; private set; }

        public string SecondaryColor { get; private set; }

        public bool Darker { get; private set; }

        public void Set(string mainColor, string secondaryColor, bool darker = true)
        {
            MainColor = mainColor;
            SecondaryColor = secondaryColor;
            Darker = darker;
        }

        public void Reset() => Set(null, null, false);
    }
}
