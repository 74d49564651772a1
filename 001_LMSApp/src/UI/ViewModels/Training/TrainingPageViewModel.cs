/*
 * A training list page with three tabs (online, in-class and trail) that shows paged training
 * lists fetched from a remote service. Each tab keeps its own filter, loaded items and server
 * total in dictionaries keyed by the tab's label text, and the bound properties read from
 * whichever tab is selected. Opening the page picks a tab from a navigation parameter or from a
 * remote tab-order setting, then selecting a tab loads its first page of results. Returning from
 * the filter page sends the chosen values back as navigation parameters, which are applied to the
 * selected tab's filter and trigger a reload. Commands run through wrappers that raise a waiting
 * flag while they execute.
 */
using LMS.App.Domain;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.Domain.Contracts.DistributedServices.Configuration;
using LMS.App.Domain.Contracts.DistributedServices.Training;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.UI;
using LMS.App.Domain.Entities.UI;
using LMS.App.Domain.Enum.Training;
using LMS.App.Domain.Identifiers.Configuration;
using LMS.App.DTO;
using LMS.App.DTO.Training;
using LMS.App.Infrastructure.MVVM;
using LMS.App.UI.Components;
using LMS.App.UI.I18N;
using LMS.App.UI.Models;
using LMS.App.UI.Models.Training;
using LMS.App.UI.ViewModels.Base;
using LMS.App.UI.Views.Training;
using LMS.App.UI.Views.Training.Course;
using LMS.App.UI.Views.Training.Trail;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using LMS.App.Domain.Enum;

namespace LMS.App.UI.ViewModels.Training
{
    /// <summary>
    /// View model for the training tabs; every per-tab property goes through the selected entry of
    /// MenuButtons, so the dictionaries and the button labels must stay in step.
    /// </summary>
    public class TrainingPageViewModel : BaseViewModel
    {
        #region [ Properties ]

        /// <summary>
        /// Platform alias compared against the current platform in several methods; on a match, two
        /// tab labels use fixed literals in place of the localized expressions.
        /// </summary>
        private const string MELBEREX = "treinamentolibbs";

        bool _initialized;
        /// <summary>
        /// Set to true only after a tab has been selected through TrySelectMenuButtonForType; it
        /// raises a change notification only when the value actually changes.
        /// </summary>
        public bool Initialized
        {
            get => _initialized;
            protected set
            {
                if (_initialized == value) return;
                _initialized = value;
                OnPropertyChanged(nameof(Initialized));
            }
        }

        /// <summary>
        /// Filter of the selected tab, looked up in _allFilters by the button's Text; null when no
        /// tab is selected, and the setter stores nothing in that case but still raises the
        /// notification.
        /// </summary>
        public TrainingFilter Filter
        {
            get
            {
                var menuButton = MenuButtons.Where(x => x.IsSelected).FirstOrDefault();
                if (menuButton == null) return null;
                return _allFilters[menuButton.Text];
            }
            protected set
            {
                if (Equals(Filter, value)) return;
                var menuButton = MenuButtons.Where(x => x.IsSelected).FirstOrDefault();
                if (menuButton != null) _allFilters[menuButton.Text] = value;
                OnPropertyChanged(nameof(Filter));
            }
        }
        IEnumerable<PageMenuItem> _menuButtons;
        /// <summary>
        /// Replacing the buttons changes which tab is selected, so every property derived from the
        /// selection is notified along with MenuButtons itself.
        /// </summary>
        public IEnumerable<PageMenuItem> MenuButtons
        {
            get => _menuButtons;
            set
            {
                if (Equals(_menuButtons, value)) return;
                _menuButtons = value;
                OnPropertyChanged(nameof(Filter));
                OnPropertyChanged(nameof(Items));
                OnPropertyChanged(nameof(IsRequestingMoreItems));
                OnPropertyChanged(nameof(HasGetMoreButton));
                OnPropertyChanged(nameof(HasMoreItems));
                OnPropertyChanged(nameof(HasNoItems));
                OnPropertyChanged(nameof(ItemsTotalCount));
                OnPropertyChanged(nameof(MenuButtons));
            }
        }
        Dictionary<string, ObservableCollection<TrainingDTO>> _allTrainings;
        /// <summary>
        /// Loaded trainings per tab label. A null entry means the tab has never loaded or its first
        /// page failed, which ExecuteMenuButtonCommand uses as the signal to fetch.
        /// </summary>
        public Dictionary<string, ObservableCollection<TrainingDTO>> AllTrainings
        {
            get => _allTrainings;
            set
            {
                if (Equals(_allTrainings, value)) return;
                _allTrainings = value;
                OnPropertyChanged(nameof(Items));
                OnPropertyChanged(nameof(IsRequestingMoreItems));
                OnPropertyChanged(nameof(HasGetMoreButton));
                OnPropertyChanged(nameof(HasMoreItems));
                OnPropertyChanged(nameof(HasNoItems));
                OnPropertyChanged(nameof(AllTrainings));
            }
        }
        Dictionary<string, int> _allTrainingsTotalCount;
        /// <summary>
        /// Server-side total per tab label, written when page 0 of that tab's request succeeds; it
        /// starts at 0 for each tab.
        /// </summary>
        public Dictionary<string, int> AllTrainingsTotalCount
        {
            get => _allTrainingsTotalCount;
            set
            {
                if (Equals(_allTrainingsTotalCount, value)) return;
                _allTrainingsTotalCount = value;
                OnPropertyChanged(nameof(ItemsTotalCount));
                OnPropertyChanged(nameof(HasMoreItems));
                OnPropertyChanged(nameof(HasGetMoreButton));
                OnPropertyChanged(nameof(HasNoItems));
                OnPropertyChanged(nameof(AllTrainingsTotalCount));
            }
        }
        /// <summary>
        /// Items of the selected tab; setting it replaces that tab's dictionary entry, and setting
        /// null marks the tab as unloaded.
        /// </summary>
        public ObservableCollection<TrainingDTO> Items
        {
            get
            {
                var menuButton = MenuButtons.Where(x => x.IsSelected).FirstOrDefault();
                if (menuButton == null) return null;
                return AllTrainings[menuButton.Text];
            }
            set
            {
                if (Equals(Items, value)) return;
                var menuButton = MenuButtons.Where(x => x.IsSelected).FirstOrDefault();
                if (menuButton != null) AllTrainings[menuButton.Text] = value;
                OnPropertyChanged(nameof(IsRequestingMoreItems));
                OnPropertyChanged(nameof(HasGetMoreButton));
                OnPropertyChanged(nameof(HasMoreItems));
                OnPropertyChanged(nameof(HasNoItems));
                OnPropertyChanged(nameof(Items));
            }
        }
        /// <summary>
        /// Total of the selected tab, or 0 with no selection; HasMoreItems compares the loaded
        /// count against this value.
        /// </summary>
        public int ItemsTotalCount
        {
            get
            {
                var menuButton = MenuButtons.Where(x => x.IsSelected).FirstOrDefault();
                if (menuButton == null) return 0;
                return AllTrainingsTotalCount[menuButton.Text];
            }
            set
            {
                if (ItemsTotalCount == value) return;
                var menuButton = MenuButtons.Where(x => x.IsSelected).FirstOrDefault();
                if (menuButton != null) AllTrainingsTotalCount[menuButton.Text] = value;
                OnPropertyChanged(nameof(HasMoreItems));
                OnPropertyChanged(nameof(HasGetMoreButton));
                OnPropertyChanged(nameof(HasNoItems));
                OnPropertyChanged(nameof(ItemsTotalCount));
            }
        }

        /// <summary>
        /// True only while a request runs for a tab that already shows items, so the indicator
        /// appears for follow-up pages and not for the first load.
        /// </summary>
        public bool IsRequestingMoreItems => Items != null && Items.Count() > 0 && _isRequestingMore;
        /// <summary>
        /// The manual button is hidden while a request runs or when the list scrolls, because
        /// scrolling triggers more loading through ScrollGetMoreCommand instead.
        /// </summary>
        public bool HasGetMoreButton => !_isRequestingMore && !_hasScrollOnPage && HasMoreItems;
        /// <summary>
        /// For example, 6 items loaded of a total of 20 gives true; with Items null it is false.
        /// </summary>
        public bool HasMoreItems => Items != null && Items.Count() < ItemsTotalCount;
        /// <summary>
        /// Checking IsViewWaiting stops the empty state from flashing while a command is still
        /// running.
        /// </summary>
        public bool HasNoItems => !IsViewWaiting && Items != null && ItemsTotalCount == 0;

        /// <summary>
        /// Filters per tab label, filled in BuildInitialData with one empty TrainingFilter per
        /// button.
        /// </summary>
        private Dictionary<string, TrainingFilter> _allFilters;
        /// <summary>
        /// Set by ExecuteScrollContentSizeChangedCommand from the scroll view's HasScroll value.
        /// </summary>
        protected bool _hasScrollOnPage;
        /// <summary>
        /// Guard that keeps GetItemsFromAPI from running two requests at once; it is also read by
        /// the indicator and button properties.
        /// </summary>
        protected bool _isRequestingMore;

        #endregion

        #region [ Services ]

        /// <summary>
        /// Remote services are wrapped in Lazy, so each one is resolved only when first used.
        /// </summary>
        protected readonly Lazy<IConfigurationRemoteService> _configurationRemoteService;
        protected readonly IMessageService _messageService;
        protected readonly Lazy<ITrainingCategoryRemoteService> _trainingCategoryRemoteService;
        protected readonly Lazy<ITrainingRemoteService> _trainingRemoteService;

        #endregion

        #region [ CTOR ]

        /// <summary>
        /// Commands must exist before BuildInitialData runs, and BuildInitialData fills the
        /// dictionaries that every per-tab property reads.
        /// </summary>
        public TrainingPageViewModel(Lazy<IConfigurationRemoteService> configurationRemoteService,
            Lazy<IConnectivityService> connectivityService,
            IDialogService dialogService,
            Lazy<IDownloadService> downloadService,
            IMessageService messageService,
            INavigationService navigationService,
            Lazy<INotificationSentService> notificationSentService,
            IPushNotificationService pushNotificationService,
            Lazy<ITrainingCategoryRemoteService> trainingCategoryRemoteService,
            Lazy<ITrainingRemoteService> trainingRemoteService,
            Lazy<IAppContext> appContext)
            : base(connectivityService, dialogService, downloadService, navigationService, notificationSentService, pushNotificationService, appContext)
        {
            _configurationRemoteService = configurationRemoteService;
            _messageService = messageService;
            _trainingCategoryRemoteService = trainingCategoryRemoteService;
            _trainingRemoteService = trainingRemoteService;

            InitializeCommands();
            BuildInitialData();
        }

        #endregion

        #region [ Listening Properties ]

        DelegateCommand _initializePageCommand;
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
        DelegateCommand _updateFiltersCommand;
        public DelegateCommand UpdateFiltersCommand
        {
            get => _updateFiltersCommand;
            protected set
            {
                if (Equals(_updateFiltersCommand, value)) return;
                _updateFiltersCommand = value;
                OnPropertyChanged(nameof(UpdateFiltersCommand));
            }
        }
        DelegateCommand<string> _clearFilterCommand;
        public DelegateCommand<string> ClearFilterCommand
        {
            get => _clearFilterCommand;
            protected set
            {
                if (Equals(_clearFilterCommand, value)) return;
                _clearFilterCommand = value;
                OnPropertyChanged(nameof(ClearFilterCommand));
            }
        }
        DelegateCommand _filterButtonCommand;
        public DelegateCommand FilterButtonCommand
        {
            get => _filterButtonCommand;
            protected set
            {
                if (Equals(_filterButtonCommand, value)) return;
                _filterButtonCommand = value;
                OnPropertyChanged(nameof(FilterButtonCommand));
            }
        }
        DelegateCommand<TrainingDTO> _openTrainingCommand;
        public DelegateCommand<TrainingDTO> OpenTrainingCommand
        {
            get => _openTrainingCommand;
            protected set
            {
                if (Equals(_openTrainingCommand, value)) return;
                _openTrainingCommand = value;
                OnPropertyChanged(nameof(OpenTrainingCommand));
            }
        }
        DelegateCommand _getMoreButtonCommand;
        public DelegateCommand GetMoreButtonCommand
        {
            get => _getMoreButtonCommand;
            protected set
            {
                if (Equals(_getMoreButtonCommand, value)) return;
                _getMoreButtonCommand = value;
                OnPropertyChanged(nameof(GetMoreButtonCommand));
            }
        }
        DelegateCommand<PageMenuItem> _menuButtonCommand;
        public DelegateCommand<PageMenuItem> MenuButtonCommand
        {
            get => _menuButtonCommand;
            protected set
            {
                if (Equals(_menuButtonCommand, value)) return;
                _menuButtonCommand = value;
                OnPropertyChanged(nameof(MenuButtonCommand));
            }
        }
        DelegateCommand<ContentSizeEventArgs> _scrollContentSizeChangedCommand;
		public DelegateCommand<ContentSizeEventArgs> ScrollContentSizeChangedCommand
        {
            get => _scrollContentSizeChangedCommand;
            set
            {
                if (Equals(_scrollContentSizeChangedCommand, value)) return;
                _scrollContentSizeChangedCommand = value;
                OnPropertyChanged(nameof(ScrollContentSizeChangedCommand));
            }
        }
        DelegateCommand _scrollGetMoreCommand;
        public DelegateCommand ScrollGetMoreCommand
        {
            get => _scrollGetMoreCommand;
            set
            {
                if (Equals(_scrollGetMoreCommand, value)) return;
                _scrollGetMoreCommand = value;
                OnPropertyChanged(nameof(ScrollGetMoreCommand));
            }
        }

        #endregion

        #region [ Command First Run ]
        /// <summary>
        /// Every command is built through CreateCommand, which is expected to wrap its execute
        /// method through the DelegateCommandExecuteMethod overrides near the end of this class.
        /// </summary>
        protected virtual void InitializeCommands()
        {
            InitializePageCommand = CreateCommand(ExecuteInitializePageCommand);
            UpdateFiltersCommand = CreateCommand(ExecuteUpdateFiltersCommandAsync);
            ClearFilterCommand = CreateCommand<string>(ExecuteClearFilterCommandAsync);
            FilterButtonCommand = CreateCommand(ExecuteFilterButtonCommand);
            OpenTrainingCommand = CreateCommand<TrainingDTO>(ExecuteOpenTrainingCommand);
            GetMoreButtonCommand = CreateCommand(ExecuteGetMoreButtonCommand);
            MenuButtonCommand = CreateCommand<PageMenuItem>(ExecuteMenuButtonCommand);
            ScrollContentSizeChangedCommand = CreateCommand<ContentSizeEventArgs>(ExecuteScrollContentSizeChangedCommand);
            ScrollGetMoreCommand = CreateCommand(ExecuteScrollGetMoreCommand);
        }
        #endregion

        #region [ Cycle ]
        /// <summary>
        /// Runs the initialize command on every navigation to the page, so both the first open and
        /// the return from the filter page go through ExecuteInitializePageCommand.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            InitializePageCommand.Execute();
        }
        #endregion

        #region [ Super Overrides ]

        /// <summary>
        /// Adds the filter button at index 0 of the toolbar, and only while connected, since
        /// filtering needs remote requests.
        /// </summary>
        protected override void TryRegisterToolbarItems()
        {
            base.TryRegisterToolbarItems();
            if (IsConnected)
            {
                ToolbarItems.Insert(0, new ToolbarMenuItem
                {
                    Icon = "icon_filter.svg",
                    Order = ToolbarItemOrder.Primary,
                    Command = FilterButtonCommand
                });
            }
        }

        #endregion

        #region [ Methods ]

        /// <summary>
        /// Builds the three tab buttons with none selected, then adds a dictionary entry per label:
        /// an empty filter, a null item list (not loaded) and a total of 0.
        /// </summary>
        protected virtual void BuildInitialData()
        {
            _allFilters = new Dictionary<string, TrainingFilter>();

            // The same alias check appears again in the label lookups of the other methods, so a
            // label change here must be repeated there.
            bool isMelberex = _appContext.Value.Platform.Alias.Equals(MELBEREX);

            MenuButtons = new List<PageMenuItem>
            {
                new PageMenuItem
                {
                    Icon = "fa-globe",
                    Text = isMelberex ? "E-learning" : Expressions.PageTrainingMenuOnline,
                    IsSelected = false
                },
                new PageMenuItem
                {
                    Icon = "fa-diamond",
                    Text = Expressions.PageTrainingMenuInClass,
                    IsSelected = false
                },
                new PageMenuItem
                {
                    Icon = "fa-map-signs",
                    Text = isMelberex ? "Treinamentos" : Expressions.PageTrainingMenuTrail,
                    IsSelected = false
                }
            };
            // Runs before the dictionaries are filled, because it only reads the button labels and
            // the connection state.
            UpdateMenuItemAccessState();

            AllTrainings = new Dictionary<string, ObservableCollection<TrainingDTO>>();
            AllTrainingsTotalCount = new Dictionary<string, int>();
            // Labels act as dictionary keys, so two buttons with the same Text would make Add
            // throw.
            foreach (var menu in MenuButtons)
            {
                _allFilters.Add(menu.Text, new TrainingFilter());
                AllTrainings.Add(menu.Text, null);
                AllTrainingsTotalCount.Add(menu.Text, 0);
            }
        }

        /// <summary>
        /// While offline, only the trail tab stays accessible; ExecuteMenuButtonCommand ignores
        /// taps on a button whose IsAccessible is false.
        /// </summary>
        protected void UpdateMenuItemAccessState()
        {
            bool isMelberex = _appContext.Value.Platform.Alias.Equals(MELBEREX);

            foreach (var button in MenuButtons)
                button.IsAccessible = IsConnected || button.Text == (isMelberex ? "Treinamentos" : Expressions.PageTrainingMenuTrail);
        }

        /// <summary>
        /// Chooses the first tab only when none is selected yet; on later visits it instead
        /// reapplies any values sent back from the filter page.
        /// </summary>
        protected async Task ExecuteInitializePageCommand(System.Threading.CancellationToken cancellationToken)
        {
            if (!MenuButtons.Where(x => x.IsSelected).Any())
            {
                // A TrainingType passed as "type" wins, and if it matches a button the remote tab
                // order is never requested.
                if (_navigationParameters["type"] != null)
                {
                    object type = _navigationParameters["type"];
                    if (type is TrainingType)
                    {
                        if(TrySelectMenuButtonForType((TrainingType)type)) return;
                    }
                }

                // The remote tab order is a comma-separated list of numbers per position (online,
                // in-class, trail), and the tab at the position holding the smallest positive
                // number is chosen.
                var identifier = ConfigurationLegacyIdentifier.TrainingTabOrder;
                var remote = await _configurationRemoteService.Value.GetLegacyAsync(new[] { identifier }, cancellationToken);

                if (remote.Status == OperationResultStatus.Success && remote.Data.Any())
                {
                    // For example "2,1,3" becomes [2, 1, 3].
                    var array = remote.Data[identifier].Split(',').Select(x => int.Parse(x)).ToList();
                    // Values of 0 or below are left out of the minimum; with [2, 1, 3] this gives
                    // 1.
                    int lowerOrder = array.Where(x => x > 0).Min();

                    // Online is the default; with [2, 1, 3] position 1 holds the minimum, so
                    // Presential is chosen, and with [0, 2, 1] Trail is chosen.
                    var bestType = TrainingType.Online;
                    if (array.Count >= 2 && array[1] == lowerOrder) bestType = TrainingType.Presential;
                    else if (array.Count >= 3 && array[2] == lowerOrder) bestType = TrainingType.Trail;

                    TrySelectMenuButtonForType(bestType);
                }
            }
            else
            {
                // A tab is already selected, so only the filter values from the navigation
                // parameters need applying; the command is posted to the main thread.
                Device.BeginInvokeOnMainThread(() => UpdateFiltersCommand.Execute());
            }
        }

        /// <summary>
        /// Copies the filter page's values from the navigation parameters into the selected tab's
        /// filter and reloads only when something actually changed.
        /// </summary>
        async Task ExecuteUpdateFiltersCommandAsync(System.Threading.CancellationToken cancellationToken)
        {
            // The "isFiltering" key marks a navigation that comes from the filter page; without it
            // the filter is left as it is.
            if (!_navigationParameters.ContainsKey("isFiltering")) return;
            if (Filter == null) return;

            // Snapshot taken before any field is overwritten, used for the no-change check further
            // down.
            var oldValues = new { Filter.IsFiltering, Filter.Text, Filter.Category, Filter.Status, Filter.ProgressStatus };

            Filter.Text = _navigationParameters["text"] != null ? _navigationParameters["text"].ToString() : null;

            Filter.Category = null;
            // An int categoryId is resolved into a full category by listing the categories for the
            // selected tab's type; if the list fails or has no match, the category stays null.
            if (_navigationParameters.ContainsKey("categoryId") && _navigationParameters["categoryId"] is int)
            {
                var categoryId = (int)_navigationParameters["categoryId"];
                var type = ParseTypeFromSelectedMenuItem();
                var categories = await _trainingCategoryRemoteService.Value.ListAsync(_appContext.Value.User.UserSystemLegacyId, type);

                if (categories.Status == OperationResultStatus.Success && categories.Data.Data.Any())
                    Filter.Category = categories.Data.Data.Where(x => x.Id == categoryId).FirstOrDefault();
            }
            else
            {
                // Without an id, a TrainingCategoryDTO passed directly is used as it is.
                var category = _navigationParameters["category"] as TrainingCategoryDTO;
                if (category != null) Filter.Category = category;
            }

            // A boxed TrainingStatus is cast back; any other value, or none, clears the status,
            // and the progress status on the next line works the same way.
            Filter.Status = _navigationParameters["status"] is TrainingStatus? (TrainingStatus)_navigationParameters["status"] : (TrainingStatus?)null;
            Filter.ProgressStatus = _navigationParameters["progressStatus"] is TrainingProgressStatus? (TrainingProgressStatus)_navigationParameters["progressStatus"] : (TrainingProgressStatus?)null;

            // When all five values match the snapshot, no notification or reload happens, which
            // avoids a refetch when the filter page is closed without changes.
            if (oldValues.IsFiltering == Filter.IsFiltering && oldValues.Text == Filter.Text && oldValues.Category == Filter.Category && oldValues.Status == Filter.Status && oldValues.ProgressStatus == Filter.ProgressStatus) return;

            RaisePropertyChanged(nameof(Filter));
            await ClearAndGetItemsFromAPI();
        }

        /// <summary>
        /// The argument names the one filter field to clear; an unknown name clears nothing but
        /// still reloads the list.
        /// </summary>
        async Task ExecuteClearFilterCommandAsync(string value, System.Threading.CancellationToken cancellationToken)
        {
            if (Filter != null)
            {
                if (value == "text") Filter.Text = null;
                else if (value == "category") Filter.Category = null;
                else if (value == "status") Filter.Status = null;
                else if (value == "progressStatus") Filter.ProgressStatus = null;

                RaisePropertyChanged(nameof(Filter));
                await ClearAndGetItemsFromAPI();
            }
        }

        /// <summary>
        /// Opens the filter page with the tab type and the current filter values, which come back
        /// later as the parameters read by ExecuteUpdateFiltersCommandAsync.
        /// </summary>
        protected async Task ExecuteFilterButtonCommand(System.Threading.CancellationToken cancellationToken)
        {
            var parameters = new NavigationParameters();
            parameters.Add("type", ParseTypeFromSelectedMenuItem());
            parameters.Add("text", Filter.Text);
            parameters.Add("category", Filter.Category);
            parameters.Add("status", Filter.Status);
            parameters.Add("progressStatus", Filter.ProgressStatus);
            await _navigationService.NavigateAsync<TrainingFilterPage>(parameters);
        }

        protected async Task ExecuteGetMoreButtonCommand(System.Threading.CancellationToken cancellationToken)
        {
            await GetItemsFromAPI(cancellationToken);
        }

        /// <summary>
        /// Presential and online trainings share the course detail page, while trails open their
        /// own page; any other type navigates nowhere.
        /// </summary>
        protected async Task ExecuteOpenTrainingCommand(TrainingDTO value, System.Threading.CancellationToken cancellationToken)
        {
            var parameters = new NavigationParameters();
            parameters.Add("training", value);
            switch (value.Type)
            {
                case TrainingType.Presential:
                case TrainingType.Online:
                    await _navigationService.NavigateAsync<CourseDetailPage>(parameters);
                    break;
                case TrainingType.Trail:
                    await _navigationService.NavigateAsync<TrailDetailPage>(parameters);
                    break;
            }
        }

        /// <summary>
        /// Selects the tapped tab and loads it if it has never loaded, or hands off to the filter
        /// update on the first selection after returning from the filter page.
        /// </summary>
        protected async Task ExecuteMenuButtonCommand(PageMenuItem value, System.Threading.CancellationToken cancellationToken)
        {
            // Captured before the selection changes, so it tells whether this is the very first
            // tab selection on the page.
            var hasSelectedMenu = MenuButtons.Where(x => x.IsSelected).Any();
            if (!value.IsAccessible) return;
            // Exactly one button ends up selected: the one passed in.
            foreach (var item in MenuButtons) item.IsSelected = item == value;
            RaisePropertyChangedForItems();
            // On the first selection with filter values pending, the filter update owns the
            // loading, so no fetch happens here.
            if (!hasSelectedMenu && _navigationParameters.ContainsKey("isFiltering"))
            {
                Device.BeginInvokeOnMainThread(() => UpdateFiltersCommand.Execute());
                return;
            }

            // A tab that already loaded keeps its items and scroll content, and switching back to
            // it does not refetch.
            if (AllTrainings[value.Text] == null)
            {
                await GetItemsFromAPI(cancellationToken);
                RaisePropertyChangedForItems();
            }
        }

        /// <summary>
        /// Records whether the list has overflowed its scroll view, which switches between the
        /// manual button and scroll-triggered loading.
        /// </summary>
        protected void ExecuteScrollContentSizeChangedCommand(ContentSizeEventArgs value)
        {
            _hasScrollOnPage = value.HasScroll;
            RaisePropertyChangedForListComponents();
        }
        /// <summary>
        /// Starts the next page without awaiting it; the _isRequestingMore guard in GetItemsFromAPI
        /// blocks overlapping requests.
        /// </summary>
        protected void ExecuteScrollGetMoreCommand()
        {
            GetItemsFromAPI();
        }

        /// <summary>
        /// Maps a training type to its tab button by label and selects it on the main thread; it
        /// returns true as soon as a match is found, before the selection actually runs.
        /// </summary>
        protected virtual bool TrySelectMenuButtonForType(TrainingType type)
        {
            PageMenuItem selected = null;
            bool isMelberex = _appContext.Value.Platform.Alias.Equals(MELBEREX);

            switch (type)
            {
                case TrainingType.Presential:
                    selected = MenuButtons.Where(x => x.Text == Expressions.PageTrainingMenuInClass).FirstOrDefault();
                    break;
                case TrainingType.Online:
                    selected = MenuButtons.Where(x => x.Text == (isMelberex ? "E-learning" : Expressions.PageTrainingMenuOnline)).FirstOrDefault();
                    break;
                case TrainingType.Trail:
                    selected = MenuButtons.Where(x => x.Text == (isMelberex ? "Treinamentos" : Expressions.PageTrainingMenuTrail)).FirstOrDefault();
                    break;
                default:
                    break;
            }

            // Initialized becomes true only after the posted selection has executed.
            if (selected != null)
                Device.BeginInvokeOnMainThread(() =>
                {
                    MenuButtonCommand.Execute(selected);
                    Initialized = true;
                });

            return selected != null;
        }

        /// <summary>
        /// Resets the selected tab to unloaded with a total of 0, so the fetch below requests page
        /// 0 and takes its total from the response.
        /// </summary>
        async Task ClearAndGetItemsFromAPI(System.Threading.CancellationToken cancellationToken = default)
        {
            Items = null;
            ItemsTotalCount = 0;
            await GetItemsFromAPI(cancellationToken);
        }
        /// <summary>
        /// Fetches the next page for the selected tab and appends it to that tab's collection; page
        /// 0 also stores the server total.
        /// </summary>
        protected async Task GetItemsFromAPI(System.Threading.CancellationToken cancellationToken = default)
        {
            // Returns at once while another request is still running.
            if (_isRequestingMore) return;
            // Stops once every item is loaded; with Items null the comparison is false, so an
            // unloaded tab always fetches, while a loaded tab with 0 of 0 items does not.
            if (Items?.Count() == ItemsTotalCount) return;

            _isRequestingMore = true;
            RaisePropertyChangedForListComponents();

            try
            {
                if (Items == null) Items = new ObservableCollection<TrainingDTO>();

                // Page size of 6 items per request.
                int size = 6;
                // The page index is the loaded count divided by 6, rounded up, e.g. 12 loaded
                // gives page 2; while the total is still 0 the first page, 0, is requested.
                int page = ItemsTotalCount > 0 ? Convert.ToInt32(Math.Ceiling((double)Items.Count() / (double)size)) : 0;
                var type = ParseTypeFromSelectedMenuItem();

                // The collection and its tab are captured before the await so that results land in
                // the collection that was asked for, even if the user switches tabs while the request runs.
                var localItems = Items;
                var menuKey = MenuButtons.Where(x => x.IsSelected).FirstOrDefault()?.Text;
                var response = await _trainingRemoteService.Value.ListAsync(_appContext.Value.User.UserSystemLegacyId, type,
                    Filter.Text, Filter.Category?.Id, Filter.Status, Filter.ProgressStatus, page, size, cancellationToken);

                if (response.Status == OperationResultStatus.Success)
                {
                    foreach (var item in response.Data.Data) localItems.Add(item);
                    // Only page 0 stores the total, so follow-up pages rely on the count from the
                    // first response.
                    if (page == 0) AllTrainingsTotalCount[menuKey] = response.Data.Count;
                }
                else
                {
                    // A failed first page leaves the tab unloaded so that it can be requested again.
                    if (page == 0)
                    {
                        AllTrainings[menuKey] = null;
                        RaisePropertyChanged(nameof(Items));
                    }
                    await _messageService.ValidateOperationStatusAndShowMessage(response.Status);
                }
            }
            finally
            {
                // The flag is cleared on success, error and exception paths.
                _isRequestingMore = false;
                RaisePropertyChangedForListComponents();
            }
        }

        /// <summary>
        /// Notifies every property that depends on the loading flag, the scroll state or the
        /// counts.
        /// </summary>
        protected void RaisePropertyChangedForListComponents()
        {
            RaisePropertyChanged(nameof(IsRequestingMoreItems));
            RaisePropertyChanged(nameof(HasGetMoreButton));
            RaisePropertyChanged(nameof(ItemsTotalCount));
            RaisePropertyChanged(nameof(HasMoreItems));
            RaisePropertyChanged(nameof(HasNoItems));
        }
        /// <summary>
        /// Used after a tab change, since the filter and items both switch to the newly selected
        /// tab.
        /// </summary>
        protected void RaisePropertyChangedForItems()
        {
            RaisePropertyChanged(nameof(Filter));
            RaisePropertyChanged(nameof(Items));
            RaisePropertyChangedForListComponents();
        }

        /// <summary>
        /// Maps the selected tab's label back to a type by the same labels used in
        /// BuildInitialData.
        /// </summary>
        protected TrainingType ParseTypeFromSelectedMenuItem()
        {
            bool isMelberex = _appContext.Value.Platform.Alias.Equals(MELBEREX);
            var selected = MenuButtons.Where(x => x.IsSelected).FirstOrDefault();
            if (selected?.Text == (isMelberex ? "E-learning" : Expressions.PageTrainingMenuOnline)) return TrainingType.Online;
            if (selected?.Text == Expressions.PageTrainingMenuInClass) return TrainingType.Presential;
            // Any label other than online or in-class, including no selection at all, maps to
            // Trail.
            return TrainingType.Trail;
        }

        #region Loading
        /// <summary>
        /// Starts as true so the empty state stays hidden until the first command finishes.
        /// </summary>
        bool _IsWaiting = true;
        public bool IsViewWaiting
        {
            get => _IsWaiting;
            set
            {
                if (_IsWaiting == value)
                    return;

                SetProperty(ref _IsWaiting, value, nameof(IsViewWaiting));
                OnPropertyChanged(nameof(HasNoItems));
            }

        }

        /// <summary>
        /// Wraps each parameterless command so that IsViewWaiting is true while it runs and false
        /// when it finishes or is cancelled.
        /// </summary>
        protected override Action DelegateCommandExecuteMethod(Func<System.Threading.CancellationToken, Task> executeMethod)
        {
            return new Action(async () =>
            {
                IsViewWaiting = true;
                // A cancellation is swallowed so that the waiting flag is still reset afterwards.
                try
                {
                    await executeMethod?.Invoke(CancellationToken);
                }
                catch (OperationCanceledException)
                {
                    // Expected
                }
                IsViewWaiting = false;
            });
        }

        /// <summary>
        /// Same waiting-flag wrapper for commands that take a parameter, which is passed through
        /// along with the cancellation token.
        /// </summary>
        protected override Action<T> DelegateCommandExecuteMethod<T>(Func<T, System.Threading.CancellationToken, Task> executeMethod)
        {
            return new Action<T>(async (o) =>
            {
                IsViewWaiting = true;
                try
                {
                    await executeMethod?.Invoke(o, CancellationToken);
                }
                catch (OperationCanceledException)
                {
                    // Expected
                }
                IsViewWaiting = false;
            });
        }
        #endregion
        #endregion
    }
}
