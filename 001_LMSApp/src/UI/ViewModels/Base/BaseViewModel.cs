/*
 * Shared base for page view models: it tracks connectivity and media download progress, builds the
 * toolbar, and runs back, search and page commands through Prism navigation. OnNavigatedTo first
 * reattaches the connectivity and download listeners, unsubscribing before subscribing so handlers
 * are never doubled. Unless the navigation carries the "dialogClosed" flag, it then stores the
 * parameters, points the shared dialog and push services at this view model's navigation service,
 * rebuilds the toolbar and records page details for offline handling. OnNavigatedFrom removes both
 * listeners. Handlers act only while IsCurrentPage holds, which needs SetPageInstance to have been
 * called.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.UI;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Entities.UI;
using LMS.App.Domain.Events;
using LMS.App.Infrastructure.MVVM;
using LMS.App.UI.Helpers;
using LMS.App.UI.Helpers.Extensions;
using LMS.App.UI.I18N;
using LMS.App.UI.Models;
using LMS.App.UI.Services;
using LMS.App.UI.ViewModels.Helper;
using LMS.App.UI.Views;
using LMS.App.UI.Views.Base;
using LMS.App.UI.Views.Core;
using LMS.App.UI.Views.Helper;
using LMS.App.UI.Views.Notification;
using Plugin.Permissions.Abstractions;
using Prism.Navigation;
using Prism.Commands;
using Xamarin.Forms;
using INotificationSentService = LMS.App.Domain.Contracts.Application.Notification.INotificationSentService;
using LMS.App.Domain.Enum.UI;

namespace LMS.App.UI.ViewModels.Base
{
    public class BaseViewModel : ViewModel
    {
        /// <summary>
        /// Parameters from the last navigation that was not a return from a dialog.
        /// </summary>
        protected INavigationParameters _navigationParameters;
        /// <summary>
        /// Set through SetPageInstance; while it is null, IsCurrentPage is false and event handlers
        /// do nothing.
        /// </summary>
        protected BaseVMContentPage _pageInstance;
        protected readonly Lazy<IConnectivityService> _connectivityService;
        protected readonly IDialogService _dialogService;
        protected readonly Lazy<IDownloadService> _downloadService;
        protected readonly INavigationService _navigationService;
        protected readonly Lazy<INotificationSentService> _notificationSentService;
        protected readonly IPushNotificationService _pushNotificationService;
        protected readonly Lazy<IAppContext> _appContext;
        /// <summary>
        /// Reset to false by InitializeOfflineParameters on each navigation and forwarded to the
        /// connection change dialog.
        /// </summary>
        protected bool _currentPageSupportsOffline;
        protected Type _currentPageType;
        protected NavigationParameters _currentPageParameters;
        /// <summary>
        /// Not assigned in this class, so it and _offlinePageParameters reach the connection change
        /// dialog as null unless a subclass sets them.
        /// </summary>
        protected Type _offlinePageType;
        protected NavigationParameters _offlinePageParameters;

        private ObservableCollection<ToolbarMenuItem> _toolbarItems;
        private bool _ignoreConnectionChanges;
        private bool _isConnected;
        private bool _isDownloadingMedias;
        private double _downloadingMediasProgress;
        private DelegateCommand _backButtonCommand;
        private DelegateCommand _searchButtonCommand;
        private DelegateCommand<Type> _pageButtonCommand;

        /// <summary>
        /// True only when this view model's page is the last segment of the navigation path and
        /// still sits inside the app page; any exception during the check counts as false.
        /// </summary>
        public bool IsCurrentPage
        {
            get
            {
                try
                {
                    // Compares the type name with the last URI segment, e.g. path
                    // "NavigationPage/CoursePage" yields "CoursePage", which matches a page of
                    // type CoursePage.
                    if (_pageInstance != null
                        && _pageInstance.GetType().Name == _navigationService?.GetNavigationUriPath().Split('/').LastOrDefault())
                    {
                        return _pageInstance.IsDescendantOfAppPage();
                    }

                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public ObservableCollection<ToolbarMenuItem> ToolbarItems
        {
            get => _toolbarItems;
            set
            {
                if (Equals(_toolbarItems, value))
                {
                    return;
                }

                _toolbarItems = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Unboxes the app-level "MainColor" resource, so that resource must exist and hold a
        /// Color.
        /// </summary>
        public Color MainColor => (Color)Xamarin.Forms.Application.Current.Resources["MainColor"];
        /// <summary>
        /// Connection listener subscribe and unsubscribe both read this flag, so it should only
        /// change while no listener is attached; otherwise a handler may be left subscribed or
        /// never added.
        /// </summary>
        public bool IgnoreConnectionChanges
        {
            get => _ignoreConnectionChanges;
            set
            {
                if (_ignoreConnectionChanges == value)
                {
                    return;
                }

                _ignoreConnectionChanges = value;
                OnPropertyChanged();
            }
        }
        public bool IsConnected
        {
            get => _isConnected;
            set
            {
                if (_isConnected == value)
                {
                    return;
                }

                _isConnected = value;
                OnPropertyChanged();
            }
        }
        public bool IsDownloadingMedias
        {
            get => _isDownloadingMedias;
            set
            {
                if (_isDownloadingMedias == value)
                {
                    return;
                }

                _isDownloadingMedias = value;
                OnPropertyChanged();
            }
        }
        public double DownloadingMediasProgress
        {
            get => _downloadingMediasProgress;
            set
            {
                if (_downloadingMediasProgress == value)
                {
                    return;
                }

                _downloadingMediasProgress = value;
                OnPropertyChanged();
            }
        }

        public BaseViewModel(Lazy<IConnectivityService> connectivityService,
            IDialogService dialogService,
            Lazy<IDownloadService> downloadService,
            INavigationService navigationService,
            Lazy<INotificationSentService> notificationSentService,
            IPushNotificationService pushNotificationService,
            Lazy<IAppContext> appContext)
        {
            _connectivityService = connectivityService;
            _dialogService = dialogService;
            _downloadService = downloadService;
            _navigationService = navigationService;
            _notificationSentService = notificationSentService;
            _pushNotificationService = pushNotificationService;
            _appContext = appContext;

            // Reads connectivity once at construction, which also creates the lazy connectivity
            // service.
            IsConnected = _connectivityService.Value.IsConnected();

            IsDownloadingMedias = false;

            // Commands are built once here; the toolbar items created later bind to these same
            // instances.
            InitializeCommands();
        }

        /// <summary>
        /// Commands
        /// </summary>

        #region COMMANDS

        public DelegateCommand BackButtonCommand
        {
            get => _backButtonCommand;
            protected set
            {
                if (Equals(_backButtonCommand, value))
                {
                    return;
                }

                _backButtonCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand SearchButtonCommand
        {
            get => _searchButtonCommand;
            protected set
            {
                if (Equals(_searchButtonCommand, value))
                {
                    return;
                }

                _searchButtonCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand<Type> PageButtonCommand
        {
            get => _pageButtonCommand;
            protected set
            {
                if (Equals(_pageButtonCommand, value))
                {
                    return;
                }

                _pageButtonCommand = value;
                OnPropertyChanged();
            }
        }

        private void InitializeCommands()
        {
            BackButtonCommand = CreateCommand(ExecuteBackButtonCommand);
            SearchButtonCommand = CreateCommand(ExecuteSearchButtonCommand);
            PageButtonCommand = this.CreateCommand<Type>(ExecutePageButtonCommand);
        }

        #endregion

        /// <summary>
        /// Functions
        /// </summary>

        #region FUNCTIONS

        public virtual void SetPageInstance(BaseVMContentPage value)
        {
            _pageInstance = value;
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);

            // Detaches both listeners so a page that is no longer shown stops reacting to
            // connectivity and download events.
            DestroyConnectionListener();
            DestroyDownloadProgressListener();
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Listeners are reattached before the dialogClosed check so they also come back when
            // returning from a dialog.
            InitializeConnectionListener();
            InitializeDownloadProgressListener();

            // Returning from a dialog keeps the stored parameters, toolbar and offline data as
            // they were; the flag must be a bool or the unboxing cast throws.
            if (parameters["dialogClosed"] != null && (bool)parameters["dialogClosed"])
            {
                return;
            }

            _navigationParameters = parameters;

            InitializeUIServices();

            TryRegisterToolbarItems();
            // Seeds the notification badge with the current unread count, since the rebuilt
            // toolbar starts without one.
            TryUpdateNotificationToolbarItemBadge(_notificationSentService.Value.UnreadCount);

            InitializeOfflineParameters(parameters);

            // Removing before adding keeps exactly one subscription across repeated navigations to
            // this view model.
            _notificationSentService.Value.UnreadCountChanged -= OnNotificationSentUnreadCountChanged;
            _notificationSentService.Value.UnreadCountChanged += OnNotificationSentUnreadCountChanged;
        }

        protected virtual void InitializeUIServices()
        {
            // MasterDetailPageViewModel is excluded, so the shared dialog and push services keep
            // the navigation service of the last other view model navigated to.
            if (!(this is MasterDetailPageViewModel))
            {
                _dialogService.NavigationService = _navigationService;
                _pushNotificationService.NavigationService = _navigationService;
            }
        }

        protected virtual void TryRegisterToolbarItems()
        {
            // Rebuilt on every navigation; when connected the order is notification (primary),
            // then search, QR scanner and settings (secondary), and when offline only settings
            // remains.
            ToolbarItems = new ObservableCollection<ToolbarMenuItem>();

            if (IsConnected)
            {
                // Comparing to true treats missing Configurations as false, hiding the item.
                if (_appContext.Value.Configurations?.ShowNotificationWidget == true)
                {
                    ToolbarItems.Add(new ToolbarMenuItem
                    {
                        Icon = "icon_notification.svg",
                        Order = ToolbarItemOrder.Primary,
                        Command = PageButtonCommand,
                        CommandParameter = typeof(NotificationPage)
                    });
                }

                if (_appContext.Value.IsLogged)
                {
                    ToolbarItems.Add(new ToolbarMenuItem
                    {
                        Icon = "icon_search.svg",
                        Text = LMS.App.UI.I18N.Expressions.SearchDialogTitle,
                        Order = ToolbarItemOrder.Secondary,
                        Command = SearchButtonCommand
                    });
                }

                if (_appContext.Value.Configurations?.QRCodeScannerActive == true)
                {
                    ToolbarItems.Add(new ToolbarMenuItem
                    {
                        Icon = "icon_qrcode.svg",
                        Text = Expressions.PageCoreQRCodeScannerTitle,
                        Order = ToolbarItemOrder.Secondary,
                        Command = PageButtonCommand,
                        CommandParameter = typeof(QRCodeScannerPage)
                    });
                }
            }

            ToolbarItems.Add(new ToolbarMenuItem
            {
                Icon = "icon_settings.svg",
                Text = Expressions.PageSettingsTitle,
                Order = ToolbarItemOrder.Secondary,
                Command = PageButtonCommand,
                CommandParameter = typeof(SettingsPage)
            });
        }

        protected virtual void TryUpdateNotificationToolbarItemBadge(int newValue)
        {
            // Finds the notification item by the FullName of its page type; there is none when
            // offline or when the widget is disabled, and the badge update is then skipped.
            var badgeControlItem = ToolbarItems.Where(x => x.CommandParameter is Type pageType && pageType.FullName == typeof(NotificationPage).FullName).FirstOrDefault();

            if (badgeControlItem != null)
            {
                badgeControlItem.Badge = newValue;
            }
        }

        protected virtual void InitializeOfflineParameters(INavigationParameters parameters)
        {
            _currentPageSupportsOffline = false;
            _currentPageType = _pageInstance?.GetType();
            // Direct cast, so the parameters must be a NavigationParameters instance or an
            // InvalidCastException is thrown.
            _currentPageParameters = (NavigationParameters)parameters;
        }

        protected void InitializeConnectionListener()
        {
            // Removes any earlier subscription first so repeated initialisation never adds the
            // handler twice.
            DestroyConnectionListener();

            if (!IgnoreConnectionChanges)
            {
                _connectivityService.Value.ConnectionChanged += OnDeviceConnectionChanged;
            }

            // A null sender refreshes IsConnected without ever opening the connection dialog, and
            // it runs even when connection changes are ignored.
            OnDeviceConnectionChanged(null, null);
        }

        protected void DestroyConnectionListener()
        {
            if (!IgnoreConnectionChanges)
            {
                _connectivityService.Value.ConnectionChanged -= OnDeviceConnectionChanged;
            }
        }

        protected void InitializeDownloadProgressListener()
        {
            DestroyDownloadProgressListener();

            _downloadService.Value.ProgressChanged += OnDownloadProgressChanged;
            // Asks the service to recompute progress right after subscribing so the indicator can
            // reflect the current state.
            _downloadService.Value.ForceCalculateProgress();
        }

        protected void DestroyDownloadProgressListener()
        {
            _downloadService.Value.ProgressChanged -= OnDownloadProgressChanged;
        }

        protected async Task ExecuteBackButtonCommand(CancellationToken cancellationToken)
        {
            await _navigationService.GoBackAsync();
        }

        protected async Task ExecuteSearchButtonCommand(CancellationToken cancellationToken)
        {
            var title = LMS.App.UI.I18N.Expressions.SearchDialogTitle;
            var placeholder = Expressions.SearchDialogPlaceholder;
            var confirmButton = LMS.App.UI.I18N.Expressions.SearchDialogConfirmButton;

            // Requires at least 3 characters, with no body text and no cancel label.
            var dialogResult = await _dialogService.PromptAsync(title, "", placeholder, "", confirmButton, 3);

            if (dialogResult != null
                && dialogResult.Status == DialogResultStatus.OK)
            {
                var searchItem = _appContext.Value.SearchItem;

                // Search needs both a configured base URL and non-blank input; otherwise the
                // dialog result is dropped.
                if (!string.IsNullOrWhiteSpace(searchItem.Url)
                    && !string.IsNullOrWhiteSpace(dialogResult.Data))
                {
                    // The query is appended as-is, e.g. base "site/search?q=" and input "math"
                    // give "site/search?q=math", and the whole string is URL-encoded afterwards.
                    var url = $"{searchItem.Url}{dialogResult.Data}";

                    var navigationParameters = new NavigationParameters
                    {
                        { "url", WebUtility.UrlEncode(url) },
                        { "search", dialogResult.Data }
                    };

                    // Replaces the navigation stack with the master-detail, navigation page and
                    // web view chain showing the results.
                    await _navigationService.ClearStackAndNavigateAsync<LMS.App.UI.Views.MasterDetailPage, Xamarin.Forms.NavigationPage, WebViewPage>(navigationParameters, true);
                }
            }
        }

        protected async Task ExecutePageButtonCommand(Type page, CancellationToken cancellationToken)
        {
            // Only the QR scanner page is gated on permissions; every other page type navigates
            // straight away.
            if (page.FullName == typeof(QRCodeScannerPage).FullName
                && !(await CanNavigateToQRCodePageAsync()))
            {
                return;
            }

            await _navigationService.NavigateAsync(new List<Type> { page }.ToArray());
        }

        protected virtual void OnDeviceConnectionChanged(object sender, ConnectivityServiceConnectionChangedEventArgs e)
        {
            // Hidden pages skip the refresh, so their IsConnected can go stale until the next
            // OnNavigatedTo refreshes it.
            if (!IsCurrentPage)
            {
                return;
            }

            // Keeps the previous value to detect a real transition, e.g. true becoming false opens
            // the dialog while false staying false does not.
            var hasConnection = IsConnected;
            IsConnected = _connectivityService.Value.IsConnected();

            // ConnectionChangeDialogViewModel is excluded so the dialog never opens another copy
            // of itself.
            if (sender != null && hasConnection != IsConnected && !(this is ConnectionChangeDialogViewModel))
            {
                NavigateToConnectionChangeDialog();
                return;
            }
        }

        protected virtual void OnDownloadProgressChanged(object sender, DownloadServiceProgressChangedEventArgs e)
        {
            if (IsCurrentPage)
            {
                IsDownloadingMedias = e.IsDownloading;
                DownloadingMediasProgress = e.Progress;
            }
            else
            {
                // Off-screen pages hide the download indicator but keep the last progress value.
                IsDownloadingMedias = false;
            }
        }

        protected virtual void OnNotificationSentUnreadCountChanged(object sender, Domain.Events.NotificationSentServiceUnreadCountChangedEventArgs e)
        {
            TryUpdateNotificationToolbarItemBadge(e.UnreadCount);
        }

        /// <summary>
        /// Builds the "[[icon]] text" form, e.g. icon "a.svg" and text "Settings" give "[[a.svg]]
        /// Settings".
        /// </summary>
        protected string BuildToolbarItemsText(string icon, string text)
        {
            return $"[[{icon}]] {text}";
        }

        /// <summary>
        /// Async void, so callers cannot await it; OnDeviceConnectionChanged returns before the
        /// dialog navigation completes.
        /// </summary>
        protected async void NavigateToConnectionChangeDialog()
        {
            // Hands the current and offline page details to the dialog so it has them when
            // connectivity changes.
            var navigationParameters = new NavigationParameters
            {
                { "_currentPageSupportsOffline", _currentPageSupportsOffline },
                { "_currentPageType", _currentPageType },
                { "_currentPageParameters", _currentPageParameters },
                { "_offlinePageType", _offlinePageType },
                { "_offlinePageParameters", _offlinePageParameters }
            };

            await _navigationService.NavigateAsync<ConnectionChangeDialog>(navigationParameters, true, true);
        }

        protected async Task<bool> CanNavigateToQRCodePageAsync()
        {
            // Checks and requests camera and storage together; a false result shows an error alert
            // and blocks navigation to the scanner.
            var requestPermissionResult = await PermissionHelper.CheckAndRequestPermissions(Permission.Camera, Permission.Storage);

            if (!requestPermissionResult)
            {
                await _dialogService.AlertAsync(Expressions.GenericError, Expressions.PageQRCodeScannerAccessPermissionsDenied, Expressions.Ok);
            }

            return requestPermissionResult;
        }

        #endregion
    }
}
