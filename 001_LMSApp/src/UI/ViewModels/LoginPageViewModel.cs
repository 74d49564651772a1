/*
 * Drives the sign-in screen, which supports both typed credentials and a SAML2 web flow. On
 * navigation it loads the platform logo and prefills the stored login unless it is returning from
 * a dialog. It also asks the server, once, whether SAML2 is in use; if so, the view loads the
 * returned URL in a web view. When that web view tries to open the app's custom scheme and host,
 * the navigation is cancelled and the credentials carried in its Token query value go into the
 * same login command the form uses. A successful login clears the stack and opens the main page;
 * failures appear as dialogs or status messages.
 */
using LMS.App.Domain;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.Domain.Contracts.Application.Security;
using LMS.App.Domain.Contracts.DistributedServices.Configuration;
using LMS.App.Domain.Contracts.DistributedServices.Core;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.UI;
using LMS.App.Domain.Contracts.UI.Native;
using LMS.App.Domain.Entities.Security;
using LMS.App.Infrastructure.Helper.Encryption;
using LMS.App.Infrastructure.MVVM;
using LMS.App.UI.Components;
using LMS.App.UI.Helpers.Extensions;
using LMS.App.UI.ViewModels.Base;
using LMS.App.UI.Views.Home;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Xamarin.Forms;
using IOPath = System.IO.Path;
using LMS.App.Domain.Enum;

namespace LMS.App.UI.ViewModels
{
    public class LoginPageViewModel : BaseViewModel
    {
        #region Constants
        /// <summary>
        /// Initial web view address, kept until the server supplies a SAML2 login URL.
        /// </summary>
        private const string SAML2_LOGIN_URL = "about:blank";
        /// <summary>
        /// Scheme and host together form the return address sent to the server. They are also the
        /// address the web view is watched for, and both must match in
        /// ExecuteSAML2WebViewNavigating.
        /// </summary>
        private const string SAML2_LOGIN_URL_PROTOCOL = "uolapp";
        private const string SAML2_LOGIN_URL_HOST = "uolapploginsaml2";
        #endregion

        #region Services
        protected readonly Lazy<IAuthenticationService> _authenticationService;
        protected readonly IAuthRemoteService _authRemoteService;
        protected readonly IConfigurationRemoteService _configurationRemoteService;
        protected readonly IMessageService _messageService;
        protected readonly IPlatformColorsNativeService _platformColorsNativeService;
        protected readonly Lazy<IPlatformService> _platformService;
        protected readonly Lazy<IUserService> _userService;
        #endregion

        public LoginPageViewModel(Lazy<IAuthenticationService> authenticationService,
                                  IAuthRemoteService authRemoteService,
                                  IConfigurationRemoteService configurationRemoteService,
                                  Lazy<IConnectivityService> connectivityService,
                                  IDialogService dialogService,
                                  Lazy<IDownloadService> downloadService,
                                  IMessageService messageService,
                                  INavigationService navigationService,
                                  Lazy<INotificationSentService> notificationSentService,
                                  IPlatformColorsNativeService platformColorsNativeService,
                                  Lazy<IPlatformService> platformService,
                                  IPushNotificationService pushNotificationService,
                                  Lazy<IUserService> userService,
                                  Lazy<IAppContext> appContext)
            : base(connectivityService,
                   dialogService,
                   downloadService,
                   navigationService,
                   notificationSentService,
                   pushNotificationService,
                   appContext)
        {
            _authenticationService = authenticationService;
            _authRemoteService = authRemoteService;
            _configurationRemoteService = configurationRemoteService;
            _messageService = messageService;
            _platformColorsNativeService = platformColorsNativeService;
            _platformService = platformService;
            _userService = userService;

            IgnoreConnectionChanges = true;
            IsPasswordCharactersHidden = true;
            // Platform switching is offered only when the running Application subclass lives in a
            // namespace containing this substring. In that case the native platform colors are
            // also forced to white.
            CanChangePlatform = Xamarin.Forms.Application.Current.GetType().Namespace.Contains("priveTra");

            if (CanChangePlatform)
                _platformColorsNativeService.Set("#FFFFFF", "#FFFFFF", true);

            // Order matters here. The icon is derived from IsPasswordCharactersHidden, so it has
            // to be computed after that flag was set to true above.
            InitializeCommands();
            BuildColors();
            UpdateTogglePasswordVisibilityButtonIcon();
        }

        private ObservableCollection<Color> _gradientColors;
        public ObservableCollection<Color> GradientColors
        {
            get => _gradientColors;
            set
            {
                if (Equals(_gradientColors, value))
                    return;

                _gradientColors = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.GradientColors);
            }
        }

        private string _platformImageUrl;
        public string PlatformImageUrl
        {
            get => _platformImageUrl;
            set
            {
                if (string.Equals(_platformImageUrl, value, StringComparison.Ordinal))
                    return;

                _platformImageUrl = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.PlatformImageUrl);
            }
        }

        /// <summary>
        /// Null means the server has not been asked yet. True or false caches the answer, so
        /// ExecuteInitializePageCommandAsync queries only once per view model instance.
        /// </summary>
        private bool? _platformIsUsingSAML2Protocol;
        public bool? PlatformIsUsingSAML2Protocol
        {
            get => _platformIsUsingSAML2Protocol;
            set
            {
                if (Equals(_platformIsUsingSAML2Protocol, value))
                    return;

                _platformIsUsingSAML2Protocol = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.PlatformIsUsingSAML2Protocol);
            }
        }

        /// <summary>
        /// Starts at the blank-page constant and is replaced only when the server reports a SAML2
        /// URL.
        /// </summary>
        private string _platformSAML2LoginUrl = SAML2_LOGIN_URL;
        public string PlatformSAML2LoginUrl
        {
            get => _platformSAML2LoginUrl;
            set
            {
                if (string.Equals(_platformSAML2LoginUrl, value, StringComparison.Ordinal))
                    return;

                _platformSAML2LoginUrl = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.PlatformSAML2LoginUrl);
            }
        }

        private bool _canChangePlatform;

        public bool CanChangePlatform
        {
            get => _canChangePlatform;
            set
            {
                if (_canChangePlatform == value)
                    return;

                _canChangePlatform = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.CanChangePlatform);
            }
        }

        /// <summary>
        /// Read straight from the app configuration on each access. It never raises change
        /// notification, so the view sees whatever value is present when it binds.
        /// </summary>
        public string LoginFieldType => _appContext.Value.Configurations.LoginFieldType;

        private string _login;
        public string Login
        {
            get => _login;
            set
            {
                if (string.Equals(_login, value, StringComparison.Ordinal))
                    return;

                _login = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.Login);
            }
        }

        private string _password;
        public string Password
        {
            get => _password;
            set
            {
                if (string.Equals(_password, value, StringComparison.Ordinal))
                    return;

                _password = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.Password);
            }
        }

        /// <summary>
        /// Holds the stored user entity, or null when none was found. The login command updates
        /// this instance and only creates a new one when it is null.
        /// </summary>
        private User _user;
        public User User
        {
            get => _user;
            set
            {
                if (Equals(_user, value))
                    return;

                _user = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.User);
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
                OnPropertyChanged(PropertyChangedEventArgsExtender.IsPasswordCharactersHidden);
            }
        }

        private string _togglePasswordVisibilityButtonIcon;
        public string TogglePasswordVisibilityButtonIcon
        {
            get => _togglePasswordVisibilityButtonIcon;
            set
            {
                if (string.Equals(_togglePasswordVisibilityButtonIcon, value, StringComparison.Ordinal))
                    return;

                _togglePasswordVisibilityButtonIcon = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.TogglePasswordVisibilityButtonIcon);
            }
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
                OnPropertyChanged(PropertyChangedEventArgsExtender.InitializePageCommand);
            }
        }

        private DelegateCommand _changePlatformCommand;
        public DelegateCommand ChangePlatformCommand
        {
            get => _changePlatformCommand;
            protected set
            {
                if (Equals(_changePlatformCommand, value))
                    return;

                _changePlatformCommand = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.ChangePlatformCommand);
            }
        }

        private DelegateCommand _togglePasswordVisibilityCommand;
        public DelegateCommand TogglePasswordVisibilityCommand
        {
            get => _togglePasswordVisibilityCommand;
            protected set
            {
                if (Equals(_togglePasswordVisibilityCommand, value))
                    return;

                _togglePasswordVisibilityCommand = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.TogglePasswordVisibilityCommand);
            }
        }

        private DelegateCommand<WebViewNavigatingInfo> _sAML2WebViewNavigating;
        public DelegateCommand<WebViewNavigatingInfo> SAML2WebViewNavigating
        {
            get => _sAML2WebViewNavigating;
            protected set
            {
                if (Equals(_sAML2WebViewNavigating, value))
                    return;

                _sAML2WebViewNavigating = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.SAML2WebViewNavigating);
            }
        }

        private DelegateCommand _userLoginCommand;
        public DelegateCommand UserLoginCommand
        {
            get => _userLoginCommand;
            protected set
            {
                if (Equals(_userLoginCommand, value))
                    return;

                _userLoginCommand = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.UserLoginCommand);
            }
        }

        #region Command Intializers
        protected virtual void InitializeCommands()
        {
            InitializePageCommand = CreateCommand(ExecuteInitializePageCommandAsync);
            ChangePlatformCommand = CreateCommand(ExecuteChangePlatformCommand);
            TogglePasswordVisibilityCommand = CreateCommand(ExecuteTogglePasswordVisibilityCommand);
            SAML2WebViewNavigating = CreateCommand<WebViewNavigatingInfo>(ExecuteSAML2WebViewNavigating);

            // Login is enabled only when both fields are non-empty. ObservesProperty re-evaluates
            // CanExecute whenever Login or Password changes, so the button state follows typing.
            UserLoginCommand = CreateCommand(ExecuteUserLoginCommand, () =>
            {
                return !string.IsNullOrEmpty(Login) && !string.IsNullOrEmpty(Password);
            })
            .ObservesProperty(() => Login)
            .ObservesProperty(() => Password);
        }
        #endregion

        #region Life Cycle Methods
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            PlatformImageUrl = _platformService.Value.GetLogoPath(_appContext.Value.Platform);

            // When "dialogClosed" is present, the fields already on screen are kept. Otherwise
            // they are reloaded from the stored user.
            if (!parameters.ContainsKey("dialogClosed"))
                ParseCredentialsBasedOnPlatform();

            // Runs after the logo and credentials are set. On later visits it does nothing once
            // the SAML2 question has been answered.
            InitializePageCommand.Execute();
        }
        #endregion

        #region Command Actions
        protected virtual async Task ExecuteInitializePageCommandAsync(CancellationToken cancellationToken)
        {
            if (PlatformIsUsingSAML2Protocol == null)
            {
                var operation = await _authRemoteService.GetSAML2Url(SAML2_LOGIN_URL_PROTOCOL + "://" + SAML2_LOGIN_URL_HOST);
                // A null, empty or whitespace URL means the platform uses the regular form, and
                // that answer is cached as false.
                PlatformIsUsingSAML2Protocol = !string.IsNullOrWhiteSpace(operation.Data);

                if (PlatformIsUsingSAML2Protocol.Value)
                    PlatformSAML2LoginUrl = operation.Data;
            }
        }

        /// <summary>
        /// Fire-and-forget: the command returns to the view before the platform dialog has finished
        /// opening.
        /// </summary>
        protected virtual async void ExecuteChangePlatformCommand() =>
            await _navigationService.NavigateAsync<PlatformChangeDialog>();

        protected virtual void ExecuteTogglePasswordVisibilityCommand()
        {
            IsPasswordCharactersHidden = !IsPasswordCharactersHidden;
            UpdateTogglePasswordVisibilityButtonIcon();
        }

        protected virtual void ExecuteSAML2WebViewNavigating(WebViewNavigatingInfo value)
        {
            // Every web view navigation passes through here. Only URLs whose scheme and host both
            // equal the constants are intercepted; all others load normally.
            if (Uri.TryCreate(value.Url, UriKind.RelativeOrAbsolute, out var url) &&
                url.Scheme == SAML2_LOGIN_URL_PROTOCOL &&
                url.Host == SAML2_LOGIN_URL_HOST)
            {
                // Cancelling stops the web view from trying to open the custom-scheme address
                // itself.
                value.Cancel = true;
                // The Token query value must be present and valid Base64, since
                // Convert.FromBase64String throws otherwise. It decodes as ASCII text split on
                // '|'; for example, "name|pass" gives the parts "name" and "pass".
                var token = Encoding.ASCII.GetString(Convert.FromBase64String(HttpUtility.ParseQueryString(url.Query).Get("Token"))).Split('|');

                // Exactly two parts are required. A value with no separator, or with a '|' inside
                // the password, gives a different count, and the login is skipped without any
                // message.
                if (token.Length == 2)
                {
                    Login = token[0];
                    Password = token[1];

                    // Reuses the form's login path, so SAML2 and typed credentials are
                    // authenticated the same way.
                    UserLoginCommand.Execute();
                }
            }
        }
        #endregion

        #region Command Execution
        protected virtual async Task ExecuteUserLoginCommand(CancellationToken cancellationToken)
        {
            // No user is stored before the first sign-in, so a new one is made for it.
            User = User ?? new User();
            // The entered values are encrypted before being placed on the user entity passed to
            // authentication. ParseCredentialsBasedOnPlatform decrypts the stored login when the
            // page is shown.
            User.Login = SimpleEncryption.Encrypt(Login, "");
            User.Password = SimpleEncryption.Encrypt(Password, "");

            var operation = await _authenticationService.Value.AuthenticateAsync(User, cancellationToken);

            // There are three outcomes. Success with empty Data opens the main page. Any non-empty
            // Data is shown as an error alert whatever the status. Otherwise the status alone goes
            // to the message service, together with the generic and timeout texts.
            if (operation.Status == OperationResultStatus.Success && string.IsNullOrWhiteSpace(operation.Data))
                await _navigationService.ClearStackAndNavigateToMainPageAsync(_connectivityService, _appContext);

            else if (!string.IsNullOrWhiteSpace(operation.Data))
                await _dialogService.AlertAsync(I18N.Expressions.GenericError, operation.Data, I18N.Expressions.Ok);

            else await _messageService.ValidateOperationStatusAndShowMessage(operation.Status, I18N.Expressions.GenericError, I18N.Expressions.RequestTimedOut);
        }
        #endregion

        #region Metodos Auxiliares
        /// <summary>
        /// Builds a three-stop gradient around the app's MainColor resource by scaling each RGB
        /// component by 1.2 for the lighter stop and 0.8 for the darker one. With components in the
        /// 0 to 1 range, a red of 0.5 becomes 0.6 and 0.4.
        /// </summary>
        protected virtual void BuildColors()
        {
            var pimaryColor = (Color)Xamarin.Forms.Application.Current.Resources["MainColor"];
            var lighterColor = Color.FromRgb(pimaryColor.R * 1.2, pimaryColor.G * 1.2, pimaryColor.B * 1.2);
            var darkerColor = Color.FromRgb(pimaryColor.R * 0.8, pimaryColor.G * 0.8, pimaryColor.B * 0.8);

            GradientColors = new ObservableCollection<Color>
            {
                lighterColor,
                pimaryColor,
                darkerColor
            };
        }

        /// <summary>
        /// Prefills the form from the stored user. The login is decrypted for display, the password
        /// is always cleared, and User keeps the stored entity, or null, for the next login
        /// attempt.
        /// </summary>
        protected virtual void ParseCredentialsBasedOnPlatform()
        {
            var user = _userService.Value.Get();
            // With no stored user, the login field is set to null rather than left as it was.
            Login = user != null ? SimpleEncryption.Decrypt(user.Login, "") : null;
            Password = string.Empty;
            User = user;
        }

        /// <summary>
        /// Picks one of two icon glyphs according to IsPasswordCharactersHidden. It must be called
        /// after every change to that flag, as the toggle command does.
        /// </summary>
        protected virtual void UpdateTogglePasswordVisibilityButtonIcon() =>
            TogglePasswordVisibilityButtonIcon = IsPasswordCharactersHidden ? "\uF06E" : "\uF070";
        #endregion
    }
}
