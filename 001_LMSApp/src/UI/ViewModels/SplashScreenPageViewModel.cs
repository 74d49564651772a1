/*
 * Runs the startup sequence behind the splash screen. Navigating to the page executes the
 * initialize command. On its first run, that command clears cookies, applies a fixed app color if
 * one is configured, and then starts a chain of steps. The chain is: a non-VPP update check, then
 * platform resolution (first the stored platform, then the default URL up to three times), then a
 * VPP update check. It ends by routing to the user login or main page, to the platform picker
 * (possibly after the intro tour), or to an alert followed by ending the process. An update check
 * that finds an update navigates to the update page with a "notNowAction" callback, which resumes
 * the chain at the step after that check.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using LMS.App.Domain.Contracts.Application.App;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.Domain.Contracts.Application.Security;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.UI;
using LMS.App.Domain.Contracts.UI.Native;
using LMS.App.Domain.Entities;
using LMS.App.Domain.Entities.Core;
using LMS.App.Domain.Enum;
using LMS.App.UI.I18N;
using LMS.App.UI.ViewModels.Base;
using LMS.App.UI.Views;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using LMS.App.Domain;
using LMS.App.Infrastructure.MVVM;
using LMS.App.UI.Views.Core;
using LMS.App.UI.Helpers.Extensions;
using LMS.App.UI.Views.Home;
using PropertyChangedEventArgsCache = LMS.App.PropertyChangedEventArgsExtender;

namespace LMS.App.UI.ViewModels
{
    public class SplashScreenPageViewModel : BaseViewModel
    {
        #region Private Members

        protected readonly Lazy<IAuthenticationService> _authenticationService;
        protected readonly ICookieNativeService _cookieNativeService;
        protected readonly IMessageService _messageService;
        protected readonly Lazy<IPlatformColorsService> _platformColorsService;
        protected readonly Lazy<IPlatformService> _platformService;
        protected readonly ITourService _tourService;
        protected readonly Lazy<IUserService> _userService;
        protected readonly Lazy<IVersionService> _versionService;
        /// <summary>
        /// Set when the first initialization starts and never reset in this class, so later visits
        /// to the page do not restart startup.
        /// </summary>
        protected bool _initialized;
        /// <summary>
        /// Counts only default-URL attempts; the stored-platform attempt before the loop is not
        /// included.
        /// </summary>
        private const int SetPlatformAttemptsLimit = 3;
        private string _tempMainColor;

        #endregion

        #region Public Properties

        public string TempMainColor
        {
            get => _tempMainColor;
            set
            {
                if (string.Equals(_tempMainColor, value, StringComparison.Ordinal))
                    return;

                _tempMainColor = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.TempMainColor);
            }
        }

        #endregion

        #region Base Members

        public SplashScreenPageViewModel(
            Lazy<IAuthenticationService> authenticationService,
            Lazy<IConnectivityService> connectivityService,
            ICookieNativeService cookieNativeService,
            IDialogService dialogService,
            Lazy<IDownloadService> downloadService,
            IMessageService messageService,
            INavigationService navigationService,
            Lazy<INotificationSentService> notificationSentService,
            Lazy<IPlatformColorsService> platformColorsService,
            Lazy<IPlatformService> platformService,
            IPushNotificationService pushNotificationService,
            ITourService tourService,
            Lazy<IUserService> userService,
            Lazy<IVersionService> versionService,
            Lazy<IAppContext> appContext)
            : base(connectivityService, dialogService, downloadService, navigationService, notificationSentService,
                pushNotificationService, appContext)
        {
            _authenticationService = authenticationService;
            _cookieNativeService = cookieNativeService;
            _messageService = messageService;
            _platformColorsService = platformColorsService;
            _platformService = platformService;
            _tourService = tourService;
            _userService = userService;
            _versionService = versionService;

            IgnoreConnectionChanges = true;
            InitializeCommands();
        }

        #endregion

        #region Commands

        private DelegateCommand _initializePageCommand;

        public DelegateCommand InitializePageCommand
        {
            get => _initializePageCommand;
            protected set
            {
                if (Equals(_initializePageCommand, value))
                    return;

                _initializePageCommand = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.InitializePageCommand);
            }
        }

        protected virtual void InitializeCommands()
        {
            InitializePageCommand = CreateCommand(ExecuteInitializePageCommandAsync);
        }

        #endregion

        #region Commands Methods

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Runs on every navigation to the page; the _initialized guard turns every call after
            // the first into an immediate return.
            InitializePageCommand.Execute();
        }

        protected async Task ExecuteInitializePageCommandAsync(CancellationToken cancellationToken)
        {
            if (_initialized)
                return;

           // Set before the first await, so a second execution that starts while this one is
           // awaiting returns early instead of running the chain twice.
           _initialized = true;

            //Clean the cookies everytime that the app starts
            _cookieNativeService.Clear();

            if (Xamarin.Forms.Application.Current is LMSApp app && !string.IsNullOrWhiteSpace(app.FIXED_COLOR))
            {
                // The fixed color is passed as both arguments. TempMainColor mirrors it so the
                // splash view can bind to it before any platform colors load.
                _platformColorsService.Value.Set(app.FIXED_COLOR, app.FIXED_COLOR);

                TempMainColor = app.FIXED_COLOR;
            }

            await ValidateNotAppleVPPVersionUpdateAsync();
        }

        protected async Task ValidateNotAppleVPPVersionUpdateAsync()
        {
            // Non-VPP builds check for an update before the platform is resolved. VPP builds check
            // later, in ValidateAppleVPPVersionUpdateAsync, so each build type runs exactly one of
            // the two checks.
            if (! _versionService.Value.IsAppleVPP)
            {
                if (await _versionService.Value.HasUpdateAsync())
                {
                    // The update page receives this callback. Invoking it resumes startup at
                    // platform resolution, which this method skips by returning right after
                    // navigating.
                    Action notNowAction = async () =>
                    {
                        await ParseAndSetPlatformAsync();
                    };

                    await _navigationService
                        .ClearStackAndNavigateAsync<NavigationPage, VersionUpdatePage>(
                        new NavigationParameters { { "notNowAction", notNowAction } });

                    return;
                }
            }

            await ParseAndSetPlatformAsync();
        }

        /// <summary>
        /// Parse and set platform
        /// </summary>
        /// <remarks>
        /// App.PLATFORM MUST HAVE A VALID URL
        /// 1 - SET BY STORED PLATFORM
        /// 2 - SET BY APP.DEFAULT_PLATFORM_URL
        /// </remarks>
        protected async Task ParseAndSetPlatformAsync()
        {
            var setPlatformAttempts = 0;

            // When the app was opened from a push notification, the chain stops here: no platform
            // is resolved and this view model performs no further navigation.
            if (_pushNotificationService.HasOpenedNotification)
                return;

            var storedPlatform = _platformService.Value.GetLatest();
            // The result of this call is not inspected. The loop below checks
            // _appContext.Value.Platform instead, which covers both a stored URL that succeeded
            // and one that did not.
            if (storedPlatform != null)
                await _platformService.Value.SetByUrlAsync(storedPlatform.Url, CancellationToken.None);

            // The do-while always makes at least one pass. If the stored platform succeeded, that
            // pass returns at once inside TrySetPlatformByDefaultUrl. If the default URL fails
            // each time, it is tried three times (attempts 1, 2, 3), Platform stays null, and
            // NavigateAfterSetPlatform takes one of its fallback branches.
            do
            {
                await TrySetPlatformByDefaultUrl();

                setPlatformAttempts++;
            } while (_appContext.Value.Platform == null
                && setPlatformAttempts < SetPlatformAttemptsLimit);

            await ValidateAppleVPPVersionUpdateAsync();
        }

        protected async Task ValidateAppleVPPVersionUpdateAsync()
        {
            if (_versionService.Value.IsAppleVPP)
            {
                if (await _versionService.Value.HasUpdateAsync())
                {
                    Action notNowAction = async () =>
                    {
                        await NavigateAfterSetPlatform();
                    };

                    await _navigationService
                        .ClearStackAndNavigateAsync<NavigationPage, VersionUpdatePage>(
                        new NavigationParameters { { "notNowAction", notNowAction } });

                    return;
                }
            }

            await NavigateAfterSetPlatform();
        }

        protected async Task NavigateAfterSetPlatform()
        {
            // Three outcomes: with a platform set, continue to the user step. With none, a default
            // app shows the platform picker. Any other app shows an error and ends the process.
            if (_appContext.Value.Platform != null)
                await ParseAndSetUserAsync();
            else if (_versionService.Value.IsDefaultApp)
            {
                // This action ends at PlatformPage. It is passed to the intro tour so the tour
                // finishes there, or it runs straight away on the main thread if the tour was
                // already viewed.
                Action finishAction = async () =>
                {
                    await _navigationService
                        .ClearStackAndNavigateAsync<NavigationPage, PlatformPage>();
                };

                if (!_tourService.HasViewed(nameof(IntroTourPage)))
                {
                    await _navigationService.ClearStackAndNavigateAsync<IntroTourPage>(
                        new NavigationParameters { { "finishAction", finishAction } });
                }
                else
                    Device.BeginInvokeOnMainThread(finishAction);
            }
            else
            {
                // The alert is awaited first, so the process is only killed after the user
                // dismisses it.
                await _dialogService.AlertAsync
                (Expressions.GenericError, Expressions.RequestBadConnection, string.Empty);

                //Close the app
                Process.GetCurrentProcess().Kill();
            }
        }

        protected async Task ParseAndSetUserAsync()
        {
            var isAuthenticated = false;
            var storedUser = _userService.Value.Get();
            // Only a stored user marked as logged in is re-authenticated. A null user or a
            // logged-out user goes straight to the login page.
            if (storedUser?.IsLogged == true)
            {
                var authenticateResult = await _authenticationService.Value.AuthenticateAsync(
                    storedUser,CancellationToken.None);

                if (authenticateResult.Status == OperationResultStatus.Success)
                    isAuthenticated = string.IsNullOrWhiteSpace(authenticateResult.Data);
                else
                    await _messageService.ValidateOperationStatusAndShowMessage(
                        authenticateResult.Status, Expressions.GenericError);
            }

            if (isAuthenticated)
                await _navigationService.ClearStackAndNavigateToMainPageAsync(_connectivityService, _appContext);
            else
                await _navigationService.ClearStackAndNavigateAsync<NavigationPage, LoginPage>();
        }

        protected async Task TrySetPlatformByDefaultUrl()
        {
            // Skips the call when a platform is already set, so a stored platform or an earlier
            // attempt is never overwritten.
            if (_appContext.Value.Platform != null)
                return;

            // If the current application is not an LMSApp, or it has no default URL, nothing is
            // attempted. In that case every loop pass is a no-op, and Platform stays null after
            // three passes.
            if (Xamarin.Forms.Application.Current is LMSApp app
                && !string.IsNullOrWhiteSpace(app.DEFAULT_PLATFORM_URL))
                await _platformService.Value.SetByUrlAsync(app.DEFAULT_PLATFORM_URL, CancellationToken.None);
        }

        #endregion
    }
}
