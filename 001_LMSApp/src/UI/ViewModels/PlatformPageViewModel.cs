/*
 * Lets the user enter a platform URL and sign in to that platform. Each time the page is shown,
 * the current platform is cleared through the lazily resolved platform service. The login command
 * is enabled only while PlatformUrl is non-empty and is re-evaluated whenever that property
 * changes. Running it asks the platform service to set the platform from the URL. On success it
 * clears the navigation stack to the login page; otherwise it shows a message chosen from the
 * result status.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using LMS.App.Domain.Contracts.Application.App;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.UI;
using LMS.App.Domain.Enum;
using LMS.App.UI.I18N;
using LMS.App.UI.ViewModels.Base;
using Prism.Navigation;
using Prism.Commands;
using LMS.App.Domain;
using LMS.App.Infrastructure.MVVM;
using Xamarin.Forms;
using LMS.App.UI.Views;
using PropertyChangedEventArgsCache = LMS.App.PropertyChangedEventArgsExtender;

namespace LMS.App.UI.ViewModels
{
    public class PlatformPageViewModel : BaseViewModel
    {
        #region Private Members

        private readonly IMessageService _messageService;
        /// <summary>
        /// Lazy, so the platform service is created only on first use, either in OnNavigatedTo or
        /// during login.
        /// </summary>
        private readonly Lazy<IPlatformService> _platformService;
        private Color _boxBackgroundColor;
        private string _platformUrl;

        #endregion

        #region Public Properties

        public Color BoxBackgroundColor
        {
            get => _boxBackgroundColor;
            set
            {
                if (_boxBackgroundColor == value)
                    return;

                _boxBackgroundColor = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.BoxBackgroundColor);
            }
        }

        public string PlatformUrl
        {
            get => _platformUrl;
            set
            {
                // The comparison is ordinal, so a change that only differs in letter case still
                // raises a notification and re-evaluates the login command.
                if (string.Equals(_platformUrl, value, StringComparison.Ordinal))
                    return;

                _platformUrl = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.PlatformUrl);
            }
        }

        #endregion

        #region Base Members

        public PlatformPageViewModel(Lazy<IConnectivityService> connectivityService,
            IDialogService dialogService,
            Lazy<IDownloadService> downloadService,
            IMessageService messageService,
            INavigationService navigationService,
            Lazy<INotificationSentService> notificationSentService,
            Lazy<IPlatformService> platformService,
            IPushNotificationService pushNotificationService,
            Lazy<IAppContext> appContext)
            : base(connectivityService, dialogService, downloadService, navigationService, notificationSentService,
                pushNotificationService, appContext)
        {
            _messageService = messageService;
            _platformService = platformService;

            // Registers a title and message for ErrorInvalidValue results. This runs in the
            // constructor, so the mapping is already in place when PlatformLogin passes a failed
            // status to ValidateOperationStatusAndShowMessage.
            _messageService.AppendCustomMessageForStatus(
                OperationResultStatus.ErrorInvalidValue,
                Expressions.DialogGenericTitleWarning,
                Expressions.GenericAlertWarnInvalidPlatformVersion);

            IgnoreConnectionChanges = true;
            InitializeCommands();

            BoxBackgroundColor = Color.FromHex("#DF5317");
        }

        #endregion

        #region Commands

        private DelegateCommand _platformLoginCommand;

        public DelegateCommand PlatformLoginCommand
        {
            get => _platformLoginCommand;
            set
            {
                if (Equals(_platformLoginCommand, value))
                    return;

                _platformLoginCommand = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.PlatformLoginCommand);
            }
        }

        protected virtual void InitializeCommands()
        {
            // The can-execute check only rejects null or empty text, so a whitespace-only URL
            // still enables the command. ObservesProperty makes Prism raise CanExecuteChanged
            // whenever PlatformUrl changes, so the button updates as the user types.
            PlatformLoginCommand = CreateCommand(PlatformLogin, () => !string.IsNullOrEmpty(PlatformUrl))
                .ObservesProperty(() => PlatformUrl);
        }

        #endregion

        #region Commands Methods

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Unsetting on every visit means that returning to this page starts with no platform
            // selected. Only a successful login sets one again.
            _platformService.Value.Unset();
        }

        protected async Task PlatformLogin(CancellationToken cancellationToken)
        {
            var result = await _platformService.Value.SetByUrlAsync(
                PlatformUrl, cancellationToken);

            // Both checks must pass: a Success status whose Data is false still takes the message
            // branch. In that branch PlatformUrlNotFound is the fallback text.
            if (result.Status == OperationResultStatus.Success && result.Data)
                await _navigationService.ClearStackAndNavigateAsync<NavigationPage, LoginPage>();
            else
                await _messageService.ValidateOperationStatusAndShowMessage(
                    result.Status, Expressions.GenericError, Expressions.PlatformPagePlatformUrlNotFound);
        }

        #endregion
    }
}
