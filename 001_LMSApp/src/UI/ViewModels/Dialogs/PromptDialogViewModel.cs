/*
 * Backs a text-input popup configured through navigation parameters: title, optional message,
 * placeholder, button labels, a minimum input length and a keyboard type. OnNavigatedTo applies
 * these with the same upper-casing and label defaults as the confirmation popup, and sets HasText
 * from the message. SubmitCommand is enabled only while InputText meets the length rule, and that
 * state is re-evaluated whenever InputText changes. Cancel completes the pending result with
 * Cancel and no data; submit completes it with OK and the text as typed. Each does so after
 * navigating back with "dialogClosed".
 */
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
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
    public class PromptDialogViewModel : BasePopupViewModel<string>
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

        /// <summary>
        /// True only when the message text is non-blank; it is set once per navigation.
        /// </summary>
        bool _hasText;
        public bool HasText
        {
            get { return _hasText; }
            set
            {
                if (_hasText == value)
                    return;

                _hasText = value;
                OnPropertyChanged();
            }
        }

        string _placeholder;
        public string Placeholder
        {
            get { return _placeholder; }
            set
            {
                if (string.Equals(_placeholder, value))
                    return;

                _placeholder = value;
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

        /// <summary>
        /// The minimum length InputText must reach before submit is allowed; 0 turns the length
        /// check off.
        /// </summary>
        int _minInputChars;
        public int MinInputChars
        {
            get { return _minInputChars; }
            set
            {
                if (_minInputChars == value)
                    return;

                _minInputChars = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Keyboard type for the input; it is Keyboard.Default unless the caller supplies one.
        /// </summary>
        Keyboard _keyboard;
        public Keyboard Keyboard
        {
            get { return _keyboard; }
            set
            {
                if (Equals(_keyboard, value))
                    return;
                _keyboard = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Holds the user's entry. Each change raises the notification that SubmitCommand observes
        /// to refresh its enabled state.
        /// </summary>
        string _inputText;
        public string InputText
        {
            get { return _inputText; }
            set
            {
                if (string.Equals(_inputText, value))
                    return;

                _inputText = value;
                OnPropertyChanged();
            }
        }

        #endregion Properties

        #region Constructors

        public PromptDialogViewModel(Lazy<IConnectivityService> connectivityService,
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

        protected virtual void InitializeCommands()
        {
            CancelCommand = CreateCommand(ExecuteCancelCommand);
            // Submit is allowed when the text is not blank and, if MinInputChars is above 0, has
            // at least that many characters, spaces included. With MinInputChars 3, "ab" is
            // blocked, "a  " passes, and "   " is blocked as blank. Only InputText is observed, so
            // changing MinInputChars alone does not refresh the state.
            SubmitCommand = CreateCommand(ExecuteSubmitCommand, () => !string.IsNullOrWhiteSpace(InputText) && ((MinInputChars == 0) || ((InputText?.Length ?? 0) >= MinInputChars))).ObservesProperty(() => InputText);
        }

        #endregion Protected Methods

        #region Events

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // The title gets no fallback before upper-casing, unlike the button labels.
            Title = parameters.GetValue<string>("title").ToUpper();
            Text = parameters.GetValue<string>("text");
            Placeholder = parameters.GetValue<string>("placeholder");
            CancelButton = parameters.GetValue<string>("cancelButton");
            ConfirmButton = parameters.GetValue<string>("confirmButton");
            // A value of 0 means no minimum, matching the check in InitializeCommands.
            MinInputChars = parameters.GetValue<int>("minInputChars");
            // ContainsKey is checked first, so an absent keyboard parameter yields
            // Keyboard.Default.
            Keyboard = parameters.ContainsKey("keyboard") ? parameters.GetValue<Keyboard>("keyboard") : Keyboard.Default;

            // Blank labels fall back to localized defaults, and all labels end up upper-case.
            CancelButton = !string.IsNullOrWhiteSpace(CancelButton) ? CancelButton.ToUpper() : Expressions.DialogDefaultCancel.ToUpper();
            ConfirmButton = !string.IsNullOrWhiteSpace(ConfirmButton) ? ConfirmButton.ToUpper() : Expressions.DialogDefaultConfirm.ToUpper();

            // Derived from the final Text, so a whitespace-only message counts as no message.
            HasText = !string.IsNullOrWhiteSpace(Text);
        }

        #endregion Events

        #region Methods

        private async Task ExecuteCancelCommand(CancellationToken cancelationToken)
        {
            var parameters = new NavigationParameters();
            parameters.Add("dialogClosed", true);
            await _navigationService.GoBackAsync(parameters);
            // Data stays unset on cancel, so the typed text is not passed back.
            _completionTask.TrySetResult(new DialogResult<string> { Status = DialogResultStatus.Cancel });
        }

        private async Task ExecuteSubmitCommand(CancellationToken cancelationToken)
        {
            var parameters = new NavigationParameters();
            parameters.Add("dialogClosed", true);
            await _navigationService.GoBackAsync(parameters);
            // Completed after the back navigation. InputText is returned untrimmed, so " abc "
            // comes back exactly as typed.
            _completionTask.TrySetResult(new DialogResult<string> { Status = DialogResultStatus.OK, Data = InputText });
        }

        #endregion Methods

    }
}
