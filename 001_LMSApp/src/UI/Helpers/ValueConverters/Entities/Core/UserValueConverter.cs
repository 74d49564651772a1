/*
 * Maps a bound User to an avatar image source by asking the user service for a stored avatar path,
 * falling back to a bundled image name. Both services are resolved from the app container in the
 * constructor, so the container must be ready before XAML builds this converter.
 */
using System;
using System.Globalization;
using LMS.App.Domain.Entities.Security;
using Xamarin.Forms;
using Prism.Ioc;
using LMS.App.Domain.Contracts.UI.Native;
using LMS.App.Domain.Contracts.Application.Security;

namespace LMS.App.UI.Helpers.ValueConverters.Entities.Core
{
    public class UserValueConverter : IValueConverter
    {
        #region [ Properties ]

        protected readonly Lazy<IDownloadNativeService> _downloadNativeService;

        private readonly Lazy<IUserService> _userService;

        #endregion

        #region [ Constructors ]

        public UserValueConverter()
        {
            this._downloadNativeService = LMSApp.IoCContainer.Resolve<Lazy<IDownloadNativeService>>();
            this._userService = LMSApp.IoCContainer.Resolve<Lazy<IUserService>>();
        }

        #endregion

        #region [ Contracts ]

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var user = value as User;

            if (user != null)
            {
                // The "avatar" key is matched in any letter case. A null from GetAvatarPath yields
                // "avatar.png", while values that are not a User and any other key give null.
                if (parameter.ToString().ToLower() == "avatar".ToLower())
                {
                    return this._userService.Value.GetAvatarPath(user) ?? "avatar.png";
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
