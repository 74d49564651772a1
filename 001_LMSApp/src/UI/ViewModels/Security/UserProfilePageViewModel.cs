/*
 * Drives the user profile page: it shows the signed-in user and changes the avatar through a pick,
 * crop and upload round trip. When remote configuration allows it, it also changes the password
 * against a policy supplied by the server. Each arrival on the page runs InitializePageCommand
 * again, which reloads the user, reads the password-change switch and fetches the policy if it is
 * not held yet. Avatar steps come back as navigation parameters: a "fileToCrop" media file opens
 * the cropper, and a "croppedFile" byte array is uploaded. The three password fields feed
 * ChangePasswordCommand's can-execute check, which also refreshes the hint text through
 * UpdatePasswordChangeMessage.
 */
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using LMS.App.Domain;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.Domain.Contracts.Application.Security;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.UI;
using LMS.App.Domain.Contracts.DistributedServices.Configuration;
using LMS.App.Domain.Contracts.DistributedServices.Core;
using LMS.App.Domain.Contracts.DistributedServices.Security;
using LMS.App.Domain.Entities.Security;
using LMS.App.Domain.Identifiers.Configuration;
using LMS.App.Infrastructure.Helper.Encryption;
using LMS.App.Infrastructure.MVVM;
using LMS.App.UI.I18N;
using LMS.App.UI.Views;
using LMS.App.UI.Views.Security;
using Plugin.Media.Abstractions;
using Prism.Navigation;
using Xamarin.Forms;
using LMS.App.DTO.Security;
using System;
using System.Collections.Generic;
using Prism.Commands;
using OperationResultStatus = LMS.App.Domain.Enum.OperationResultStatus;
using System.Linq;
using LMS.App.UI.ViewModels.Base;
using ZXing.Net.Mobile.Forms;
using ZXing;
using LMS.App.Domain.Entities.UI;
using LMS.App.Domain.Enum.UI;

namespace LMS.App.UI.ViewModels.Security
{
    public class UserProfilePageViewModel : BaseViewModel
    {
        /// <summary>
        /// Dependencies wrapped in Lazy are created only when Value is first read, so a service
        /// this page never touches is never built.
        /// </summary>
        protected readonly System.Lazy<IAuthenticationService> _authenticationService;
        protected readonly IMessageService _messageService;
        protected readonly System.Lazy<IUserPasswordRemoteService> _userPasswordRemoteService;
        protected readonly System.Lazy<IUserService> _userService;
        protected readonly System.Lazy<IUserRemoteService> _userRemoteService;
        protected readonly System.Lazy<IConfigurationRemoteService> _configurationRemoteService;
        
        private User _user;

        public User User
        {
            get => _user;
            set
            {
                if (Equals(_user, value))
                    return;

                _user = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Password rules supplied by the server, kept across visits once loaded. While this is
        /// null, UpdatePasswordChangeMessage returns before any rule method runs, because those
        /// methods read its members directly.
        /// </summary>
        private UserPasswordPolicyDTO _passwordPolicy;
        public UserPasswordPolicyDTO PasswordPolicy
        {
            get => _passwordPolicy;
            set
            {
                if (Equals(_passwordPolicy, value))

                    return;
                _passwordPolicy = value;

                OnPropertyChanged();
            }
        }

        private bool _isPasswordCharactersHidden;

        public bool IsPasswordCharactersHidden
        {
            get => _isPasswordCharactersHidden;
            set
            {
                if (_isPasswordCharactersHidden == value)
                    return;

                _isPasswordCharactersHidden = value;
                // Also notifies TogglePasswordVisibilityButtonIcon, which is computed from this
                // flag and has no setter of its own to raise it.
                OnPropertyChanged(nameof(TogglePasswordVisibilityButtonIcon));
                OnPropertyChanged();
            }
        }

        private bool _enablePasswordChange;

        public bool EnablePasswordChange
        {
            get => _enablePasswordChange;
            set
            {
                if (_enablePasswordChange == value)
                    return;

                _enablePasswordChange = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Derived from IsPasswordCharactersHidden: hidden characters show "fa-eye" and visible
        /// characters show "fa-eye-slash".
        /// </summary>
        public string TogglePasswordVisibilityButtonIcon
        {
            get
            {
                if (!IsPasswordCharactersHidden)
                    return "fa-eye-slash";

                return "fa-eye";
            }
        }

        private string _currentPassword;

        public string CurrentPassword
        {
            get => _currentPassword;
            set
            {
                if (string.Equals(_currentPassword, value))
                    return;

                _currentPassword = value;
                OnPropertyChanged();
            }
        }

        private string _newPassword;

        public string NewPassword
        {
            get => _newPassword;
            set
            {
                if (string.Equals(_newPassword, value))
                    return;

                _newPassword = value;
                OnPropertyChanged();
            }
        }

        private string _newPasswordConfirmation;

        public string NewPasswordConfirmation
        {
            get => _newPasswordConfirmation;
            set
            {
                if (string.Equals(_newPasswordConfirmation, value))
                    return;

                _newPasswordConfirmation = value;
                OnPropertyChanged();
            }
        }

        private string _passwordChangeMessage;

        public string PasswordChangeMessage
        {
            get => _passwordChangeMessage;
            // Within this class only UpdatePasswordChangeMessage sets it; null means there is
            // nothing to warn about.
            protected set 
            {
                if (string.Equals(_passwordChangeMessage, value))
                    return;

                _passwordChangeMessage = value;
                OnPropertyChanged();
            }
        }

        public UserProfilePageViewModel(
            
            System.Lazy<IAuthenticationService> authenticationService,
            System.Lazy<IConnectivityService> connectivityService,
            IDialogService dialogService,
            System.Lazy<IDownloadService> downloadService,
            IMessageService messageService,
            INavigationService navigationService,
            System.Lazy<INotificationSentService> notificationSentService,
            IPushNotificationService pushNotificationService,
            System.Lazy<IUserPasswordRemoteService> userPasswordRemoteService,
            System.Lazy<IUserService> userService,
            System.Lazy<IUserRemoteService> userRemoteService,
            System.Lazy<IConfigurationRemoteService> configurationRemoteService,
            System.Lazy<IAppContext> appContext
                        
            ) : base(connectivityService, dialogService, downloadService, navigationService, notificationSentService, pushNotificationService, appContext)
        {
            _authenticationService = authenticationService;
            _messageService = messageService;
            _userPasswordRemoteService = userPasswordRemoteService;
            _userService = userService;
            _userRemoteService = userRemoteService;
            _configurationRemoteService = configurationRemoteService;

            InitializeCommands();
        }

        private DelegateCommand _initializePageCommand;

        public DelegateCommand InitializePageCommand
        {
            get => _initializePageCommand;
            protected set
            {
                if (Equals(_initializePageCommand, value))
                    return;

                _initializePageCommand = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand _cropImageCommand;
        public DelegateCommand CropImageCommand
        {
            get => _cropImageCommand;
            private set
            {
                if (Equals(_cropImageCommand, value))
                {
                    return;
                }

                _cropImageCommand = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand _togglePasswordVisibilityCommand;

        public DelegateCommand TogglePasswordVisibilityCommand
        {
            get => _togglePasswordVisibilityCommand;
            set
            {
                if (Equals(_togglePasswordVisibilityCommand, value))
                    return;

                _togglePasswordVisibilityCommand = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand _changePasswordCommand;

        public DelegateCommand ChangePasswordCommand
        {
            get => _changePasswordCommand;
            private set
            {
                if (Equals(_changePasswordCommand, value))
                {
                    return;
                }

                _changePasswordCommand = value;
                OnPropertyChanged();
            }
        }

        protected virtual void InitializeCommands()
        {
            InitializePageCommand = CreateCommand(ExecuteInitializePageCommand);
            CropImageCommand = CreateCommand(SelectAndCropImage);
            TogglePasswordVisibilityCommand = CreateCommand(ExecuteTogglePasswordVisibilityCommand);
            // ObservesProperty makes Prism query CanExecuteChangePasswordCommand again whenever
            // one of the three password properties raises PropertyChanged. This is how the button
            // state and the hint text follow the user's typing.
            ChangePasswordCommand = CreateCommand(ChangePassword, CanExecuteChangePasswordCommand)
                .ObservesProperty(() => CurrentPassword)
                .ObservesProperty(() => NewPassword)
                .ObservesProperty(() => NewPasswordConfirmation);
        }

        /// <summary>
        /// Runs on every navigation to this page, including returns from the photo dialog and the
        /// cropper, so page initialization repeats each time.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            InitializePageCommand.Execute();

            // A file picked in UserProfileChangePhotoDialogViewModel arrives here and is sent on
            // to the cropper.
            if (parameters.ContainsKey("fileToCrop"))
            {
                var file = (MediaFile)parameters["fileToCrop"];

                await PrepareToCropFile(file);
            }

            // The cropped image comes back as raw bytes and is uploaded as the new avatar.
            if (parameters.ContainsKey("croppedFile"))
            {
                var file = (byte[])parameters["croppedFile"];

                await ChangeAvatar(file, CancellationToken);
            }
        }

        protected async Task ExecuteInitializePageCommand(CancellationToken cancellationToken)
        {
            // Each initialization first resets the view state: characters are masked and password
            // change is off. A failed configuration read therefore leaves the feature hidden.
            IsPasswordCharactersHidden = true;
            EnablePasswordChange = false;
            User = _appContext.Value.User;

            var configurationReadResult = await _configurationRemoteService.Value.GetLegacyAsync(new string[] { ConfigurationLegacyIdentifier.ShowPasswordChange }, cancellationToken);

            // Only a successful, non-empty result can turn the feature on. The flag becomes true
            // exactly when the value read for the key equals "S".
            if (configurationReadResult.Status == OperationResultStatus.Success &&
                configurationReadResult.Data.Any())
            {
                EnablePasswordChange = configurationReadResult.Data[ConfigurationLegacyIdentifier.ShowPasswordChange] == @"S";
            }

            if (EnablePasswordChange)
            {
                // The policy is requested only while still null, so later visits reuse it. A
                // failed request leaves it null, and the next initialization tries again.
                if (PasswordPolicy is null)
                {
                    var response = await _userPasswordRemoteService.Value.GetPolicy(cancellationToken);
                    if (response.Status == OperationResultStatus.Success)
                    {
                        PasswordPolicy = response.Data;
                    }
                }

                // Sets the hint right away rather than waiting for typing to trigger the
                // can-execute check.
                UpdatePasswordChangeMessage();
            }
        }

        protected async Task SelectAndCropImage(CancellationToken cancellationToken)
        {
            // Opens the photo dialog; the chosen file does not return here but reaches
            // OnNavigatedTo as "fileToCrop".
            await _navigationService.NavigateAsync<UserProfileChangePhotoDialog>();
        }

        /// <summary>
        /// Opens the cropper modally with the file's stream and width and height parameters of 100.
        /// A null file does nothing. Any exception while opening the stream or navigating is shown
        /// as the avatar-change error.
        /// </summary>
        protected async Task PrepareToCropFile(MediaFile mediaFile)
        {
            try
            {
                if (mediaFile != null)
                {
                    var navigationParameters = new NavigationParameters
                    {
                        { "stream", mediaFile.GetStream() },
                        { "width", 100 },
                        { "height", 100 }
                    };

                    await _navigationService.NavigateAsync<ImageCropperPage>(navigationParameters, useModalNavigation: true);
                }
            }
            catch (Exception e)
            {
                await _messageService.ValidateOperationStatusAndShowMessage(Domain.Enum.OperationResultStatus.Error,
                    Expressions.GenericError,
                    Expressions.UserProfilePageChangeAvatarError);
            }
        }

        protected async Task ChangeAvatar(byte[] file, CancellationToken cancellationToken)
        {
            // A null or empty array returns before the busy flag is set, so nothing is uploaded.
            if (file == null || file.Length == 0)
                return;

            IsWaiting = true;

            var avatarChangedResult = await _userRemoteService.Value.ChangeAvatar(new MemoryStream(file), cancellationToken);

            // Success needs both a successful status and a true data flag; otherwise the message
            // service reports the failure using the returned status.
            if (avatarChangedResult.Status == OperationResultStatus.Success && avatarChangedResult.Data)
            {
                // On success the avatar is downloaded again for the current user. The navigation
                // stack is then rebuilt as master-detail page, navigation page and this profile
                // page, with no history behind it.
                await _userService.Value.DownloadAvatarAsync(User);

                await _navigationService.ClearStackAndNavigateAsync<Views.MasterDetailPage, NavigationPage, UserProfilePage>();
            }
            else
            {
                await _messageService.ValidateOperationStatusAndShowMessage(avatarChangedResult.Status,
                    Expressions.GenericError,
                    Expressions.UserProfilePageChangeAvatarError);
            }

            IsWaiting = false;
        }

        protected virtual void ExecuteTogglePasswordVisibilityCommand()
        {
            IsPasswordCharactersHidden = !IsPasswordCharactersHidden;
            RaisePropertyChanged(nameof(TogglePasswordVisibilityButtonIcon));
        }

        /// <summary>
        /// Besides answering can-execute, this refreshes the hint text when the feature is on. Only
        /// emptiness and equality decide the result, not the policy. Example: current "a", new
        /// "Abc1" and confirmation "Abc" give false; with a matching confirmation the result is
        /// true even if the policy is unmet.
        /// </summary>
        protected bool CanExecuteChangePasswordCommand()
        {
            if (EnablePasswordChange)
                UpdatePasswordChangeMessage();

            return !string.IsNullOrEmpty(CurrentPassword)
                && !string.IsNullOrEmpty(NewPassword)
                && NewPassword == NewPasswordConfirmation;
        }

        /// <summary>
        /// Picks one message in priority order: missing policy, then unmet rules for a non-blank
        /// new password, then a mismatch when both fields are filled, else null. A blank new
        /// password produces no message at all.
        /// </summary>
        protected void UpdatePasswordChangeMessage()
        {
            if (PasswordPolicy is null)
            {
                PasswordChangeMessage = "Recurso desabilitado pois não foi possível carregar as políticas de troca de senha.";

                return;
            }

            if (!string.IsNullOrWhiteSpace(NewPassword) && !IsPasswordPolicyMet(NewPassword))
            {
                PasswordChangeMessage = BuildPasswordPolicyChangeMessage(NewPassword);

                return;
            }

            if (!string.IsNullOrWhiteSpace(NewPassword) &&
                !string.IsNullOrWhiteSpace(NewPasswordConfirmation) &&
                NewPassword != NewPasswordConfirmation)
            {
                PasswordChangeMessage = Expressions.UserProfilePagePasswordConfirmationsDoesntMatch;

                return;
            }

            PasswordChangeMessage = null;
        }

        /// <summary>
        /// All rules must hold. A blank value fails at once, before any policy member is read.
        /// </summary>
        protected bool IsPasswordPolicyMet(string value)
        {
            return !string.IsNullOrWhiteSpace(value) &&
                IsPasswordPolicyMinSizeMet(value) &&
                IsPasswordPolicyLowercaseMet(value) &&
                IsPasswordPolicyUppercaseMet(value) &&
                IsPasswordPolicyNumbersMet(value) &&
                IsPasswordPolicySpecialMet(value);
        }

        protected bool IsPasswordPolicyMinSizeMet(string value)
        {
            // Example: with MinSize 8, "Abc12" (5 characters) fails and "Abc12345" passes.
            return PasswordPolicy.MinSize <= value.Length;
        }

        protected bool IsPasswordPolicyLowercaseMet(string value)
        {
            // Each character-class rule passes outright when the policy does not require that
            // class. Otherwise one matching character anywhere in the value is enough.
            return !PasswordPolicy.Lowercase || new Regex(@"[a-z]").Match(value).Success;
        }

        protected bool IsPasswordPolicyUppercaseMet(string value)
        {
            return !PasswordPolicy.Uppercase || new Regex(@"[A-Z]").Match(value).Success;
        }

        protected bool IsPasswordPolicyNumbersMet(string value)
        {
            return !PasswordPolicy.Numbers || new Regex(@"[0-9]").Match(value).Success;
        }

        protected bool IsPasswordPolicySpecialMet(string value)
        {
            // An inverted check: the pattern matches text made only of ASCII letters, digits and
            // spaces, so the rule is met as soon as any other character appears. Example: "Abc 12"
            // matches and fails; "Abc!12" does not match and passes. Accented letters such as "é"
            // also count as special here.
            return !PasswordPolicy.SpecialChars || !new Regex(@"^[a-zA-Z0-9 ]*$").Match(value).Success;
        }

        /// <summary>
        /// Collects one phrase per unmet rule in a fixed order, joins them with commas, and returns
        /// null if every rule passes. Example: with MinSize 8 and lowercase and numbers required,
        /// "ABC" yields the size, lowercase and numbers phrases.
        /// </summary>
        protected string BuildPasswordPolicyChangeMessage(string value)
        {
            var messageParts = new List<string>();

            if (!IsPasswordPolicyMinSizeMet(value))
                messageParts.Add($"no mínimo de {PasswordPolicy.MinSize} caracteres");

            if (!IsPasswordPolicyLowercaseMet(value))
                messageParts.Add("letras minúsculas");

            if (!IsPasswordPolicyUppercaseMet(value))
                messageParts.Add("letras maiúsculas");

            if (!IsPasswordPolicyNumbersMet(value))
                messageParts.Add("números");

            if (!IsPasswordPolicySpecialMet(value))
                messageParts.Add("caracteres especiais");

            if (!messageParts.Any())
                return null; 
            
            return $"A senha deve conter {string.Join(", ", messageParts)}.";
        }

        protected async Task ChangePassword(CancellationToken cancellationToken)
        {
            // A prompt asks for a password reminder before anything is sent. Cancelling stops the
            // change; otherwise the entered text goes to the server as the third argument.
            DialogResult<string> dialog = await _dialogService.PromptAreaAsync("Lembrete de senha", null, "Lembrete de senha", "", "");
            if (dialog.Status == DialogResultStatus.Cancel)
                return;

            var changePasswordResult = await _userPasswordRemoteService.Value.Change(CurrentPassword, NewPassword, dialog.Data);

            // There are three outcomes. A failed status shows the generic failure message. A
            // success carrying non-blank text shows that text under the generic error title. Only
            // a success with blank text continues.
            if (changePasswordResult.Status != Domain.Enum.OperationResultStatus.Success)
            {
                await _messageService.ValidateOperationStatusAndShowMessage(changePasswordResult.Status,
                    Expressions.DialogGenericTitleWarning,
                    Expressions.UserProfilePageChangePasswordFail);
                return;
            }

            if (!string.IsNullOrWhiteSpace(changePasswordResult.Data))
            {
                await _dialogService.AlertAsync(Expressions.GenericError, changePasswordResult.Data, "");
                return;
            }

            // The stored credential is updated, encrypted, before the refresh, so the refresh
            // authenticates with the new password. If the refresh fails, the context still holds
            // this new value.
            _appContext.Value.User.Password = SimpleEncryption.Encrypt(NewPassword);
            var refreshAuthenticateResult = await _authenticationService.Value.RefreshAuthenticateAsync(_appContext.Value.User, default);

            if (refreshAuthenticateResult.Status != Domain.Enum.OperationResultStatus.Success)
            {
                await _messageService.ValidateOperationStatusAndShowMessage(refreshAuthenticateResult.Status,
                    Expressions.DialogGenericTitleWarning,
                    Expressions.UserProfilePageChangePasswordFail);

                return;
            }

            // If the context returns the same instance, the Equals guard in User skips the change
            // notification.
            User = _appContext.Value.User;

            await _dialogService.AlertAsync(Expressions.DialogGenericTitleWarning,
                Expressions.UserProfilePageChangePasswordSuccess,
                Expressions.Ok);

            // Clearing the observed fields triggers the can-execute check again, which turns the
            // command off until new input is typed.
            CurrentPassword = string.Empty;
            NewPassword = string.Empty;
            NewPasswordConfirmation = string.Empty;
        }
    }
}
