/*
 * Backs the notification list page: a filtered, paged list of sent notifications fetched ten at a
 * time from the remote service, with search, clear, open and delete. FilterText is what the user
 * types, while _applyingFilterText is the filter actually used for paging; it is captured only
 * when the list is reset. ClearAndGetMoreNotifications resets the list to null and the total to 0,
 * then GetMoreNotifications appends pages and updates TotalNotifications. HasMoreNotifications and
 * HasNoNotifications derive from those two values. Deletion is local after a successful service
 * call. A delete can also be requested by the detail page through navigation parameters, and
 * opening a notification marks it read both remotely and in the loaded items.
 */
using LMS.App.Domain;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.Domain.Contracts.DistributedServices.Notification;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.UI;
using LMS.App.Domain.Enum.Notification;
using LMS.App.DTO.Notification;
using LMS.App.Infrastructure.MVVM;
using LMS.App.UI.Models;
using LMS.App.UI.ViewModels.Base;
using LMS.App.UI.Views.Notification;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using LMS.App.Domain.Enum;

namespace LMS.App.UI.ViewModels.Notification
{
    public class NotificationPageViewModel : BaseViewModel
    {
        protected readonly IMessageService _messageService;
        protected readonly Lazy<INotificationSentRemoteService> _notificationSentRemoteService;
        /// <summary>
        /// Keeps the initial load, the push-open handling and the event subscription to once per
        /// instance, while OnNavigatedTo still runs on every return to the page.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// The filter in force for the loaded list. Paging keeps using it even if FilterText is
        /// edited without a new search, so later pages match the earlier ones.
        /// </summary>
        protected string _applyingFilterText;

        public NotificationPageViewModel(
            Lazy<IConnectivityService> connectivityService,
            IDialogService dialogService,
            Lazy<IDownloadService> downloadService,
            IMessageService messageService,
            INavigationService navigationService,
            Lazy<INotificationSentRemoteService> notificationSentRemoteService,
            Lazy<INotificationSentService> notificationSentService,
            IPushNotificationService pushNotificationService,
            Lazy<IAppContext> appContext) :

            base(connectivityService, dialogService, downloadService, navigationService, notificationSentService, pushNotificationService, appContext)
        {
            _messageService = messageService;
            _notificationSentRemoteService = notificationSentRemoteService;

            InitializeCommands();
        }

        private string _filterText;
        public string FilterText
        {
            get => _filterText;
            set
            {
                if (string.Equals(_filterText, value, StringComparison.Ordinal)) return;
                _filterText = value;
                OnPropertyChanged(nameof(FilterText));
            }
        }

        private IEnumerable<NotificationSentDTO> _notifications;
        public IEnumerable<NotificationSentDTO> Notifications
        {
            get => _notifications;
            set
            {
                if (Equals(_notifications, value)) return;
                _notifications = value;
                // The two derived flags depend on this list, so they are raised together with it.
                OnPropertyChanged(nameof(HasMoreNotifications));
                OnPropertyChanged(nameof(HasNoNotifications));
                OnPropertyChanged(nameof(Notifications));
            }
        }

        private int _totalNotifications;
        public int TotalNotifications
        {
            get => _totalNotifications;
            set
            {
                if (_totalNotifications == value) return;
                _totalNotifications = value;
                OnPropertyChanged(nameof(HasMoreNotifications));
                OnPropertyChanged(nameof(HasNoNotifications));
                OnPropertyChanged(nameof(TotalNotifications));
            }
        }

        /// <summary>
        /// Before the first load, Notifications is null, the lifted comparison yields null, and the
        /// result is false. With 10 loaded and a total of 25, it is true.
        /// </summary>
        public bool HasMoreNotifications => Notifications?.Count() < TotalNotifications;

        /// <summary>
        /// Requires a completed load (a non-null list), so the empty state is not shown while the
        /// first page is still loading.
        /// </summary>
        public bool HasNoNotifications => Notifications != null && TotalNotifications == 0;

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

        private DelegateCommand _clearSearchNotificationCommand;
        public DelegateCommand ClearSearchNotificationCommand
        {
            get => _clearSearchNotificationCommand;
            protected set
            {
                if (Equals(_clearSearchNotificationCommand, value)) return;
                _clearSearchNotificationCommand = value;
                OnPropertyChanged(nameof(ClearSearchNotificationCommand));
            }
        }

        private DelegateCommand _searchNotificationCommand;
        public DelegateCommand SearchNotificationCommand
        {
            get => _searchNotificationCommand;
            protected set
            {
                if (Equals(_searchNotificationCommand, value)) return;
                _searchNotificationCommand = value;
                OnPropertyChanged(nameof(SearchNotificationCommand));
            }
        }

        private DelegateCommand<NotificationSentDTO> _openNotificationCommand;
        public DelegateCommand<NotificationSentDTO> OpenNotificationCommand
        {
            get => _openNotificationCommand;
            protected set
            {
                if (Equals(_openNotificationCommand, value)) return;
                _openNotificationCommand = value;
                OnPropertyChanged(nameof(OpenNotificationCommand));
            }
        }

        private DelegateCommand<NotificationSentDTO> _openPushNotificationCommand;
        public DelegateCommand<NotificationSentDTO> OpenPushNotificationCommand
        {
            get => _openPushNotificationCommand;
            protected set
            {
                if (Equals(_openPushNotificationCommand, value)) return;
                _openPushNotificationCommand = value;
                OnPropertyChanged(nameof(OpenPushNotificationCommand));
            }
        }

        private DelegateCommand<NotificationSentDTO> _deleteNotificationCommand;
        public DelegateCommand<NotificationSentDTO> DeleteNotificationCommand
        {
            get => _deleteNotificationCommand;
            protected set
            {
                if (Equals(_deleteNotificationCommand, value)) return;
                _deleteNotificationCommand = value;
                OnPropertyChanged(nameof(DeleteNotificationCommand));
            }
        }

        private DelegateCommand _getMoreNotificationsCommand;
        public DelegateCommand GetMoreNotificationsCommand
        {
            get => _getMoreNotificationsCommand;
            protected set
            {
                if (Equals(_getMoreNotificationsCommand, value)) return;
                _getMoreNotificationsCommand = value;
                OnPropertyChanged(nameof(GetMoreNotificationsCommand));
            }
        }

        protected virtual void InitializeCommands()
        {
            InitializePageCommand = CreateCommand(ExecuteInitializePageCommand);
            ClearSearchNotificationCommand = CreateCommand(ExecuteClearSearchNotificationCommand);
            SearchNotificationCommand = CreateCommand(ExecuteSearchNotificationCommand);
            OpenNotificationCommand = CreateCommand<NotificationSentDTO>(ExecuteOpenNotificationCommand);
            OpenPushNotificationCommand = CreateCommand<NotificationSentDTO>(ExecuteOpenPushNotificationCommand);
            DeleteNotificationCommand = CreateCommand<NotificationSentDTO>(ExecuteDeleteNotificationCommand);
            GetMoreNotificationsCommand = CreateCommand(ExecuteGetMoreNotificationsCommand);
        }

        #region Infrastructure
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (!_initialized)
                InitializePageCommand.Execute();

            // Runs on every arrival, including returns from the detail page. It is not awaited.
            _notificationSentService.Value.UpdateUnreadCountAsync();

            // The detail page goes back with "action" = "delete" and the notification in "value".
            // A value that is not a NotificationSentDTO is ignored here.
            var value = parameters["value"] as NotificationSentDTO;
            if (value != null)
            {
                var action = parameters["action"]?.ToString();
                if (action == "delete")
                    DeleteNotificationCommand.Execute(value);
            }
        }

        protected override void TryRegisterToolbarItems()
        {
            base.TryRegisterToolbarItems();

            if (ToolbarItems != null && ToolbarItems.Any())
            {
                // Hides the toolbar shortcut to this same page, matched by full type name of its
                // CommandParameter.
                var notificationMenu = ToolbarItems.Where(x => x.CommandParameter is Type && ((Type)x.CommandParameter).FullName == typeof(NotificationPage).FullName).FirstOrDefault();
                if (notificationMenu != null)
                    ToolbarItems.Remove(notificationMenu);
            }
        }

        protected async Task ExecuteInitializePageCommand(CancellationToken cancellationToken)
        {
            _initialized = true;

            // The first page is loaded before any push notification is opened, so the list already
            // holds that item when OpenNotification marks it read.
            await ClearAndGetMoreNotifications();

            var id = _navigationParameters["value"];
            // An integer "value" with action "open" and a positive id means the page was reached
            // to open a specific notification. That notification is fetched and opened with the
            // push origin, and nothing opens if the fetch fails.
            if (id is int)
            {
                var notificationId = (int)id;
                var action = _navigationParameters["action"]?.ToString();

                if (action == "open" && notificationId > 0)
                {
                    var result = await _notificationSentRemoteService.Value.Get(notificationId);
                    if (result.Status == OperationResultStatus.Success && result.Data != null)
                        OpenPushNotificationCommand.Execute(result.Data);
                }
            }

            // Removing before adding prevents a second subscription of the same handler, which
            // would otherwise run the clear command twice for one FilterText change.
            PropertyChanged -= OnViewModelPropertyChangedAsync;
            PropertyChanged += OnViewModelPropertyChangedAsync;
        }
        #endregion

        #region CommandExecutes
        protected async Task ExecuteClearSearchNotificationCommand(CancellationToken cancellationToken)
        {
            FilterText = string.Empty;

            // The reload is skipped when the last applied filter was already blank, because the
            // loaded list is then unfiltered and unchanged.
            if (string.IsNullOrWhiteSpace(_applyingFilterText))
                return;

            await ClearAndGetMoreNotifications();
        }

        protected async Task ExecuteSearchNotificationCommand(CancellationToken cancellationToken)
        {
            await ClearAndGetMoreNotifications();
        }

        protected async Task ExecuteOpenNotificationCommand(NotificationSentDTO value, CancellationToken cancellationToken)
        {
            await OpenNotification(value, NotificationHistoryOrigin.AppNotificationBox, cancellationToken);
        }

        protected async Task ExecuteOpenPushNotificationCommand(NotificationSentDTO value, CancellationToken cancellationToken)
        {
            await OpenNotification(value, NotificationHistoryOrigin.AppPush, cancellationToken);
        }

        protected async Task ExecuteDeleteNotificationCommand(NotificationSentDTO value, CancellationToken cancellationToken)
        {
            // The service call runs first, and the loaded list changes only after it succeeds. On
            // failure, the status is passed to the message service and the list is left as it was.
            var result = await _notificationSentService.Value.DeleteAsync(value.NotificationSentId, NotificationHistoryOrigin.AppNotificationBox);
            if (result.Status == OperationResultStatus.Success)
            {
                // Updates the list locally instead of reloading. For example, with 1 loaded out of
                // 12, deleting it leaves 0 loaded and a total of 11. The list is then empty, so
                // the next page is fetched from offset 0.
                Notifications = Notifications.Where(x => x.NotificationSentId != value.NotificationSentId);
                TotalNotifications = TotalNotifications - 1;

                RaisePropertyChanged(nameof(HasMoreNotifications));
                RaisePropertyChanged(nameof(HasNoNotifications));

                if (!Notifications.Any())
                    await GetMoreNotifications();
            }
            else
            {
                await _messageService.ValidateOperationStatusAndShowMessage(result.Status, "", "");
            }
        }

        protected async Task ExecuteGetMoreNotificationsCommand(CancellationToken cancellationToken)
        {
            await GetMoreNotifications();
        }
        #endregion

        #region Methods/Functions
        private void OnViewModelPropertyChangedAsync(object sender, PropertyChangedEventArgs e)
        {
            // When the search text becomes blank, for example when the user erases it, the search
            // is reset without pressing clear.
            if(e.PropertyName == nameof(FilterText) && string.IsNullOrWhiteSpace(this.FilterText))
                ClearSearchNotificationCommand.Execute();
        }

        protected async Task OpenNotification(NotificationSentDTO value, NotificationHistoryOrigin origin, CancellationToken cancellationToken)
        {
            var parameters = new NavigationParameters
            {
                { "value", value }
            };

            // Not awaited, so navigation proceeds without waiting for the read mark to be
            // recorded.
            _notificationSentService.Value.MarkAsReadAsync(value.NotificationSentId, origin);

            // ReadOn is set locally on the passed item and on any unread loaded item with the same
            // id, because a push-opened item can be a separate object from the list entry. The
            // list then shows it as read without a reload. Notifications must be non-null at this
            // point.
            if (!value.ReadOn.HasValue)
                value.ReadOn = DateTime.Now;

            var notificationsSent = Notifications.Where(x => x.NotificationSentId == value.NotificationSentId && !x.ReadOn.HasValue);
            foreach (var notificationSent in notificationsSent)
                notificationSent.ReadOn = DateTime.Now;

            await _navigationService.NavigateAsync<NotificationDetailPage>(parameters);
        }

        protected async Task ClearAndGetMoreNotifications()
        {
            // Captures the filter for all pages of this reload. Null is stored as an empty string.
            _applyingFilterText = FilterText ?? string.Empty;
            // Resetting to null and 0 makes GetMoreNotifications start at offset 0, and keeps
            // HasNoNotifications false until the fetch completes.
            Notifications = null;
            TotalNotifications = 0;

            await GetMoreNotifications();
        }

        protected async Task GetMoreNotifications()
        {
            // Stops once the loaded count equals the total. For example, 25 loaded out of 25 makes
            // no request.
            if (Notifications != null && Notifications.Count() == TotalNotifications)
                return;

            var limit = 10;
            // The offset is a page index: 20 loaded gives 2. A partial page, such as 15 loaded,
            // gives 1 and fetches page 1 again, and the id filter below drops the repeated items.
            var offset = Notifications != null ? Convert.ToInt32(Math.Floor((double)Notifications.Count() / limit)) : 0;

            var result = await _notificationSentRemoteService.Value.Get(_applyingFilterText, null, offset, limit, false);

            // A non-null list is ensured even when the call fails. A failed first load then leaves
            // an empty list with total 0, which makes HasNoNotifications true.
            Notifications = Notifications ?? new List<NotificationSentDTO>();
            if (result.Status == OperationResultStatus.Success)
            {
                // Items whose ids are already loaded are dropped, which removes repeats when a
                // partial page is fetched again. A null page is treated as empty.
                var notifications = result.Data.Data?.Where(x => !Notifications.Any(y => y.NotificationSentId == x.NotificationSentId)).ToList() ?? new List<NotificationSentDTO>();

                Notifications = Notifications.Concat(notifications);
                // The Count returned with the page becomes the total that HasMoreNotifications and
                // the early return compare against.
                TotalNotifications = result.Data.Count;
            }
            else
            {
                await _messageService.ValidateOperationStatusAndShowMessage(result.Status, "", "");
            }

            // Raised again even though the setters already raise them, so bindings refresh when
            // the list object is replaced but the total is unchanged.
            RaisePropertyChanged(nameof(HasMoreNotifications));
            RaisePropertyChanged(nameof(HasNoNotifications));
        }
        #endregion
    }
}
