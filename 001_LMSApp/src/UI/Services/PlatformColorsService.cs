using LMS.App.Domain.Contracts.UI;
using LMS.App.Domain.Contracts.UI.Native;
using Xamarin.Forms;

namespace LMS.App.UI.Services
{
    /// <summary>
    /// Puts the platform colours into the application resources, which the pages read as
    /// MainColor and SecondaryColor, and hands them to the native side. Reset brings back the
    /// App's own colours.
    /// </summary>
    public class PlatformColorsService : IPlatformColorsService
    {
        private const string MAIN_COLOR = "MainColor";
        private const string SECONDARY_COLOR = "SecondaryColor";

        private readonly IPlatformColorsNativeService _platformColorsNativeService;
        private object _appMainColor;
        private object _appSecondaryColor;

        public PlatformColorsService(IPlatformColorsNativeService platformColorsNativeService)
        {
            _platformColorsNativeService = platformColorsNativeService;
        }

        public void Set(string mainColor, string secondaryColor)
        {
            var resources = Xamarin.Forms.Application.Current.Resources;

            // The App's own colours are kept on the first call, before they are overwritten.
            if (_appMainColor == null)
            {
                resources.TryGetValue(MAIN_COLOR, out _appMainColor);
                resources.TryGetValue(SECONDARY_COLOR, out _appSecondaryColor);
            }

            resources[MAIN_COLOR] = Color.FromHex(mainColor);
            resources[SECONDARY_COLOR] = Color.FromHex(secondaryColor);

            _platformColorsNativeService.Set(mainColor, secondaryColor);
        }

        public void Reset()
        {
            var resources = Xamarin.Forms.Application.Current.Resources;

            if (_appMainColor != null)
            {
                resources[MAIN_COLOR] = _appMainColor;
                resources[SECONDARY_COLOR] = _appSecondaryColor;
            }

            _platformColorsNativeService.Reset();
        }
    }
}
