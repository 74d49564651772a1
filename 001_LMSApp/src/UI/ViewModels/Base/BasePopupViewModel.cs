/*
 * Base for pop-up view models that report their outcome to whoever opened them. The opener passes
 * a TaskCompletionSource as the "completionTask" navigation parameter and awaits its task. A
 * background tap or the back button completes that task with a Cancel status, and subclasses can
 * complete it with other results.
 */
namespace LMS.App.UI.ViewModels.Base
{
    using LMS.App.Domain.Contracts.Application.Core;
    using LMS.App.Domain.Contracts.Application.Notification;
    using LMS.App.Domain.Contracts.Infrastructure.Context;
    using LMS.App.Domain.Contracts.UI;
    using LMS.App.Domain.Entities.UI;
    using LMS.App.Domain.Enum.UI;
    using Prism.Navigation;
    using System;
    using System.Threading.Tasks;

    public class BasePopupViewModel<T> : BasePopupNonGenericViewModel
    {
        #region Protected Members

        protected TaskCompletionSource<DialogResult<T>> _completionTask;

        #endregion

        #region Constructors

        public BasePopupViewModel(Lazy<IConnectivityService> connectivityService, IDialogService dialogService, Lazy<IDownloadService> downloadService, INavigationService navigationService, Lazy<INotificationSentService> notificationSentService, IPushNotificationService pushNotificationService, Lazy<IAppContext> appContext) : base(connectivityService, dialogService, downloadService, navigationService, notificationSentService, pushNotificationService, appContext)
        {
            IgnoreConnectionChanges = true;
        }

        #endregion

        #region Overrides

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Only the first source supplied is kept, so a later OnNavigatedTo can't replace it
            // and leave the opener waiting on an earlier task.
            if (_completionTask == null && parameters.ContainsKey("completionTask"))
            {
                _completionTask = parameters.GetValue<TaskCompletionSource<DialogResult<T>>>("completionTask");
            }
        }

        public override bool OnBackgroundClicked()
        {
            // TrySetResult leaves a source that is already completed untouched, so cancelling
            // after another result has been set does not throw.
            _completionTask?.TrySetResult(new DialogResult<T>() { Status = DialogResultStatus.Cancel });
            return true;
        }

        public override bool OnBackButtonPressed()
        {
            // The pop-up is cancelled first, then the base handler decides the back-button result.
            _completionTask?.TrySetResult(new DialogResult<T>() { Status = DialogResultStatus.Cancel });
            return base.OnBackButtonPressed();
        }

        #endregion
    }
}
