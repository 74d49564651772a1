// Stands in for the Android head's push-notification client: the device token of this install is
// registered with the platform for the signed-in user and removed at logout. No notification
// opens the app here.
using System;
using System.IO;
using System.Threading.Tasks;
using LMS.App.Domain.Contracts.DistributedServices.Security;
using LMS.App.Domain.Contracts.UI;
using LMS.App.Domain.Enum.Security;
using LMS.App.DTO.Security;
using Prism.Navigation;
using Xamarin.Essentials;

namespace LMS.Host.Droid
{
    public class PushNotificationService : IPushNotificationService
    {
        private readonly Lazy<IUserTokenRemoteService> _userTokenRemoteService;

        private string _token;

        public PushNotificationService(Lazy<IUserTokenRemoteService> userTokenRemoteService)
        {
            _userTokenRemoteService = userTokenRemoteService;
        }

        public INavigationService NavigationService { private get; set; }

        public bool HasOpenedNotification => false;

        /// <summary>
        /// Reads this install's token, made at the first start and kept in the app's data folder.
        /// </summary>
        public void Initialize()
        {
            var path = Path.Combine(FileSystem.AppDataDirectory, "push-token");
            if (!File.Exists(path))
                File.WriteAllText(path, Guid.NewGuid().ToString("N"));
            _token = File.ReadAllText(path).Trim();
        }

        /// <summary>
        /// Not awaited by the caller; a failure leaves the user without push notifications.
        /// </summary>
        public async void TryRegisterTokenForUser()
        {
            await _userTokenRemoteService.Value.PostAsync(new UserTokenDTO { Token = _token, Type = UserTokenType.Firebase });
        }

        public async Task TryClearTokenForUserAsync()
        {
            await _userTokenRemoteService.Value.DeleteAsync(_token);
        }
    }
}
