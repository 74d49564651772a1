/*
 * Base view model for popup pages. It passes every dependency unchanged to BaseViewModel and adds
 * an overridable hook for taps on the popup background.
 */
using System;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.UI;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using Prism.Navigation;

namespace LMS.App.UI.ViewModels.Base
{
    public class BasePopupNonGenericViewModel : BaseViewModel
    {
        public BasePopupNonGenericViewModel(Lazy<IConnectivityService> connectivityService,
            IDialogService dialogService,
            Lazy<IDownloadService> downloadService,
            INavigationService navigationService,
            Lazy<Domain.Contracts.Application.Notification.INotificationSentService> notificationSentService,
            IPushNotificationService pushNotificationService,
            Lazy<IAppContext> appContext)
            : base(connectivityService, dialogService, downloadService, navigationService, notificationSentService, pushNotificationService, appContext)
        {
        }

        /// <summary>
        /// The base version always answers true; subclasses override it to give a different answer
        /// for their popup.
        /// </summary>
        public virtual bool OnBackgroundClicked()
        {
            return true;
        }
    }
}
