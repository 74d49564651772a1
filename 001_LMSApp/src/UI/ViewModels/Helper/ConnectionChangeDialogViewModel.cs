using System;
using System.Threading;
using System.Threading.Tasks;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.UI;
using LMS.App.UI.Helpers.Extensions;
using LMS.App.UI.I18N;
using LMS.App.UI.ViewModels.Base;
using Prism.Commands;
using Prism.Navigation;

namespace LMS.App.UI.ViewModels.Helper
{
    /// <summary>
    /// Popup shown when the device goes online or offline. It reads the offline parameters the
    /// page below sent (see BaseViewModel.NavigateToConnectionChangeDialog): online, that page is
    /// rebuilt; offline on a page that supports it, the page is kept; otherwise the offline page is
    /// opened.
    /// </summary>
    public class ConnectionChangeDialogViewModel : BasePopupNonGenericViewModel
    {
        #region Properties

        string _text;
        public string Text
        {
            get { return _text; }
            set
            {
                if (string.Equals(_text, value))
                    return;

                _text = value;
                OnPropertyChanged();
            }
        }

        #endregion Properties

        #region Constructors

        public ConnectionChangeDialogViewModel(Lazy<IConnectivityService> connectivityService,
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

        private DelegateCommand _keepOnlineCommand;
        public DelegateCommand KeepOnlineCommand
        {
            get { return _keepOnlineCommand; }
            private set
            {
                if (Equals(_keepOnlineCommand, value))
                    return;
                _keepOnlineCommand = value;
                OnPropertyChanged();
            }
        }
        private DelegateCommand _keepOfflineCommand;
        public DelegateCommand KeepOfflineCommand
        {
            get { return _keepOfflineCommand; }
            private set
            {
                if (Equals(_keepOfflineCommand, value))
                    return;
                _keepOfflineCommand = value;
                OnPropertyChanged();
            }
        }

        #endregion Commands

        #region Protected Methods

        protected virtual void InitializeCommands()
        {
            KeepOnlineCommand = CreateCommand(ExecuteKeepOnlineCommand);
            KeepOfflineCommand = CreateCommand(ExecuteKeepOfflineCommand);
        }

        #endregion Protected Methods

        #region Events

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            Text = IsConnected ? Expressions.DialogConnectionChangeOnlineText : Expressions.DialogConnectionChangeOfflineText;
        }

        /// <summary>
        /// The offline values are the page's below, as sent, not this popup's own.
        /// </summary>
        protected override void InitializeOfflineParameters(INavigationParameters parameters)
        {
            _currentPageSupportsOffline = parameters.GetValue<bool>("_currentPageSupportsOffline");
            _currentPageType = parameters.GetValue<Type>("_currentPageType");
            _currentPageParameters = parameters.GetValue<NavigationParameters>("_currentPageParameters");
            _offlinePageType = parameters.GetValue<Type>("_offlinePageType");
            _offlinePageParameters = parameters.GetValue<NavigationParameters>("_offlinePageParameters");
        }

        /// <summary>
        /// The user has to pick one of the buttons.
        /// </summary>
        public override bool OnBackgroundClicked()
        {
            return false;
        }

        public override bool OnBackButtonPressed()
        {
            return true;
        }

        #endregion Events

        #region Methods

        /// <summary>
        /// The page below is built again on a cleared stack, so it and the shell's menu load for
        /// the new connection state.
        /// </summary>
        private async Task ExecuteKeepOnlineCommand(CancellationToken cancellationToken)
        {
            if (_currentPageType != null)
                await _navigationService.ClearStackAndNavigateAsync(_connectivityService, _appContext, new[] { _currentPageType }, _currentPageParameters);
            else
                await _navigationService.ClearStackAndNavigateToMainPageAsync(_connectivityService, _appContext);
        }

        /// <summary>
        /// A page that works offline is kept, handed back its own parameters so that it can be
        /// rebuilt from them later; otherwise the page's offline page is opened, or the main page,
        /// which is the offline home page while disconnected.
        /// </summary>
        private async Task ExecuteKeepOfflineCommand(CancellationToken cancellationToken)
        {
            if (_currentPageSupportsOffline)
                await _navigationService.GoBackAsync(_currentPageParameters);
            else if (_offlinePageType != null)
                await _navigationService.ClearStackAndNavigateAsync(_connectivityService, _appContext, new[] { _offlinePageType }, _offlinePageParameters);
            else
                await _navigationService.ClearStackAndNavigateToMainPageAsync(_connectivityService, _appContext);
        }

        #endregion Methods
    }
}
