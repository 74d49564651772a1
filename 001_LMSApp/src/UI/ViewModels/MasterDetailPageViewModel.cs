/*
 * Backs the app's master-detail shell. It builds the side menu from the app context's menu
 * entries, shows the signed-in user, and handles profile navigation, menu taps and logout. Each
 * menu entry is wrapped so it can carry an access flag, set once at construction from connectivity
 * and the entry's offline support. While the page is current it listens for the toolbar's menu
 * message and toggles the drawer, and it drops that subscription when navigating away. Logout asks
 * for confirmation, then clears the badge and the push token, signs out and resets the stack to
 * the login page.
 */
using LMS.App.Application.Core.Adapters;
using LMS.App.Domain;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.UI;
using LMS.App.Domain.Entities.Core.Menu;
using LMS.App.Domain.Entities.Security;
using LMS.App.Infrastructure.MVVM;
using LMS.App.UI.Components;
using LMS.App.UI.Helpers;
using LMS.App.UI.ViewModels.Base;
using LMS.App.UI.Views;
using LMS.App.UI.Views.Security;
using Plugin.Badge;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using LMS.App.Domain.Enum.UI;

namespace LMS.App.UI.ViewModels
{
    public class MasterDetailPageViewModel : BaseViewModel
    {
        #region Services
        protected readonly Lazy<IAuthenticationService> _authenticationService;
        #endregion
        #region Helpers
        /// <summary>
        /// Turns a menu item's URL into an object whose Navigate call performs the move using the
        /// navigation service.
        /// </summary>
        protected readonly WebViewUrlInterceptorFactory _urlInterceptorFactory;
        #endregion

        public MasterDetailPageViewModel(Lazy<IAuthenticationService> authenticationService,
                                         Lazy<IConnectivityService> connectivityService,
                                         IDialogService dialogService,
                                         Lazy<IDownloadService> downloadService,
                                         INavigationService navigationService,
                                         Lazy<INotificationSentService> notificationSentService,
                                         IPushNotificationService pushNotificationService,
                                         Lazy<IAppContext> appContext,
                                         WebViewUrlInterceptorFactory urlInterceptorFactory)
            : base(connectivityService,
                   dialogService,
                   downloadService,
                   navigationService,
                   notificationSentService,
                   pushNotificationService,
                   appContext)
        {
            _authenticationService = authenticationService;
            _urlInterceptorFactory = urlInterceptorFactory;

            // Commands and the darker color are set up first. MenuItems must be assigned before
            // UpdateMenuItemAccessState runs, because that method iterates it.
            InitializeCommands();
            BuildMainDarkerColor();

            IgnoreConnectionChanges = true;
            // Each context menu entry gets its own wrapper. ToList materialises the wrappers, so
            // the access flags set later stay on the same instances the view binds to instead of
            // being lost on each new enumeration.
            MenuItems = _appContext.Value.Menu.Select(x => new MasterDetailPageMenuItem { Item = x }).ToList();
            User = _appContext.Value.User;

            UpdateMenuItemAccessState();
        }

        private bool _isPresented;
        public bool IsPresented
        {
            get => _isPresented;
            set
            {
                if (_isPresented == value)
                    return;

                _isPresented = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.IsPresented);
            }
        }

        private IEnumerable<MasterDetailPageMenuItem> _menuItems;
        public IEnumerable<MasterDetailPageMenuItem> MenuItems
        {
            get => _menuItems;
            set
            {
                if (Equals(_menuItems, value))
                    return;

                _menuItems = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.MenuItems);
            }
        }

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

        private Color _mainDarkerColor;
        public Color MainDarkerColor
        {
            get => _mainDarkerColor;
            set
            {
                if (_mainDarkerColor == value)
                    return;

                _mainDarkerColor = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.MainDarkerColor);
            }
        }

        private DelegateCommand _navigateToUserProfilePageCommand;
        public DelegateCommand NavigateToUserProfilePageCommand
        {
            get => _navigateToUserProfilePageCommand;
            protected set
            {
                if (Equals(_navigateToUserProfilePageCommand, value))
                    return;

                _navigateToUserProfilePageCommand = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.NavigateToUserProfilePageCommand);
            }
        }

        private DelegateCommand<MasterDetailPageMenuItem> _itemTappedCommand;
        public DelegateCommand<MasterDetailPageMenuItem> ItemTappedCommand
        {
            get => _itemTappedCommand;
            protected set
            {
                if (Equals(_itemTappedCommand, value))
                    return;

                _itemTappedCommand = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.ItemTappedCommand);
            }
        }

        private DelegateCommand _logoutCommand;
        public DelegateCommand LogoutCommand
        {
            get => _logoutCommand;
            protected set
            {
                if (Equals(_logoutCommand, value))
                    return;

                _logoutCommand = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.LogoutCommand);
            }
        }

        #region Command Intializers
        protected virtual void InitializeCommands()
        {
            NavigateToUserProfilePageCommand = CreateCommand(NavigateToUserProfilePage);
            ItemTappedCommand = CreateCommand<MasterDetailPageMenuItem>(NavigateToMenuItem);
            LogoutCommand = CreateCommand(LogoutAsync);
        }
        #endregion

        #region Life Cycle Methods
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            // Dropping the subscription here stops toolbar messages from toggling this drawer
            // while another page is active.
            MessagingCenter.Unsubscribe<Toolbar>(this, "ToolbarMenuRequested");
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Unsubscribing first keeps a single handler when the page is navigated to more than
            // once. Otherwise one toolbar tap would flip the drawer open and then back closed.
            MessagingCenter.Unsubscribe<Toolbar>(this, "ToolbarMenuRequested");
            MessagingCenter.Subscribe<Toolbar>(this, "ToolbarMenuRequested", e => IsPresented = !IsPresented);
        }
        #endregion

        #region Command Actions
        protected async void NavigateToUserProfilePage()
        {
            // Taps made while offline are ignored without any feedback.
            if (!IsConnected)
                return;

            // Clears the menu selection before the stack is replaced with the profile page.
            _appContext.Value.Menu.Unselect();
            await _navigationService.ClearStackAndNavigateAsync<Views.MasterDetailPage, NavigationPage, UserProfilePage>(null, true);
        }

        protected async void NavigateToMenuItem(MasterDetailPageMenuItem value)
        {
            // Inaccessible items, such as online-only entries while offline, do nothing when
            // tapped.
            if (value.IsAccessible)
                await _urlInterceptorFactory.Create(value.Item.Url).Navigate(_navigationService, true);
        }
        #endregion

        #region Command Execution
        protected virtual async Task LogoutAsync(CancellationToken cancellationToken)
        {
            // The No and Yes labels are passed in that order. Only a result with status OK
            // continues; any other result leaves the user signed in.
            var result = await _dialogService.ConfirmAsync(I18N.Expressions.DialogGenericTitleWarning, I18N.Expressions.PageMasterDetailLogoutStopReceivingPushWarn, I18N.Expressions.DialogConfirmNo, I18N.Expressions.DialogConfirmYes);

            if (result.Status != DialogResultStatus.OK)
                return;

            // Cleanup runs in a fixed order: badge, then this user's push token, then the session.
            // The stack is then replaced by the login page so the back button cannot return to the
            // shell.
            CrossBadge.Current.ClearBadge();
            await _pushNotificationService.TryClearTokenForUserAsync();

            await _authenticationService.Value.LogoutAsync();
            await _navigationService.ClearStackAndNavigateAsync<NavigationPage, LoginPage>(null, true);
        }
        #endregion

        #region Metodos Auxiliares
        protected virtual void BuildMainDarkerColor()
        {
            var originalColor = (Color)Xamarin.Forms.Application.Current.Resources["MainColor"];
            // Scales each channel of MainColor to 40%; for example, a component of 0.5 becomes
            // 0.2.
            MainDarkerColor = Color.FromRgb(originalColor.R * 0.4, originalColor.G * 0.4, originalColor.B * 0.4);
        }

        protected void UpdateMenuItemAccessState()
        {
            // Online, every item is accessible; offline, only items flagged IsAccessibleOffline
            // are. The only call is from the constructor, so the flags reflect connectivity at the
            // moment the shell was created.
            foreach (var menuItem in MenuItems)
                menuItem.IsAccessible = IsConnected || menuItem.Item.IsAccessibleOffline;
        }
        #endregion
    }
}
