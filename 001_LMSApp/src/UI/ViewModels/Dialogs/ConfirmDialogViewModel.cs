/*
 * Backs a two-button confirmation popup whose title, message and button labels arrive as
 * navigation parameters. OnNavigatedTo fills the properties, upper-casing the title and both
 * labels and substituting localized defaults for blank labels. Either button first navigates back
 * with "dialogClosed" set to true and only then completes the popup's pending result with a Cancel
 * or OK status. The result type is object and no data is attached, so callers act on the status
 * alone.
 */
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Threading;
using System.Threading.Tasks;
using LMS.App.Domain.Contracts.UI;
using LMS.App.Domain.Entities.UI;
using LMS.App.Domain.Enum.UI;
using LMS.App.UI.ViewModels.Base;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.UI.I18N;

namespace LMS.App.UI.ViewModels.Dialogs
{
    public class ConfirmDialogViewModel : BasePopupViewModel<object>
    {
        #region Properties

        string _title;
        public string Title
        {
            get { return _title; }
            set
            {
                if (string.Equals(_title, value))
                    return;

                _title = value;
                OnPropertyChanged();
            }
        }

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

        string _cancelButton;
        public string CancelButton
        {
            get { return _cancelButton; }
            set
            {
                if (string.Equals(_cancelButton, value))
                    return;

                _cancelButton = value;
                OnPropertyChanged();
            }
        }

        string _confirmButton;
        public string ConfirmButton
        {
            get { return _confirmButton; }
            set
            {
                if (string.Equals(_confirmButton, value))
                    return;

                _confirmButton = value;
                OnPropertyChanged();
            }
        }

        #endregion Properties

        #region Constructors

        public ConfirmDialogViewModel(Lazy<IConnectivityService> connectivityService,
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
            // Commands are created once here; OnNavigatedTo only changes the displayed texts.
            InitializeCommands();
        }

        #endregion Constructors

        #region Commands

        private DelegateCommand _CancelCommand;
        public DelegateCommand CancelCommand
        {
            get { return _CancelCommand; }
            private set
            {
                if (Equals(_CancelCommand, value))
                    return;
                _CancelCommand = value;
                OnPropertyChanged();
            }
        }
        private DelegateCommand _SubmitCommand;
        public DelegateCommand SubmitCommand
        {
            get { return _SubmitCommand; }
            private set
            {
                if (Equals(_SubmitCommand, value))
                    return;
                _SubmitCommand = value;
                OnPropertyChanged();
            }
        }

        #endregion Commands

        #region Protected Methods

        /// <summary>
        /// No can-execute condition is passed for either command, unlike the prompt dialog's
        /// submit.
        /// </summary>
        protected virtual void InitializeCommands()
        {
            CancelCommand = CreateCommand(ExecuteCancelCommand);
            SubmitCommand = CreateCommand(ExecuteSubmitCommand);
        }

        #endregion Protected Methods

        #region Events

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // The title is upper-cased as received and has no fallback, unlike the two button
            // labels below.
            Title = parameters.GetValue<string>("title").ToUpper();
            Text = parameters.GetValue<string>("text");
            // The raw labels are stored first and then replaced by the normalized values below.
            CancelButton = parameters.GetValue<string>("cancelButton");
            ConfirmButton = parameters.GetValue<string>("confirmButton");

            // A blank or missing label falls back to the localized default, and either way it is
            // upper-cased, so "yes" displays as "YES".
            CancelButton = !string.IsNullOrWhiteSpace(CancelButton) ? CancelButton.ToUpper() : Expressions.DialogDefaultCancel.ToUpper();
            ConfirmButton = !string.IsNullOrWhiteSpace(ConfirmButton) ? ConfirmButton.ToUpper() : Expressions.DialogDefaultConfirm.ToUpper();
        }

        #endregion Events

        #region Methods

        private async Task ExecuteCancelCommand(CancellationToken cancelationToken)
        {
            var parameters = new NavigationParameters();
            // Marks this back navigation as a dialog close for the page navigated back to.
            parameters.Add("dialogClosed", true);
            await _navigationService.GoBackAsync(parameters);
            // The result is set only after the back navigation has been awaited, so code awaiting
            // the popup resumes with it already closed.
            _completionTask.TrySetResult(new DialogResult<object> { Status = DialogResultStatus.Cancel });
        }

        private async Task ExecuteSubmitCommand(CancellationToken cancelationToken)
        {
            var parameters = new NavigationParameters();
            parameters.Add("dialogClosed", true);
            await _navigationService.GoBackAsync(parameters);
            // OK is the status callers check before acting, as the download manager's delete
            // handlers do.
            _completionTask.TrySetResult(new DialogResult<object> { Status = DialogResultStatus.OK });
        }

        #endregion Methods

    }
}
