/*
 * Resolves a platform service from the app's container and uses it to pick the logo source for a
 * Platform bound in XAML. Any other value type or parameter key gives null.
 */
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Entities.Core;
using Prism.Ioc;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace LMS.App.UI.Helpers.ValueConverters.Entities.Core
{
    public class PlatformValueConverter : IValueConverter
    {
        #region [ Properties ]

        /// <summary>
        /// Lazy defers creating the service until Convert first reads Value, rather than doing so
        /// when XAML constructs the converter.
        /// </summary>
        private readonly Lazy<IPlatformService> _platformService;

        #endregion

        #region [ Constructors ]

        public PlatformValueConverter()
        {
            this._platformService = LMSApp.IoCContainer.Resolve<Lazy<IPlatformService>>();
        }

        #endregion

        #region [ Contracts ]

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                Platform platform = value as Platform;

                if (platform != null)
                {
                    // The key is compared against the literal lowercase "logo". When the service
                    // returns a null logo path, the platform's LogoUrl is used instead.
                    if (parameter.ToString().ToLower() == "logo")
                    {
                        return this._platformService.Value.GetLogoPath(platform) ?? platform.LogoUrl;
                    }
                }

            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion

    }
}
