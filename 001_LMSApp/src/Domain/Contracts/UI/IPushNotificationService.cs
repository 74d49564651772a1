/*
 * Push contract: initialize, register or clear the user's token, and report whether a notification
 * was opened.
 */
using System.Threading.Tasks;

namespace LMS.App.Domain.Contracts.UI
{
    public interface IPushNotificationService : IUIBaseService
    {
        bool HasOpenedNotification { get; }

        void Initialize();

        void TryRegisterTokenForUser();

        Task TryClearTokenForUserAsync();
    }
}
