/*
 * Shows one sent notification as styled HTML in a web view and handles links and deletion from
 * that page. The notification arrives as the "value" navigation parameter on the first
 * OnNavigatedTo. The initialize command then refetches the full record when its Text is empty.
 * Tapped links are intercepted: links on the platform's hosts are routed inside the app, and other
 * links open outside it. Deleting does not call a service here; it goes back to the previous page
 * with a "delete" action and leaves the removal to that page.
 */
using LMS.App.Domain;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.Domain.Contracts.DistributedServices.Notification;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.UI;
using LMS.App.DTO.Notification;
using LMS.App.UI.Components;
using LMS.App.UI.Helpers;
using LMS.App.UI.ViewModels.Base;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using LMS.App.Domain.Enum;

namespace LMS.App.UI.ViewModels.Notification
{
    public class NotificationDetailPageViewModel : BaseViewModel
    {
        /// <summary>
        /// The notification's HtmlText replaces {0} through string.Format, inside a body with fixed
        /// colours and word wrapping. The template holds no other braces. A CSS rule written with
        /// literal braces would need them doubled, or the format call throws a FormatException.
        /// </summary>
        protected const string CONTENT_TEMPLATE = "<body style=\"background-color: #FFFFFF; color: #555555; font-size: 16px; margin: 0; padding: 0; word-wrap: break-word;\">{0}</body>";

        protected readonly Lazy<INotificationSentRemoteService> _notificationSentRemoteService;
        protected readonly WebViewUrlInterceptorFactory _urlInterceptorFactory;

        public NotificationDetailPageViewModel(
            Lazy<IConnectivityService> connectivityService,
            IDialogService dialogService,
            Lazy<IDownloadService> downloadService,
            INavigationService navigationService,
            Lazy<INotificationSentService> notificationSentService,
            IPushNotificationService pushNotificationService,
            Lazy<INotificationSentRemoteService> notificationSentRemoteService,
            Lazy<IAppContext> appContext,
            WebViewUrlInterceptorFactory urlInterceptorFactory) :

            base(connectivityService, dialogService, downloadService, navigationService, notificationSentService, pushNotificationService, appContext)
        {
            _urlInterceptorFactory = urlInterceptorFactory;

            _notificationSentRemoteService = notificationSentRemoteService;

            InitializeCommands();
        }

        private NotificationSentDTO _notification;
        public NotificationSentDTO Notification
        {
            get => _notification;
            set
            {
                // Setting a new Notification also raises NotificationMessage, so a bound web view
                // rebuilds its source from the new HTML.
                if (Equals(_notification, value)) return;
                _notification = value;
                OnPropertyChanged(nameof(NotificationMessage));
                OnPropertyChanged(nameof(Notification));
            }
        }

        /// <summary>
        /// A new HtmlWebViewSource is built on every read. When Notification is null, the body is
        /// rendered empty.
        /// </summary>
        public HtmlWebViewSource NotificationMessage => new HtmlWebViewSource
        {
            Html = string.Format(CONTENT_TEMPLATE, Notification?.Notification.HtmlText ?? string.Empty)
        };

        /// <summary>
        /// Keeps initialization to once per view model instance, even though OnNavigatedTo runs
        /// again each time this page is navigated back to.
        /// </summary>
        private bool _initialized;
        private DelegateCommand _initializePageCommand;
        public DelegateCommand InitializePageCommand
        {
            get => _initializePageCommand;
            protected set
            {
                if (Equals(_initializePageCommand, value)) return;
                _initializePageCommand = value;
                OnPropertyChanged(nameof(InitializePageCommand));
            }
        }

        private DelegateCommand _deleteNotificationCommand;
        public DelegateCommand DeleteNotificationCommand
        {
            get => _deleteNotificationCommand;
            protected set
            {
                if (Equals(_deleteNotificationCommand, value)) return;
                _deleteNotificationCommand = value;
                OnPropertyChanged(nameof(DeleteNotificationCommand));
            }
        }

        private DelegateCommand<WebViewNavigatingInfo> _webViewNavigatingCommand;
        public DelegateCommand<WebViewNavigatingInfo> WebViewNavigatingCommand
        {
            get => _webViewNavigatingCommand;
            set
            {
                if (Equals(_webViewNavigatingCommand, value)) return;
                _webViewNavigatingCommand = value;
                OnPropertyChanged(nameof(WebViewNavigatingCommand));
            }
        }

        protected virtual void InitializeCommands()
        {
            InitializePageCommand = CreateCommand(ExecuteInitializePageCommand);
            DeleteNotificationCommand = CreateCommand(ExecuteDeleteNotificationCommand);
            WebViewNavigatingCommand = CreateCommand<WebViewNavigatingInfo>(ExecuteWebViewNavigatingCommand);
        }

        #region Infrastructure
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // The parameter is read only while no notification is held, so a later navigation back
            // here keeps the one already shown. The explicit cast throws if "value" holds another
            // type.
            if (Notification == null)
                Notification = (NotificationSentDTO)parameters["value"];

            if (!_initialized)
                InitializePageCommand.Execute();
        }

        protected async Task ExecuteInitializePageCommand(CancellationToken cancellationToken)
        {
            // The flag is set before the await, so an OnNavigatedTo call that arrives while the
            // fetch is pending does not start a second initialization.
            _initialized = true;
            // An empty Text marks a partially loaded record, which is replaced by the full record
            // fetched by NotificationSentId. If the fetch fails or returns no data, the record
            // passed in stays.
            if (Notification != null && string.IsNullOrEmpty(Notification.Notification.Text))
            {
                var result = await _notificationSentRemoteService.Value.Get(Notification.NotificationSentId);

                if (result.Status == OperationResultStatus.Success && result.Data != null)
                    Notification = result.Data;
            }

            // Raised in every case, so the web view renders at least once even when no fetch
            // happened.
            RaisePropertyChanged(nameof(NotificationMessage));
        }

        protected override void TryRegisterToolbarItems()
        {
            base.TryRegisterToolbarItems();

            if (ToolbarItems != null && ToolbarItems.Any())
            {
                // Finds the toolbar item whose CommandParameter is the NotificationPage type,
                // comparing full type names, so the shortcut to the notification list is hidden
                // while inside it.
                var notificationMenu = ToolbarItems.Where(x => x.CommandParameter is Type && ((Type)x.CommandParameter).FullName == typeof(Views.Notification.NotificationPage).FullName).FirstOrDefault();
                if (notificationMenu != null)
                    ToolbarItems.Remove(notificationMenu);
            }
        }
        #endregion

        #region CommandExecutes
        /// <summary>
        /// Sends "action" = "delete" with the current notification back to the list page, whose
        /// OnNavigatedTo performs the actual deletion.
        /// </summary>
        protected async Task ExecuteDeleteNotificationCommand(CancellationToken cancellationToken)
        {
            var parameters = new NavigationParameters
            {
                { "action", "delete" },
                { "value", Notification }
            };
            await this._navigationService.GoBackAsync(parameters);
        }

        protected async Task ExecuteWebViewNavigatingCommand(WebViewNavigatingInfo info, CancellationToken cancellationToken)
        {
            // Every navigation is cancelled first, so the web view itself never leaves the
            // rendered message.
            info.Cancel = true;

            if (Uri.TryCreate(info.Url, UriKind.RelativeOrAbsolute, out Uri originalStringUrl))
            {
                // Both platform URLs must parse. If either fails, the link is only cancelled and
                // nothing opens.
                if (Uri.TryCreate(_appContext.Value.Platform?.Url, UriKind.RelativeOrAbsolute, out Uri platformUrl))
                {
                    if (Uri.TryCreate(_appContext.Value.Platform?.UrlLmsNet, UriKind.RelativeOrAbsolute, out Uri platformUrlLmsNet))
                    {
                        // Hosts are compared case-insensitively against Platform.Url and
                        // Platform.UrlLmsNet. For example, a link to the same host as Platform.Url
                        // goes through the URL interceptor inside the app, and any other host is
                        // handed to Device.OpenUri.
                        if (originalStringUrl.Host.ToLower() == platformUrl.Host.ToLower() || originalStringUrl.Host.ToLower() == platformUrlLmsNet.Host.ToLower())
                        {
                            var urlNavigation = _urlInterceptorFactory.Create(originalStringUrl.OriginalString, "");
                            await urlNavigation.Navigate(_navigationService, false);
                        }
                        else
                        {
                            Device.OpenUri(originalStringUrl);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
