/*
 * Builds the home screen's menu entries from the app context's menu and opens an entry when it is
 * selected. The constructor drops entries whose URL resolves to the home page itself and wraps the
 * rest. When the remaining count is odd, it moves the last one into a separate one-item list so
 * the view can show it on its own row. Each entry's accessibility then comes from connectivity and
 * its offline flag. Selecting an entry either navigates through the URL interceptor or shows an
 * offline warning.
 */
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.UI;
using LMS.App.Domain.Entities.Core.Menu;
using LMS.App.UI.Helpers;
using LMS.App.UI.I18N;
using LMS.App.UI.ViewModels.Base;
using LMS.App.UI.Views.Home;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.UI.ViewModels.Home
{
    public class HomePageViewModel : BaseViewModel
    {
        protected readonly WebViewUrlInterceptorFactory _urlInterceptorFactory;

        /// <summary>
        /// True only when the filtered menu had an odd count; SingleMenuItem then holds the
        /// leftover entry.
        /// </summary>
        public bool HasSingleMenuItem
        {
            get => _hasSingleMenuItem;
            set
            {
                if (_hasSingleMenuItem == value)
                    return;

                _hasSingleMenuItem = value;
                OnPropertyChanged();
            }
        }

        private bool _hasSingleMenuItem;

        public IEnumerable<HomePageMenuItem> SingleMenuItem
        {
            get => _singleMenuItem;
            set
            {
                if (Equals(_singleMenuItem, value))
                    return;

                _singleMenuItem = value;
                OnPropertyChanged();
            }
        }

        public IEnumerable<HomePageMenuItem> MenuItems
        {
            get => _menuItems;
            set
            {
                if (Equals(_menuItems, value))
                    return;

                _menuItems = value;
                OnPropertyChanged();
            }
        }

        public HomePageViewModel(
            Lazy<IConnectivityService> connectivityService,
            IDialogService dialogService,
            Lazy<IDownloadService> downloadService,
            INavigationService navigationService,
            Lazy<INotificationSentService> notificationSentService,
            IPushNotificationService pushNotificationService,

            Lazy<IAppContext> appContext,
            WebViewUrlInterceptorFactory urlInterceptorFactory)
            : base(connectivityService, dialogService, downloadService, navigationService, notificationSentService, pushNotificationService, appContext)
        {
            _urlInterceptorFactory = urlInterceptorFactory;
            InitializeCommands();

            // Remover o menu caso a rota seja a mesma da HomePage. 
            var homePageFullName = typeof(HomePage).FullName;

            // The interceptor is created here only to inspect NativePage; an entry with no native
            // page gives null, compares unequal and is kept.
            MenuItems = _appContext.Value.Menu.Where(x =>
            {
                var op = _urlInterceptorFactory.Create(x.Url, "");
                return op.NativePage?.FullName != homePageFullName;
            })
             .Select(x => new HomePageMenuItem { Item = x })
             .ToList();
            // Obs: foi feito dessa forma pq em android caso tentar navegar pra ele mesmo da erro ao ir de forma customizada

            // Fix para último item ficar centralizado
            if (MenuItems.Count() % 2 == 1)
            {
                // Example: five entries leave four in MenuItems and the fifth here; with four
                // entries nothing moves and HasSingleMenuItem stays false.
                HasSingleMenuItem = true;
                SingleMenuItem = new List<HomePageMenuItem>() { MenuItems.Last() };

                // This makes MenuItems a deferred query over the earlier list that is re-run on
                // each enumeration; it yields the same instances, so IsAccessible values set later
                // persist. Contains compares by reference, so only the moved instance is excluded.
                MenuItems = MenuItems.Where(x => !SingleMenuItem.Contains(x));
            }

            // Runs after the split, so both lists get their initial state.
            UpdateMenuItemAccessState();
        }

        private DelegateCommand<HomePageMenuItem> _selectMenuItemCommand;
        private IEnumerable<HomePageMenuItem> _menuItems;
        private IEnumerable<HomePageMenuItem> _singleMenuItem;

        public DelegateCommand<HomePageMenuItem> SelectMenuItemCommand
        {
            get => _selectMenuItemCommand;
            protected set
            {
                if (Equals(_selectMenuItemCommand, value))
                    return;

                _selectMenuItemCommand = value;
                OnPropertyChanged();
            }
        }

        protected virtual void InitializeCommands()
        {
            SelectMenuItemCommand = this.CreateCommand<HomePageMenuItem>(ExecuteSelectMenuItemCommand);
        }

        protected virtual async Task ExecuteSelectMenuItemCommand(HomePageMenuItem value, CancellationToken cancellationToken)
        {
            // The rule is checked again at selection time rather than read from IsAccessible, so
            // the current IsConnected value decides.
            if (IsConnected || value.Item.IsAccessibleOffline)
            {
                await _urlInterceptorFactory.Create(value.Item.Url, "").Navigate(_navigationService, true);
            }
            else
            {
                await _dialogService.AlertAsync(Expressions.DialogGenericTitleWarning, Expressions.SystemNotAllowedOffline, Expressions.Ok);
            }
        }

        /// <summary>
        /// The null checks let this run before either list is assigned; SingleMenuItem stays null
        /// unless the count was odd.
        /// </summary>
        protected void UpdateMenuItemAccessState()
        {
            if (MenuItems != null)
            {
                foreach (var menuItem in MenuItems)
                {
                    menuItem.IsAccessible = IsConnected || menuItem.Item.IsAccessibleOffline;
                }
            }

            if (SingleMenuItem != null)
            {
                foreach (var menuItem in SingleMenuItem)
                {
                    menuItem.IsAccessible = IsConnected || menuItem.Item.IsAccessibleOffline;
                }
            }
        }
    }
}
