/*
 * Shows one image in a popup and closes it again. OnNavigatedTo copies the "image" navigation
 * parameter into Image, which the view binds to. CloseDialogCommand pops the popup and sends
 * "dialogClosed" = true back to the page below. IgnoreConnectionChanges is set in the constructor
 * before the commands are built.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.UI;
using LMS.App.UI.ViewModels.Base;
using Prism.Commands;
using Prism.Navigation;

namespace LMS.App.UI.ViewModels.Helper
{
    /// <summary>
    /// Popup that shows one image full size; "image" is its path or URL.
    /// </summary>
    public class ImageViewDialogViewModel : BasePopupNonGenericViewModel
    {
        #region Properties

        string _image;
        public string Image
        {
            get { return _image; }
            set
            {
                // The static string.Equals also treats null and null as equal, so setting the same
                // path again, or null twice, raises no change.
                if (string.Equals(_image, value))
                    return;

                _image = value;
                OnPropertyChanged();
            }
        }

        #endregion Properties

        #region Constructors

        public ImageViewDialogViewModel(Lazy<IConnectivityService> connectivityService,
            IDialogService dialogService,
            Lazy<IDownloadService> downloadService,
            INavigationService navigationService,
            Lazy<INotificationSentService> notificationSentService,
            IPushNotificationService pushNotificationService,
            Lazy<IAppContext> appContext) : base(connectivityService,
                                                 dialogService,
                                                 downloadService,
                                                 navigationService,
                                                 notificationSentService,
                                                 pushNotificationService,
                                                 appContext)
        {
            IgnoreConnectionChanges = true;
            InitializeCommands();
        }

        #endregion Constructors

        #region Commands

        private DelegateCommand _closeDialogCommand;
        public DelegateCommand CloseDialogCommand
        {
            get { return _closeDialogCommand; }
            private set
            {
                if (Equals(_closeDialogCommand, value))
                    return;
                _closeDialogCommand = value;
                OnPropertyChanged();
            }
        }

        #endregion Commands

        #region Protected Methods

        /// <summary>
        /// This is virtual and runs from the constructor, so an override runs before the body of
        /// any derived constructor.
        /// </summary>
        protected virtual void InitializeCommands()
        {
            CloseDialogCommand = CreateCommand(ExecuteCloseDialogCommand);
        }

        #endregion Protected Methods

        #region Events

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Prism's GetValue gives the type's default when the key is absent, so without an
            // "image" parameter Image becomes null.
            Image = parameters.GetValue<string>("image");
        }

        #endregion Events

        #region Methods

        private async Task ExecuteCloseDialogCommand(CancellationToken cancellationToken)
        {
            // "dialogClosed" is the key in ParameterName.DialogClosed. The page below gets it
            // among its own navigation parameters when this popup is popped.
            var parameters = new NavigationParameters();
            parameters.Add("dialogClosed", true);
            await _navigationService.GoBackAsync(parameters);
        }

        #endregion Methods
    }
}
