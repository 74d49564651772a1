/*
 * Lets the user switch, add or delete the stored platforms from a popup. OnNavigatedTo loads the
 * list from the platform service into Platforms. Selecting goes through SetAsync and adding goes
 * through SetByUrlAsync. Both results then meet in NavigateToLoginOrShowMessage, which either
 * replaces the popup and page stacks with the login page or shows a message. Deleting checks the
 * platform against the one in the app context and reloads the list afterwards. Closing only pops
 * the popup with "dialogClosed" = true.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.UI;
using LMS.App.Domain.Entities.Core;
using LMS.App.Domain.Enum;
using LMS.App.Domain.Enum.UI;
using LMS.App.Infrastructure.MVVM;
using LMS.App.UI.I18N;
using LMS.App.UI.ViewModels.Base;
using LMS.App.UI.Views;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;

namespace LMS.App.UI.ViewModels.Home
{
    /// <summary>
    /// Popup opened from the login page that lists the stored platforms. Choosing one, or adding
    /// one by its address, makes it current and reopens the login page; a platform that is not
    /// the current one can be deleted.
    /// </summary>
    public class PlatformChangeDialogViewModel : BasePopupNonGenericViewModel
    {
        #region Private Members

        /// <summary>
        /// Used only to report a status that did not lead to the login page.
        /// </summary>
        private readonly IMessageService _messageService;
        /// <summary>
        /// Lazy, so the platform service is not resolved until OnNavigatedTo first reads Value.
        /// </summary>
        private readonly Lazy<IPlatformService> _platformService;

        #endregion

        #region Properties

        IEnumerable<Platform> _platforms;
        public IEnumerable<Platform> Platforms
        {
            get { return _platforms; }
            set
            {
                if (Equals(_platforms, value))
                    return;

                _platforms = value;
                OnPropertyChanged();
            }
        }

        #endregion Properties

        #region Constructors

        public PlatformChangeDialogViewModel(Lazy<IConnectivityService> connectivityService,
            IDialogService dialogService,
            Lazy<IDownloadService> downloadService,
            IMessageService messageService,
            INavigationService navigationService,
            Lazy<INotificationSentService> notificationSentService,
            Lazy<IPlatformService> platformService,
            IPushNotificationService pushNotificationService,
            Lazy<IAppContext> appContext) : base(connectivityService,
                                                 dialogService,
                                                 downloadService,
                                                 navigationService,
                                                 notificationSentService,
                                                 pushNotificationService,
                                                 appContext)
        {
            _messageService = messageService;
            _platformService = platformService;

            IgnoreConnectionChanges = true;
            InitializeCommands();
        }

        #endregion Constructors

        #region Commands

        private DelegateCommand<Platform> _selectPlatformCommand;
        public DelegateCommand<Platform> SelectPlatformCommand
        {
            get { return _selectPlatformCommand; }
            private set
            {
                if (Equals(_selectPlatformCommand, value))
                    return;
                _selectPlatformCommand = value;
                OnPropertyChanged();
            }
        }
        private DelegateCommand _addNewPlatformCommand;
        public DelegateCommand AddNewPlatformCommand
        {
            get { return _addNewPlatformCommand; }
            private set
            {
                if (Equals(_addNewPlatformCommand, value))
                    return;
                _addNewPlatformCommand = value;
                OnPropertyChanged();
            }
        }
        private DelegateCommand<Platform> _deletePlatformCommand;
        public DelegateCommand<Platform> DeletePlatformCommand
        {
            get { return _deletePlatformCommand; }
            private set
            {
                if (Equals(_deletePlatformCommand, value))
                    return;
                _deletePlatformCommand = value;
                OnPropertyChanged();
            }
        }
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
        /// Virtual and called from the constructor, so an override runs before the body of any
        /// derived constructor.
        /// </summary>
        protected virtual void InitializeCommands()
        {
            SelectPlatformCommand = CreateCommand<Platform>(ExecuteSelectPlatformCommand);
            AddNewPlatformCommand = CreateCommand(ExecuteAddNewPlatformCommand);
            DeletePlatformCommand = CreateCommand<Platform>(ExecuteDeletePlatformCommand);
            CloseDialogCommand = CreateCommand(ExecuteCloseDialogCommand);
        }

        #endregion Protected Methods

        #region Events

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Read again each time the popup is shown, so the list matches the platform service's
            // current store.
            Platforms = _platformService.Value.List();
        }

        #endregion Events

        #region Methods

        private async Task ExecuteSelectPlatformCommand(Platform value, CancellationToken cancellationToken)
        {
            // The result carries an operation status and, as Data, whether the platform became
            // current. Both go to NavigateToLoginOrShowMessage.
            var result = await _platformService.Value.SetAsync(value, cancellationToken);

            await NavigateToLoginOrShowMessage(result.Status, result.Data);
        }

        private async Task ExecuteAddNewPlatformCommand(CancellationToken cancellationToken)
        {
            var dialogResult = await _dialogService.PromptAsync(
                Expressions.DialogHomePlatformChangeAddPromptTitle, "",
                Expressions.DialogHomePlatformChangeAddPromptPlaceholder, "",
                Expressions.DialogHomePlatformChangeAddButton);

            // A cancelled prompt, or an empty or whitespace-only address such as "  ", ends the
            // command without calling the service.
            if (dialogResult.Status != DialogResultStatus.OK || string.IsNullOrWhiteSpace(dialogResult.Data))
                return;

            // The prompt's navigation cancelled the command's token, so a fresh one is taken.
            var result = await _platformService.Value.SetByUrlAsync(dialogResult.Data, CancellationToken);

            await NavigateToLoginOrShowMessage(result.Status, result.Data);
        }

        /// <summary>
        /// The current platform is never deleted; the user is told instead.
        /// </summary>
        private async Task ExecuteDeletePlatformCommand(Platform value, CancellationToken cancellationToken)
        {
            // Compared by Id. When the context has no platform, the right side is null, so the
            // check passes for any platform that has an Id.
            if (value.Id == _appContext.Value.Platform?.Id)
            {
                await _dialogService.AlertAsync(Expressions.DialogGenericTitleWarning, Expressions.DialogHomePlatformChangeDeleteIsUsing, Expressions.Ok);
                return;
            }

            // The list is read back from the service rather than edited in place, so Platforms
            // gets the stored state after the delete.
            _platformService.Value.Delete(value);
            Platforms = _platformService.Value.List();
        }

        private async Task ExecuteCloseDialogCommand(CancellationToken cancellationToken)
        {
            // Same "dialogClosed" key as ParameterName.DialogClosed, for the page below.
            var parameters = new NavigationParameters();
            parameters.Add("dialogClosed", true);
            await _navigationService.GoBackAsync(parameters);
        }

        /// <summary>
        /// As on the platform page: Success with true opens a fresh login page for the new
        /// platform, anything else shows the status message.
        /// </summary>
        private async Task NavigateToLoginOrShowMessage(OperationResultStatus status, bool isSet)
        {
            // Both must hold. For example, Success with isSet false still goes to the message
            // branch, as does any other status with true.
            if (status == OperationResultStatus.Success && isSet)
            {
                // Popups are cleared first, then the page stack is replaced with LoginPage inside
                // a NavigationPage. This leaves nothing from before the platform change on either
                // stack.
                await _navigationService.ClearPopupStackAsync();
                await _navigationService.ClearStackAndNavigateAsync<NavigationPage, LoginPage>();
            }
            else
                await _messageService.ValidateOperationStatusAndShowMessage(
                    status, Expressions.GenericError, Expressions.PlatformPagePlatformUrlNotFound);
        }

        #endregion Methods
    }
}
