/*
 * Drives a media page with three menu tabs (categories, highlighted medias and all medias) and
 * lets the user start creating a new media from the gallery or the camera. The constructor creates
 * the commands, the menu and the add-media buttons. Each navigation to the page runs
 * InitializePageCommand: the first run may load a class context, selects the All Medias tab, reads
 * permissions and rebuilds the buttons, and every run applies filter parameters and refreshes
 * download flags. Selecting a tab loads its data only when that tab's list is empty, and media
 * lists grow ten items at a time, with the next page number derived from how many items are
 * already held. Async commands toggle IsViewWaiting around their work.
 */
namespace LMS.App.UI.ViewModels.Media
{
    using LMS.App.UI.ViewModels.Base;
    using LMS.App.UI.ViewModels.Enums;
    using LMS.App.UI.Components;
    using LMS.App.UI.Helpers;
    using LMS.App.Domain;
    using LMS.App.Domain.Contracts.Application.Core;
    using LMS.App.Domain.Contracts.Application.Media;
    using LMS.App.Domain.Contracts.Application.Notification;
    using LMS.App.Domain.Contracts.DistributedServices.Core;
    using LMS.App.Domain.Contracts.DistributedServices.Security;
    using LMS.App.Domain.Contracts.DistributedServices.Training;
    using LMS.App.Domain.Contracts.Infrastructure.Context;
    using LMS.App.Domain.Contracts.UI;
    using LMS.App.Domain.Entities.Media;
    using LMS.App.Domain.Events;
    using LMS.App.DTO.Core;
    using LMS.App.DTO.Media;
    using LMS.App.UI.I18N;
    using LMS.App.UI.Models;
    using LMS.App.UI.Views.Media;
    using Plugin.Media;
    using Plugin.Media.Abstractions;
    using Plugin.Permissions.Abstractions;
    using Prism.Commands;
    using Prism.Navigation;
    using Prism.Services;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using LMS.App.Infrastructure.MVVM;
    using LMS.App.DTO.Training;
    using System.Collections.ObjectModel;
    using LMS.App.Domain.Enum;

    /// <summary>
    /// View model behind the media page; the menu items in MenuButtons hold each tab's selection
    /// and filter state, and the list, total and flag properties below are what the page binds to.
    /// </summary>
    public class MediaPageViewModel : BaseViewModel
    {
        #region Protected Properties

        /// <summary>
        /// Used only by GetCategoriesFromAPI.
        /// </summary>
        protected readonly ICategoryRemoteService _categoryRemoteService;
        /// <summary>
        /// Used by ParseClassInfoAsync to load the class named by the "legacyClassId" navigation
        /// parameter.
        /// </summary>
        protected readonly IClassRemoteService _classRemoteService;
        /// <summary>
        /// Lazy, so the permission service is first resolved when ExecuteInitializePageCommand
        /// reads .Value on the first navigation.
        /// </summary>
        protected readonly Lazy<IPermissionRemoteService> _permissionRemoteService;
        /// <summary>
        /// Lists medias page by page and reports each media's local thumbnail and download state.
        /// </summary>
        protected readonly IMediaService _mediaService;
        /// <summary>
        /// Shows the message for a failed remote call; every failure branch in this class passes it
        /// the status and two empty strings.
        /// </summary>
        protected readonly IMessageService _messageService;
        /// <summary>
        /// Used only for the image-or-video action sheet in AddMediaPickFileFromGallery.
        /// </summary>
        protected readonly IPageDialogService _pageDialogService;

        #endregion

        #region Public Properties

        /// <summary>
        /// Page title. It follows the selected tab's text unless a class context was loaded, in
        /// which case ParseClassInfoAsync sets the class title and tab selection leaves it
        /// unchanged.
        /// </summary>
        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                if (string.Equals(_Title, value, StringComparison.Ordinal))
                    return;

                _Title = value;
                OnPropertyChanged(nameof(Title));
            }
        }
        private string _Title;

        /// <summary>
        /// Set by ParseClassInfoAsync when the page was opened for a class; while it is non-null,
        /// media creation stays off and the title stays fixed.
        /// </summary>
        public TrainingClassDTO ContextClass
        {
            get
            {
                return _ContextClass;
            }
            set
            {
                if (object.Equals(_ContextClass, value))
                    return;

                _ContextClass = value;
                OnPropertyChanged(nameof(ContextClass));
            }
        }
        private TrainingClassDTO _ContextClass;

        /// <summary>
        /// False until the first ExecuteInitializePageCommand finishes; it separates the one-time
        /// setup from the work done on every later return to the page.
        /// </summary>
        public bool Initialized
        {
            get
            {
                return _Initialized;
            }
            set
            {
                if (_Initialized == value)
                    return;
                _Initialized = value;
                OnPropertyChanged(nameof(Initialized));
            }
        }
        private bool _Initialized;

        /// <summary>
        /// Reads the selection flag of the Categories menu item. First() needs MenuButtons to hold
        /// an item with that exact text, which BuildMenuButtons guarantees from the constructor
        /// onward.
        /// </summary>
        public bool IsViewingCategories
        {
            // Item IsSelected changes do not raise this property, so ExecuteSelectMenuItemCommand
            // raises it by hand after changing the selection.
            get => MenuButtons.Where(x => x.Text == Expressions.PageMediaMenuCategories).Select(x => x.IsSelected).First();
        }

        /// <summary>
        /// Same lookup as IsViewingCategories for the Highlighted Medias item;
        /// TryRegisterFilterToolbarItem uses it to decide whether the filter button is shown.
        /// </summary>
        public bool IsViewingHighlightedMedias
        {
            get => MenuButtons.Where(x => x.Text == Expressions.PageMediaMenuHighlightedMedias).Select(x => x.IsSelected).First();
        }

        /// <summary>
        /// Same lookup for the All Medias item, the only tab reachable while offline.
        /// </summary>
        public bool IsViewingAllMedias
        {
            get => MenuButtons.Where(x => x.Text == Expressions.PageMediaMenuAllMedias).Select(x => x.IsSelected).First();
        }

        /// <summary>
        /// Set from the "UploadVideosPermitido" permission during the first initialization. It
        /// decides whether the record-video button exists and whether the gallery asks for image or
        /// video.
        /// </summary>
        public bool VideoUploadAllowed
        {
            get
            {
                return _VideoUploadAllowed;
            }
            set
            {
                if (_VideoUploadAllowed == value)
                    return;
                _VideoUploadAllowed = value;
                OnPropertyChanged(nameof(VideoUploadAllowed));
            }
        }
        private bool _VideoUploadAllowed;

        /// <summary>
        /// Search text for the categories tab; each real change re-filters the categories at once.
        /// </summary>
        public string CategoriesFilter
        {
            get
            {
                return _categoriesFilter;
            }
            set
            {
                if (string.Equals(_categoriesFilter, value, StringComparison.Ordinal))
                    return;

                // SetProperty stores the value and notifies; the ordinal check above means
                // re-entering the same text does not re-filter.
                SetProperty(ref _categoriesFilter, value);
                // Runs after the store so UpdateFilteredCategories reads the new text. It reads
                // Categories, which GetCategoriesFromAPI fills.
                UpdateFilteredCategories();
            }
        }
        private string _categoriesFilter;

        /// <summary>
        /// True when CategoriesFilter holds non-whitespace text; set only by
        /// UpdateFilteredCategories.
        /// </summary>
        public bool IsFilteringCategories
        {
            get
            {
                return _IsFilteringCategories;
            }
            set
            {
                if (_IsFilteringCategories == value)
                    return;
                _IsFilteringCategories = value;
                OnPropertyChanged(nameof(IsFilteringCategories));
            }
        }
        private bool _IsFilteringCategories;

        /// <summary>
        /// Every category returned by the service, child categories included;
        /// ExecuteSelectCategoryCommand hands this full list to the category page.
        /// </summary>
        public IEnumerable<CategoryDTO> AllCategories
        {
            get
            {
                return _AllCategories;
            }
            set
            {
                if (object.Equals(_AllCategories, value))
                    return;

                _AllCategories = value;
                OnPropertyChanged(nameof(AllCategories));
            }
        }
        private IEnumerable<CategoryDTO> _AllCategories;

        /// <summary>
        /// Only the root categories (no ParentId), sorted by name; the base for FilteredCategories.
        /// </summary>
        public IEnumerable<CategoryDTO> Categories
        {
            get
            {
                return _Categories;
            }
            set
            {
                if (object.Equals(_Categories, value))
                    return;

                _Categories = value;
                OnPropertyChanged(nameof(Categories));
            }
        }
        private IEnumerable<CategoryDTO> _Categories;

        /// <summary>
        /// What the categories tab shows: either Categories itself or a deferred query over it that
        /// matches CategoriesFilter.
        /// </summary>
        public IEnumerable<CategoryDTO> FilteredCategories
        {
            get
            {
                return _FilteredCategories;
            }
            set
            {
                if (object.Equals(_FilteredCategories, value))
                    return;

                _FilteredCategories = value;
                OnPropertyChanged(nameof(FilteredCategories));
            }
        }
        private IEnumerable<CategoryDTO> _FilteredCategories;

        /// <summary>
        /// Highlighted medias loaded so far. Null means nothing is loaded, and
        /// ClearAndGetMediasForMenuItem sets it back to null to restart paging from page 0.
        /// </summary>
        public IEnumerable<MediaListItem> HighlightedMedias
        {
            get
            {
                return _HighlightedMedias;
            }
            set
            {
                if (object.Equals(_HighlightedMedias, value))
                    return;

                _HighlightedMedias = value;
                OnPropertyChanged(nameof(HighlightedMedias));
            }
        }
        private IEnumerable<MediaListItem> _HighlightedMedias;

        /// <summary>
        /// Total count reported by the server for the highlighted list; null until the first
        /// successful page. Paging stops once HighlightedMedias.Count() equals it.
        /// </summary>
        public int? TotalHighlightedMedias
        {
            get
            {
                return _TotalHighlightedMedias;
            }
            set
            {
                if (object.Equals(_TotalHighlightedMedias, value))
                    return;

                _TotalHighlightedMedias = value;
                OnPropertyChanged(nameof(TotalHighlightedMedias));
            }
        }
        private int? _TotalHighlightedMedias;

        /// <summary>
        /// All medias loaded so far; paged and reset the same way as HighlightedMedias.
        /// </summary>
        public IEnumerable<MediaListItem> AllMedias
        {
            get
            {
                return _AllMedias;
            }
            set
            {
                if (object.Equals(_AllMedias, value))
                    return;

                _AllMedias = value;
                OnPropertyChanged(nameof(AllMedias));
            }
        }
        private IEnumerable<MediaListItem> _AllMedias;

        /// <summary>
        /// Server total for the all-medias list; null until the first successful page.
        /// </summary>
        public int? TotalAllMedias
        {
            get
            {
                return _TotalAllMedias;
            }
            set
            {
                if (object.Equals(_TotalAllMedias, value))
                    return;

                _TotalAllMedias = value;
                OnPropertyChanged(nameof(TotalAllMedias));
            }
        }
        private int? _TotalAllMedias;

        /// <summary>
        /// The three tab items. Each item also keeps its own FilterText, FilterType and
        /// IsFiltering, so filters are kept per tab.
        /// </summary>
        public IEnumerable<MediaMenuItem> MenuButtons
        {
            get
            {
                return _MenuButtons;
            }
            set
            {
                if (object.Equals(_MenuButtons, value))
                    return;

                // The field is assigned before the notifications so bindings that re-read the
                // IsViewing properties see the new list.
                _MenuButtons = value;
                OnPropertyChanged(nameof(IsViewingCategories));
                OnPropertyChanged(nameof(IsViewingHighlightedMedias));
                OnPropertyChanged(nameof(IsViewingAllMedias));
                OnPropertyChanged(nameof(MenuButtons));
            }
        }
        private IEnumerable<MediaMenuItem> _MenuButtons;
        /// <summary>
        /// Created once by TryRegisterFilterToolbarItem and reused, so Contains and Remove on
        /// ToolbarItems can find the same instance on later calls.
        /// </summary>
        private ToolbarMenuItem _filterButtonItem;

        /// <summary>
        /// True while the selected media tab has fewer items loaded than the server total; for
        /// example 20 loaded of 25 gives true.
        /// </summary>
        public bool HasMoreItems
        {
            get
            {
                return _HasMoreItems;
            }
            set
            {
                if (_HasMoreItems == value)
                    return;
                _HasMoreItems = value;
                OnPropertyChanged(nameof(HasMoreItems));
            }
        }
        private bool _HasMoreItems;

        /// <summary>
        /// Shared by the category and media tabs: UpdateFilteredCategories sets it when the
        /// filtered categories are empty, and UpdateItemsProperties when a media total is 0.
        /// </summary>
        public bool HasNoItems
        {
            get
            {
                return _HasNoItems;
            }
            set
            {
                if (_HasNoItems == value)
                    return;
                _HasNoItems = value;
                OnPropertyChanged(nameof(HasNoItems));
            }
        }
        private bool _HasNoItems;

        /// <summary>
        /// Whether the add-media buttons are offered; false with a class context, offline, or
        /// without the creation permission.
        /// </summary>
        public bool IsMediaCreationActive
        {
            get
            {
                return _IsMediaCreationActive;
            }
            set
            {
                if (_IsMediaCreationActive == value)
                    return;
                _IsMediaCreationActive = value;
                OnPropertyChanged(nameof(IsMediaCreationActive));
            }
        }
        private bool _IsMediaCreationActive;

        /// <summary>
        /// The add-media buttons. BuildAddMediaFloatingActionButtons replaces the whole collection
        /// rather than editing it, and this setter notifies about the new instance.
        /// </summary>
        public ObservableCollection<FloatingActionButton> FloatingActionButtons
        {
            get
            {
                return _FloatingActionButtons;
            }
            set
            {
                if (object.Equals(_FloatingActionButtons, value))
                    return;

                _FloatingActionButtons = value;
                OnPropertyChanged(nameof(FloatingActionButtons));
            }
        }
        private ObservableCollection<FloatingActionButton> _FloatingActionButtons;

        #endregion

        #region Commands

        public DelegateCommand InitializePageCommand
        {
            get
            {
                return _InitializePageCommand;
            }
            protected set
            {
                if (object.Equals(_InitializePageCommand, value))
                    return;

                _InitializePageCommand = value;
                OnPropertyChanged(nameof(InitializePageCommand));
            }
        }
        private DelegateCommand _InitializePageCommand;

        public DelegateCommand FilterButtonCommand
        {
            get
            {
                return _FilterButtonCommand;
            }
            protected set
            {
                if (object.Equals(_FilterButtonCommand, value))
                    return;

                _FilterButtonCommand = value;
                OnPropertyChanged(nameof(FilterButtonCommand));
            }
        }
        private DelegateCommand _FilterButtonCommand;

        public DelegateCommand ClearCategoriesFilterCommand
        {
            get
            {
                return _ClearCategoriesFilterCommand;
            }
            protected set
            {
                if (object.Equals(_ClearCategoriesFilterCommand, value))
                    return;

                _ClearCategoriesFilterCommand = value;
                OnPropertyChanged(nameof(ClearCategoriesFilterCommand));
            }
        }
        private DelegateCommand _ClearCategoriesFilterCommand;

        public DelegateCommand<CategoryDTO> SelectCategoryCommand
        {
            get
            {
                return _SelectCategoryCommand;
            }
            protected set
            {
                if (object.Equals(_SelectCategoryCommand, value))
                    return;

                _SelectCategoryCommand = value;
                OnPropertyChanged(nameof(SelectCategoryCommand));
            }
        }
        private DelegateCommand<CategoryDTO> _SelectCategoryCommand;

        public DelegateCommand<MediaListItem> SelectMediaCommand
        {
            get
            {
                return _SelectMediaCommand;
            }
            protected set
            {
                if (object.Equals(_SelectMediaCommand, value))
                    return;

                _SelectMediaCommand = value;
                OnPropertyChanged(nameof(SelectMediaCommand));
            }
        }
        private DelegateCommand<MediaListItem> _SelectMediaCommand;

        public DelegateCommand GetMoreContentCommand
        {
            get
            {
                return _GetMoreContentCommand;
            }
            protected set
            {
                if (object.Equals(_GetMoreContentCommand, value))
                    return;

                _GetMoreContentCommand = value;
                OnPropertyChanged(nameof(GetMoreContentCommand));
            }
        }
        private DelegateCommand _GetMoreContentCommand;

        public DelegateCommand<MediaMenuItem> SelectMenuItemCommand
        {
            get
            {
                return _SelectMenuItemCommand;
            }
            protected set
            {
                if (object.Equals(_SelectMenuItemCommand, value))
                    return;

                _SelectMenuItemCommand = value;
                OnPropertyChanged(nameof(SelectMenuItemCommand));
            }
        }
        private DelegateCommand<MediaMenuItem> _SelectMenuItemCommand;

        public DelegateCommand ClearFilterTextCommand
        {
            get
            {
                return _ClearFilterTextCommand;
            }
            protected set
            {
                if (object.Equals(_ClearFilterTextCommand, value))
                    return;

                _ClearFilterTextCommand = value;
                OnPropertyChanged(nameof(ClearFilterTextCommand));
            }
        }
        private DelegateCommand _ClearFilterTextCommand;

        public DelegateCommand ClearFilterTypeCommand
        {
            get
            {
                return _ClearFilterTypeCommand;
            }
            protected set
            {
                if (object.Equals(_ClearFilterTypeCommand, value))
                    return;

                _ClearFilterTypeCommand = value;
                OnPropertyChanged(nameof(ClearFilterTypeCommand));
            }
        }
        private DelegateCommand _ClearFilterTypeCommand;

        public DelegateCommand PickFileFromGalleryCommand
        {
            get
            {
                return _PickFileFromGalleryCommand;
            }
            protected set
            {
                if (object.Equals(_PickFileFromGalleryCommand, value))
                    return;

                _PickFileFromGalleryCommand = value;
                OnPropertyChanged(nameof(PickFileFromGalleryCommand));
            }
        }
        private DelegateCommand _PickFileFromGalleryCommand;

        public DelegateCommand TakePhotoCommand
        {
            get
            {
                return _TakePhotoCommand;
            }
            protected set
            {
                if (object.Equals(_TakePhotoCommand, value))
                    return;

                _TakePhotoCommand = value;
                OnPropertyChanged(nameof(TakePhotoCommand));
            }
        }
        private DelegateCommand _TakePhotoCommand;

        public DelegateCommand RecordVideoCommand
        {
            get
            {
                return _RecordVideoCommand;
            }
            protected set
            {
                if (object.Equals(_RecordVideoCommand, value))
                    return;

                _RecordVideoCommand = value;
                OnPropertyChanged(nameof(RecordVideoCommand));
            }
        }
        private DelegateCommand _RecordVideoCommand;

        #endregion

        #region Constructors

        /// <summary>
        /// Services the base class needs are forwarded to it, several as Lazy; this class keeps
        /// only the six it uses itself.
        /// </summary>
        public MediaPageViewModel(
            ICategoryRemoteService categoryRemoteService,
            IClassRemoteService classRemoteService,
            Lazy<IPermissionRemoteService> permissionRemoteService,
            Lazy<IConnectivityService> connectivityService,
            IDialogService dialogService,
            Lazy<IDownloadService> downloadService,
            IMediaService mediaService,
            IMessageService messageService,
            INavigationService navigationService,
            Lazy<INotificationSentService> notificationSentService,
            IPageDialogService pageDialogService,
            IPushNotificationService pushNotificationService,
            Lazy<IAppContext> appContext) :
            base(
                connectivityService,
                dialogService,
                downloadService,
                navigationService,
                notificationSentService,
                pushNotificationService,
                appContext)
        {
            _categoryRemoteService = categoryRemoteService;
            _classRemoteService = classRemoteService;
            _permissionRemoteService = permissionRemoteService;
            _mediaService = mediaService;
            _messageService = messageService;
            _pageDialogService = pageDialogService;

            // Commands are created before the floating buttons are built, so the buttons' bindings
            // to the command properties find a command at once.
            InitializeCommands();

            // Builds the tabs with none selected; the first initialization then picks All Medias.
            BuildMenuButtons();
            // Built while VideoUploadAllowed is still false, so only the gallery and photo buttons
            // exist until permissions are read.
            BuildAddMediaFloatingActionButtons();
        }

        #endregion

        #region Inheritance Methods

        /// <summary>
        /// Initializes abstraction layer commands
        /// </summary>
        protected virtual void InitializeCommands()
        {
            // Virtual and called from the constructor, so an override runs before any derived
            // constructor body. Commands with a CancellationToken run async work; the others wrap
            // plain methods.
            InitializePageCommand = CreateCommand(ExecuteInitializePageCommand);
            FilterButtonCommand = CreateCommand(ExecuteFilterButtonCommand);
            ClearCategoriesFilterCommand = CreateCommand(ExecuteClearCategoriesFilterCommand);
            SelectCategoryCommand = CreateCommand<CategoryDTO>(ExecuteSelectCategoryCommand);
            SelectMediaCommand = CreateCommand<MediaListItem>(ExecuteSelectMediaCommand);
            GetMoreContentCommand = CreateCommand(ExecuteGetMoreContentCommand);
            SelectMenuItemCommand = CreateCommand<MediaMenuItem>(ExecuteSelectMenuItemCommand);
            ClearFilterTextCommand = CreateCommand(ExecuteClearFilterTextCommand);
            ClearFilterTypeCommand = CreateCommand(ExecuteClearFilterTypeCommand);
            PickFileFromGalleryCommand = CreateCommand(ExecutePickFileFromGalleryCommand);
            TakePhotoCommand = CreateCommand(ExecuteTakePhotoCommand);
            RecordVideoCommand = CreateCommand(ExecuteRecordVideoCommand);
        }

        /// <summary>
        /// Runs on every navigation to this page, including returns from the filter, category,
        /// media and create pages.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // The base call comes first; ExecuteInitializePageCommand reads the base field
            // _navigationParameters rather than the parameters argument.
            base.OnNavigatedTo(parameters);

            InitializePageCommand.Execute();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Every download progress event re-reads the download state of all loaded items in both
        /// media lists.
        /// </summary>
        protected override void OnDownloadProgressChanged(object sender, DownloadServiceProgressChangedEventArgs e)
        {
            base.OnDownloadProgressChanged(sender, e);

            UpdateMediaListItems();
        }

        #endregion

        #region Command Methods

        /// <summary>
        /// First run: optional class context, default tab, permissions and buttons. Later runs only
        /// re-register the filter button. Every run then applies filters passed back through
        /// navigation and refreshes download flags.
        /// </summary>
        protected async Task ExecuteInitializePageCommand(CancellationToken cancellationToken)
        {
            if (!Initialized)
            {
                // Prism's parameter indexer yields null for a missing key, so this is false when
                // no class was passed.
                var hasLegacyClassIdParameter = _navigationParameters["legacyClassId"] != null;
                if (hasLegacyClassIdParameter)
                {
                    var rawLegacyClassId = _navigationParameters["legacyClassId"];
                    // Only a boxed int is accepted; any other type of value is ignored and the
                    // page opens without a class context.
                    if (rawLegacyClassId is int)
                    {
                        var legacyClassId = (int)rawLegacyClassId;
                        await ParseClassInfoAsync(legacyClassId, cancellationToken);
                    }
                }

                // True on the first run only if something already selected a tab; the menu is
                // built with no selection.
                var hasActiveMenuItem = MenuButtons.Where(x => x.IsSelected).Any();
                if (!hasActiveMenuItem)
                {
                    // Queued on the main thread and not awaited, so the permission reads below can
                    // start before the tab's data begins loading.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        SelectMenuItemCommand.Execute(
                            MenuButtons.Where(x => x.Text == Expressions.PageMediaMenuAllMedias).First());
                    });
                }

                // Both permission names go in one request that returns a single boolean; a failed
                // status counts as no permission.
                var permissionResult = await _permissionRemoteService.Value.GetHasAsync(
                    new List<string> { "PermitirCriacaoMidiasDigitais", "UploadVideosPermitido" },
                    cancellationToken);

                // A class context, parsed above, keeps creation switched off.
                IsMediaCreationActive = ContextClass == null && IsConnected && (permissionResult.Status == OperationResultStatus.Success && permissionResult.Data);

                // A second request with only the video-upload name, which decides
                // VideoUploadAllowed on its own.
                var uploadVideoResult = await _permissionRemoteService.Value.GetHasAsync(
                    new List<string> { "UploadVideosPermitido" },
                    cancellationToken);

                // False on a failed status as well as on a denied permission.
                VideoUploadAllowed = uploadVideoResult.Status == OperationResultStatus.Success && uploadVideoResult.Data;

                // Rebuilt now that VideoUploadAllowed is known, so the record-video button can appear.
                BuildAddMediaFloatingActionButtons();
            }
            else
            {
                // On a return to the page the filter button is placed again for the selected tab;
                // this does nothing while offline.
                TryRegisterFilterToolbarItem();
            }

            // Applied on every run, so filters chosen on the filter page take effect when the user
            // comes back.
            ParseFiltersForSelectedItem(_navigationParameters);
            // Picks up downloads that finished or started while another page was showing.
            UpdateMediaListItems();

            // Set last, so a second navigation that arrives before the first run completes would
            // still take the first-run branch.
            Initialized = true;
        }

        /// <summary>
        /// Opens the filter page preset with the selected tab's current text and type filter; both
        /// are null when no tab is selected.
        /// </summary>
        protected async Task ExecuteFilterButtonCommand(CancellationToken cancellationToken)
        {
            var selectedMenuItem = MenuButtons.Where(x => x.IsSelected).FirstOrDefault();

            var navigationParameters = new NavigationParameters();
            navigationParameters.Add("text", selectedMenuItem?.FilterText);
            navigationParameters.Add("type", selectedMenuItem?.FilterType);

            await _navigationService.NavigateAsync<MediaFilterPage>(navigationParameters);
        }

        /// <summary>
        /// Setting the filter through its property re-filters, so all root categories show again.
        /// </summary>
        protected void ExecuteClearCategoriesFilterCommand()
        {
            CategoriesFilter = string.Empty;
        }

        /// <summary>
        /// Sends the chosen category together with AllCategories, which still includes child
        /// categories; Categories holds only the roots.
        /// </summary>
        protected async Task ExecuteSelectCategoryCommand(CategoryDTO value, CancellationToken cancellationToken)
        {
            var navigationParameters = new NavigationParameters();
            navigationParameters.Add("category", value);
            navigationParameters.Add("allCategories", AllCategories);

            await _navigationService.NavigateAsync<MediaCategoryPage>(navigationParameters);
        }

        /// <summary>
        /// Only the Media of the list item is passed on, not its thumbnail or download flags.
        /// </summary>
        protected async Task ExecuteSelectMediaCommand(MediaListItem value, CancellationToken cancellationToken)
        {
            var navigationParameters = new NavigationParameters();
            navigationParameters.Add("media", value.Media);

            await _navigationService.NavigateAsync<MediaViewPage>(navigationParameters);
        }

        /// <summary>
        /// Used for paging: each run asks the selected media tab for its next page of ten.
        /// </summary>
        protected async Task ExecuteGetMoreContentCommand(CancellationToken cancellationToken)
        {
            await GetMoreContentData();
        }

        /// <summary>
        /// Switches tabs: clears every selection, marks this item, updates title and filter button,
        /// then loads data if that tab has none yet.
        /// </summary>
        protected async Task ExecuteSelectMenuItemCommand(MediaMenuItem value, CancellationToken cancellationToken)
        {
            // Tabs other than All Medias are inaccessible while offline, and choosing one leaves
            // the current selection unchanged.
            if (!value.IsAccessible)
                return;

            foreach (var item in MenuButtons)
                item.IsSelected = false;

            value.IsSelected = true;

            // Keeps the class title set by ParseClassInfoAsync while a class context is active.
            if (ContextClass == null)
            {
                Title = value.Text;
            }

            // IsSelected changed on the items, not on the MenuButtons list, so the derived
            // IsViewing properties are raised here.
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(IsViewingCategories)));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(IsViewingHighlightedMedias)));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(IsViewingAllMedias)));

            // Adds the filter button for media tabs and removes it for the categories tab.
            TryRegisterFilterToolbarItem();

            // Lists already loaded for the chosen tab are reused; nothing is fetched again.
            await GetContentData();
        }

        /// <summary>
        /// Removes the text filter from the selected tab and reloads that tab from page 0.
        /// </summary>
        protected void ExecuteClearFilterTextCommand()
        {
            var selectedMenuItem = MenuButtons.Where(x => x.IsSelected).FirstOrDefault();
            // Assumes a selected tab; it is dereferenced without a null check.
            selectedMenuItem.FilterText = null;
            // Filtering stays on if a type filter remains; for example, clearing the text while
            // two media types are selected keeps IsFiltering true.
            selectedMenuItem.IsFiltering = !string.IsNullOrWhiteSpace(selectedMenuItem.FilterText) || selectedMenuItem.FilterType != null;
            ClearAndGetMediasForMenuItem(selectedMenuItem);
        }

        /// <summary>
        /// Same as ExecuteClearFilterTextCommand, but removes the media-type filter and keeps the
        /// text.
        /// </summary>
        protected void ExecuteClearFilterTypeCommand()
        {
            var selectedMenuItem = MenuButtons.Where(x => x.IsSelected).FirstOrDefault();
            selectedMenuItem.FilterType = null;
            selectedMenuItem.IsFiltering = !string.IsNullOrWhiteSpace(selectedMenuItem.FilterText) || selectedMenuItem.FilterType != null;
            ClearAndGetMediasForMenuItem(selectedMenuItem);
        }

        /// <summary>
        /// Not awaited: the helper is async void, so this command returns before any permission
        /// prompt or dialog completes.
        /// </summary>
        protected void ExecutePickFileFromGalleryCommand()
        {
            AddMediaPickFileFromGallery();
        }

        protected void ExecuteTakePhotoCommand()
        {
            AddMediaTakePhoto();
        }

        protected void ExecuteRecordVideoCommand()
        {
            AddMediaRecordVideo();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// On success the page switches to class mode: class title and creation off. On a failure
        /// or an empty result the context is cleared and the page stays general.
        /// </summary>
        protected async Task ParseClassInfoAsync(long legacyClassId, CancellationToken cancellationToken)
        {
            // The int from the navigation parameter widens to long for this call.
            var classResult = await _classRemoteService.GetAsync(legacyClassId, cancellationToken);

            if (classResult.Status == OperationResultStatus.Success && classResult.Data != null)
            {
                ContextClass = classResult.Data;
                Title = Expressions.PageMediaClassContextTitle;
                IsMediaCreationActive = false;
            }
            else
            {
                ContextClass = null;
            }
        }

        /// <summary>
        /// Applies filter values that come back through navigation and reloads the selected tab
        /// only if they differ from what it already had.
        /// </summary>
        private void ParseFiltersForSelectedItem(INavigationParameters parameters)
        {
            // Without the "isFiltering" key the parameters carry no filter result and the current
            // filters are left as they are.
            if (!parameters.ContainsKey("isFiltering"))
                return;

            var selectedMenuItem = MenuButtons.Where(x => x.IsSelected).FirstOrDefault();
            if (selectedMenuItem != null)
            {
                // Snapshot of the tab's filter state, used below to detect a change.
                var previousSelection = new
                {
                    selectedMenuItem.IsFiltering,
                    selectedMenuItem.FilterText,
                    selectedMenuItem.FilterType
                };

                // Any non-null text or type turns filtering on, even an empty string of text.
                selectedMenuItem.IsFiltering = parameters["text"] != null || parameters["type"] != null;
                selectedMenuItem.FilterText = parameters["text"] != null ? parameters["text"].ToString() : null;
                // The type value must be a sequence of MediaTypeBasicDTO; null clears the type
                // filter.
                selectedMenuItem.FilterType = parameters["type"] != null ? (IEnumerable<MediaTypeBasicDTO>)parameters["type"] : null;

                // Text is compared by value; FilterType is compared by reference, so a new
                // sequence holding the same types still counts as a change and triggers a reload.
                var hasModifiedSelection =
                    previousSelection.IsFiltering != selectedMenuItem.IsFiltering ||
                    previousSelection.FilterText != selectedMenuItem.FilterText ||
                    previousSelection.FilterType != selectedMenuItem.FilterType;

                if (hasModifiedSelection)
                {
                    ClearAndGetMediasForMenuItem(selectedMenuItem);
                }
            }
        }

        /// <summary>
        /// Drops the given media tab's list and total so the next fetch starts over at page 0 with
        /// the tab's current filters; the categories tab is not affected.
        /// </summary>
        private void ClearAndGetMediasForMenuItem(MediaMenuItem value)
        {
            if (value.Text == Expressions.PageMediaMenuHighlightedMedias)
            {
                // A null total makes GetHighlightedMediasFromAPI request page 0 again.
                HighlightedMedias = null;
                TotalHighlightedMedias = null;
                ClearItemsProperties();

                // Queued on the main thread; callers pass the selected item, so
                // GetMoreContentCommand then loads that same tab.
                Device.BeginInvokeOnMainThread(() =>
                {
                    GetMoreContentCommand.Execute();
                });
            }

            if (value.Text == Expressions.PageMediaMenuAllMedias)
            {
                AllMedias = null;
                TotalAllMedias = null;
                ClearItemsProperties();

                Device.BeginInvokeOnMainThread(() =>
                {
                    GetMoreContentCommand.Execute();
                });
            }
        }

        /// <summary>
        /// Ensures the toolbar holds at most one filter button, first in the list, and only while a
        /// media tab is selected.
        /// </summary>
        private void TryRegisterFilterToolbarItem()
        {
            // Offline, the toolbar is left exactly as it was, including any filter button already
            // there.
            if (!IsConnected)
                return;

            if (_filterButtonItem == null)
                _filterButtonItem = new ToolbarMenuItem()
                {
                    Icon = "icon_filter.svg",
                    Order = ToolbarItemOrder.Primary,
                    Command = FilterButtonCommand
                };

            // Removing before inserting keeps repeated calls from adding the same button twice.
            if (ToolbarItems.Contains(_filterButtonItem))
                ToolbarItems.Remove(_filterButtonItem);

            if (IsViewingHighlightedMedias || IsViewingAllMedias)
                ToolbarItems.Insert(0, _filterButtonItem);
        }

        /// <summary>
        /// Resets the list flags, loads whatever the selected tab is missing, then recomputes the
        /// flags for media tabs.
        /// </summary>
        private async Task GetContentData()
        {
            // Clears flags left from the previous tab so they do not show while the new one loads.
            ClearItemsProperties();

            var hasSelectedCategories = MenuButtons.Where(x => x.Text == Expressions.PageMediaMenuCategories && x.IsSelected).Any();
            if (hasSelectedCategories)
            {
                // Categories are fetched only when none are held; after the first load, switching
                // back reuses them.
                if (Categories == null || !Categories.Any())
                {
                    await GetCategoriesFromAPI();
                }
            }

            var hasSelectedHighlightedMedias = MenuButtons.Where(x => x.Text == Expressions.PageMediaMenuHighlightedMedias && x.IsSelected).Any();
            if (hasSelectedHighlightedMedias)
            {
                if (HighlightedMedias == null || !HighlightedMedias.Any())
                {
                    await GetHighlightedMediasFromAPI();
                }
            }

            var hasSelectedAllMedias = MenuButtons.Where(x => x.Text == Expressions.PageMediaMenuAllMedias && x.IsSelected).Any();
            if (hasSelectedAllMedias)
            {
                if (AllMedias == null || !AllMedias.Any())
                {
                    await GetAllMediasFromAPI();
                }
            }

            // For the categories tab this sets neither flag; HasNoItems there comes from
            // UpdateFilteredCategories during a fetch.
            UpdateItemsProperties();
        }

        /// <summary>
        /// Requests the next page for the selected media tab; each fetch method returns without a
        /// call once its list has reached the server total.
        /// </summary>
        private async Task GetMoreContentData()
        {
            var hasSelectedHighlightedMedias = MenuButtons.Where(x => x.Text == Expressions.PageMediaMenuHighlightedMedias && x.IsSelected).Any();
            if (hasSelectedHighlightedMedias)
                await GetHighlightedMediasFromAPI();

            var hasSelectedAllMedias = MenuButtons.Where(x => x.Text == Expressions.PageMediaMenuAllMedias && x.IsSelected).Any();
            if (hasSelectedAllMedias)
                await GetAllMediasFromAPI();

            // Recomputes HasMoreItems and HasNoItems from the new counts, for example 20 of 25
            // loaded keeps HasMoreItems true.
            UpdateItemsProperties();
        }

        /// <summary>
        /// Loads every category, then derives the sorted root list and the filtered view.
        /// </summary>
        private async Task GetCategoriesFromAPI()
        {
            // Reset first, so on a failed call the tab ends up with empty lists instead of stale
            // ones.
            AllCategories = new List<CategoryDTO>();

            // The meaning of the boolean argument is not visible from this class.
            var categoriesResult = await _categoryRemoteService.GetAsync(true);

            if (categoriesResult.Status == OperationResultStatus.Success)
            {
                // A successful call with a null list is treated as no categories.
                AllCategories = categoriesResult.Data.Data ?? new List<CategoryDTO>();
            }
            else
            {
                await _messageService.ValidateOperationStatusAndShowMessage(categoriesResult.Status, "", "");
            }

            // Children are dropped here; they stay reachable only through AllCategories.
            Categories = AllCategories.Where(x => !x.ParentId.HasValue);
            // ToList fixes the sorted result, so FilteredCategories queries a stable list.
            Categories = Categories.OrderBy(x => x.Name).ToList();

            // Applies any search text already typed and sets HasNoItems for the categories tab.
            UpdateFilteredCategories();
        }

        /// <summary>
        /// Appends the next page of highlighted medias, using the highlighted tab's own filters.
        /// </summary>
        private async Task GetHighlightedMediasFromAPI()
        {
            // Starts an empty list so Count() and Concat work on the first page.
            HighlightedMedias = HighlightedMedias ?? new List<MediaListItem>();

            // Fetches while no total is known or fewer items are held than the total; with a total
            // of 0 and no items nothing is requested.
            if (TotalHighlightedMedias == null || HighlightedMedias.Count() != TotalHighlightedMedias)
            {
                var selectedMenuItem = MenuButtons.Where(x => x.Text == Expressions.PageMediaMenuHighlightedMedias).FirstOrDefault();

                var limit = 10; // Page size
                // Pages are zero-based and counted from the items held. Null total gives page 0;
                // 10 held of 25 gives ceil(10/10)=1; 20 held gives page 2; at 25 held the check
                // above stops.
                var totalPages = TotalHighlightedMedias > 0 ? Convert.ToInt32(Math.Ceiling((double)HighlightedMedias.Count() / limit)) : 0;
                var pageNumber = totalPages;

                // The first argument is true here and null in GetAllMediasFromAPI; the type filter
                // is sent as the selected types' MediaTypeId values.
                var result = await _mediaService.ListAsync(true, selectedMenuItem?.FilterText, selectedMenuItem?.FilterType?.Select(x => x.MediaTypeId), null, null, pageNumber, limit);

                if (result.Status == OperationResultStatus.Success)
                {
                    var mediaItems = ConvertToMediaListItems(result.Data.Data ?? new List<Media>());
                    // Concat plus ToList builds a new list, so the setter sees a different
                    // reference and notifies the page.
                    HighlightedMedias = HighlightedMedias.Concat(mediaItems).ToList();

                    // The total is refreshed from each response, so a server-side change in count
                    // changes where paging stops.
                    TotalHighlightedMedias = result.Data.Count;
                }
                else
                {
                    // On failure the list and total stay unchanged, so the same page is requested
                    // on the next try.
                    await _messageService.ValidateOperationStatusAndShowMessage(result.Status, "", "");
                }
            }
        }

        /// <summary>
        /// Appends the next page of all medias with the All Medias tab's filters; same paging rules
        /// as GetHighlightedMediasFromAPI.
        /// </summary>
        private async Task GetAllMediasFromAPI()
        {
            AllMedias = AllMedias ?? new List<MediaListItem>();

            if (TotalAllMedias == null || AllMedias.Count() != TotalAllMedias)
            {
                var selectedMenuItem = MenuButtons.Where(x => x.Text == Expressions.PageMediaMenuAllMedias).FirstOrDefault();

                var limit = 10; // Page size
                // Same zero-based page calculation: 0 held gives page 0, 30 held gives page 3.
                var totalPages = TotalAllMedias > 0 ? Convert.ToInt32(Math.Ceiling((double)AllMedias.Count() / limit)) : 0;
                var pageNumber = totalPages;

                // Null first argument, unlike the true passed for highlighted medias.
                var result = await _mediaService.ListAsync(null, selectedMenuItem?.FilterText, selectedMenuItem?.FilterType?.Select(x => x.MediaTypeId), null, null, pageNumber, limit);

                if (result.Status == OperationResultStatus.Success)
                {
                    var mediaItems = ConvertToMediaListItems(result.Data.Data ?? new List<Media>());
                    // New list instance so the property change reaches the bindings.
                    AllMedias = AllMedias.Concat(mediaItems).ToList();

                    TotalAllMedias = result.Data.Count;
                }
                else
                {
                    await _messageService.ValidateOperationStatusAndShowMessage(result.Status, "", "");
                }
            }
        }

        /// <summary>
        /// Resets both flags before a tab loads; overridable along with UpdateItemsProperties.
        /// </summary>
        protected virtual void ClearItemsProperties()
        {
            HasMoreItems = false;
            HasNoItems = false;
        }

        /// <summary>
        /// Only the selected media tab writes the flags; a null total leaves both false, as when
        /// the first page failed.
        /// </summary>
        protected virtual void UpdateItemsProperties()
        {
            var hasSelectedHighlightedMedias = MenuButtons.Where(x => x.Text == Expressions.PageMediaMenuHighlightedMedias && x.IsSelected).Any();
            if (hasSelectedHighlightedMedias)
            {
                // For example 10 loaded of 10 gives false, 10 of 11 gives true.
                HasMoreItems = TotalHighlightedMedias.HasValue && HighlightedMedias.Count() < TotalHighlightedMedias.Value;
                // Empty is reported only once the server confirms a total of 0, not while loading.
                HasNoItems = TotalHighlightedMedias.HasValue && TotalHighlightedMedias.Value == 0;
            }

            var hasSelectedAllMedias = MenuButtons.Where(x => x.Text == Expressions.PageMediaMenuAllMedias && x.IsSelected).Any();
            if (hasSelectedAllMedias)
            {
                HasMoreItems = TotalAllMedias.HasValue && AllMedias.Count() < TotalAllMedias.Value;
                HasNoItems = TotalAllMedias.HasValue && TotalAllMedias.Value == 0;
            }
        }

        /// <summary>
        /// Sets the filtering flag, the list shown and HasNoItems from the current search text.
        /// </summary>
        protected virtual void UpdateFilteredCategories()
        {
            // A whitespace-only filter counts as no filter.
            IsFilteringCategories = !string.IsNullOrWhiteSpace(CategoriesFilter);

            if (IsFilteringCategories)
            {
                // Case-insensitive substring match with the text untrimmed; for example "tra"
                // matches "Training" and "Extra". The query is deferred and reads CategoriesFilter
                // each time it is enumerated.
                FilteredCategories = Categories.Where(x => x.Name.ToLower().Contains(CategoriesFilter.ToLower()));
            }
            else
            {
                FilteredCategories = Categories;
            }

            // Evaluates the filter once to decide whether the empty state shows.
            HasNoItems = !FilteredCategories.Any();
        }

        /// <summary>
        /// Creates the three tabs in display order, none selected, then sets which can be opened.
        /// </summary>
        protected virtual void BuildMenuButtons()
        {
            // MenuButtons is assigned before UpdateMenuItemAccessState because that method walks
            // this list.
            MenuButtons = new List<MediaMenuItem>
            {
                new MediaMenuItem()
                {
                    Icon = "fa-bars",
                    Text = Expressions.PageMediaMenuCategories,
                    IsSelected = false
                },
                new MediaMenuItem()
                {
                    Icon = "fa-diamond",
                    Text = Expressions.PageMediaMenuHighlightedMedias,
                    IsSelected = false
                },
                new MediaMenuItem()
                {
                    Icon = "fa-th",
                    Text = Expressions.PageMediaMenuAllMedias,
                    IsSelected = false
                }
            };

            // In this class access is computed only here, from the connection state at
            // construction.
            UpdateMenuItemAccessState();
        }

        /// <summary>
        /// Offline, every tab except All Medias becomes inaccessible; ExecuteSelectMenuItemCommand
        /// ignores inaccessible tabs.
        /// </summary>
        protected void UpdateMenuItemAccessState()
        {
            foreach (var menuItem in MenuButtons)
                menuItem.IsAccessible = IsConnected || menuItem.Text == Expressions.PageMediaMenuAllMedias;
        }

        /// <summary>
        /// Wraps each media with its thumbnail and current download state; returns null for null
        /// input.
        /// </summary>
        protected IEnumerable<MediaListItem> ConvertToMediaListItems(IEnumerable<Media> values)
        {
            if (values == null)
                return null;

            // Prefers the local thumbnail path from the media service and falls back to the
            // media's own ThumbUrl. ToList keeps the same item objects, which UpdateMediaListItems
            // later updates in place.
            return values.Select(x => new MediaListItem
            {
                Media = x,
                ThumbUrl = _mediaService.GetThumbPath(x) ?? x.ThumbUrl,
                IsDownloading = _mediaService.IsDownloading(x),
                IsDownloaded = _mediaService.IsDownloaded(x)
            }).ToList();
        }

        /// <summary>
        /// Re-reads download state for every loaded item in both lists, whether or not that tab is
        /// selected; the list instances are not replaced.
        /// </summary>
        protected void UpdateMediaListItems()
        {
            if (HighlightedMedias != null)
            {
                foreach (var item in HighlightedMedias)
                {
                    item.IsDownloading = _mediaService.IsDownloading(item.Media);
                    item.IsDownloaded = _mediaService.IsDownloaded(item.Media);
                }
            }

            if (AllMedias != null)
            {
                foreach (var item in AllMedias)
                {
                    item.IsDownloading = _mediaService.IsDownloading(item.Media);
                    item.IsDownloaded = _mediaService.IsDownloaded(item.Media);
                }
            }
        }

        /// <summary>
        /// Builds a fresh button collection: gallery and photo always, record video only while
        /// VideoUploadAllowed is true.
        /// </summary>
        protected void BuildAddMediaFloatingActionButtons()
        {
            // A new collection is assigned instead of clearing the old one, so the setter notifies
            // the page about the replacement.
            FloatingActionButtons = new ObservableCollection<FloatingActionButton>();

            var pickFileFromGallery = new FloatingActionButton
            {
                BindingContext = this,
                Detail = Expressions.MediaWebViewPageSelectFromGallery,
                ImageName = "fa_picture_o.png"
            };
            // Bound by property name with this view model as BindingContext, so it follows
            // whatever command PickFileFromGalleryCommand holds.
            pickFileFromGallery.SetBinding(FloatingActionButton.CommandProperty, "PickFileFromGalleryCommand");
            FloatingActionButtons.Add(pickFileFromGallery);

            var takePhoto = new FloatingActionButton
            {
                BindingContext = this,
                Detail = Expressions.MediaWebViewPageTakePhoto,
                ImageName = "fa_camera.png"
            };
            takePhoto.SetBinding(FloatingActionButton.CommandProperty, "TakePhotoCommand");
            FloatingActionButtons.Add(takePhoto);

            // From the constructor VideoUploadAllowed is still false; the buttons are built again
            // once the permissions are loaded, which adds the record-video button when allowed.
            if (VideoUploadAllowed)
            {
                // Exists only after permissions allowed video upload; AddMediaRecordVideo checks
                // the same flag again.
                var recordVideo = new FloatingActionButton
                {
                    BindingContext = this,
                    Detail = Expressions.MediaWebViewPageRecordVideo,
                    ImageName = "fa_video_camera.png"
                };
                recordVideo.SetBinding(FloatingActionButton.CommandProperty, "RecordVideoCommand");
                FloatingActionButtons.Add(recordVideo);
            }
        }

        /// <summary>
        /// Checks storage permission, asks image or video when video upload is allowed, picks the
        /// file and hands it to the create page.
        /// </summary>
        protected async void AddMediaPickFileFromGallery()
        {
            // On refusal an error is shown and nothing else happens.
            var permissionsGranted = await PermissionHelper.CheckAndRequestPermissions(
                Permission.Storage);

            if (!permissionsGranted)
            {
                await _dialogService.AlertAsync(
                    Expressions.GenericError,
                    Expressions.MediaWebViewPageSelectFromGalleryPermissionError,
                    Expressions.Ok);
                return;
            }

            // The media plugin must be initialized before the support checks below are read.
            await CrossMedia.Current.Initialize();

            // Both photo and video picking must be supported, even when only images can be chosen.
            if (CrossMedia.Current.IsPickPhotoSupported &&
                CrossMedia.Current.IsPickVideoSupported)
            {
                // Without video permission no sheet is shown and the image path is taken directly.
                var mediaTypeOption = "";

                if (VideoUploadAllowed)
                {
                    mediaTypeOption = await _pageDialogService.DisplayActionSheetAsync(
                        Expressions.GenericSelect,
                        Expressions.GenericCancel,
                        null,
                        Expressions.GenericImage,
                        Expressions.GenericVideo);
                }
                else
                {
                    mediaTypeOption = Expressions.GenericImage;
                }

                // Cancel or a dismissed sheet matches neither option, so nothing is picked.
                if (mediaTypeOption == Expressions.GenericImage)
                {
                    var mediaType = MediaType.Image as MediaType?;
                    // A cancelled picker gives a null file, which
                    // ParseStreamAndNavigateTMediaCreate ignores.
                    var file = await CrossMedia.Current.PickPhotoAsync();
                    ParseStreamAndNavigateTMediaCreate(mediaType, file);
                }
                else if (mediaTypeOption == Expressions.GenericVideo)
                {
                    var mediaType = MediaType.Video as MediaType?;
                    var file = await CrossMedia.Current.PickVideoAsync();
                    ParseStreamAndNavigateTMediaCreate(mediaType, file);
                }
            }
            else
            {
                await _dialogService.AlertAsync(
                    Expressions.GenericError,
                    Expressions.MediaWebViewPageSelectFromGalleryError,
                    Expressions.Ok);
            }
        }

        /// <summary>
        /// Needs camera and storage permission; takes one photo and hands it to the create page.
        /// </summary>
        protected async void AddMediaTakePhoto()
        {
            var permissionsGranted = await PermissionHelper.CheckAndRequestPermissions(
                Permission.Camera,
                Permission.Storage);

            if (!permissionsGranted)
            {
                await _dialogService.AlertAsync(
                    Expressions.GenericError,
                    Expressions.MediaWebViewPageTakePhotoPermissionError,
                    Expressions.Ok);
                return;
            }

            await CrossMedia.Current.Initialize();

            if (CrossMedia.Current.IsTakePhotoSupported)
            {
                var mediaType = MediaType.Image as MediaType?;
                // StoreVideoOptions is a kind of camera options the plugin accepts for photos;
                // SaveToAlbum false keeps the shot out of the device album.
                var options = new StoreVideoOptions { SaveToAlbum = false };

                var file = await CrossMedia.Current.TakePhotoAsync(options);
                ParseStreamAndNavigateTMediaCreate(mediaType, file);
            }
            else
            {
                await _dialogService.AlertAsync(
                    Expressions.GenericError,
                    Expressions.MediaWebViewPageTakePhotoError,
                    Expressions.Ok);
            }
        }

        /// <summary>
        /// Needs camera, microphone and storage permission; records one video and hands it to the
        /// create page.
        /// </summary>
        protected async void AddMediaRecordVideo()
        {
            // Returns at once without video permission, even when the command is invoked without
            // its button.
            if (!VideoUploadAllowed)
                return;

            var permissionsGranted = await PermissionHelper.CheckAndRequestPermissions(
                Permission.Camera,
                Permission.Microphone,
                Permission.Storage);

            if (!permissionsGranted)
            {
                await _dialogService.AlertAsync(
                    Expressions.GenericError,
                    Expressions.MediaWebViewPageRecordVideoPermissionError,
                    Expressions.Ok);
                return;
            }

            // Initialized only after permissions are granted, as in the other two capture paths.
            await CrossMedia.Current.Initialize();

            if (CrossMedia.Current.IsTakeVideoSupported)
            {
                var mediaType = MediaType.Video as MediaType?;
                var options = new StoreVideoOptions
                {
                    SaveToAlbum = false
                };
                // Not saved to the album; the file is passed on only through navigation.
                var file =  await CrossMedia.Current.TakeVideoAsync(options);

                ParseStreamAndNavigateTMediaCreate(mediaType, file);
            }
            else
            {
                await _dialogService.AlertAsync(
                    Expressions.GenericError,
                    Expressions.MediaWebViewPageRecordVideoError,
                    Expressions.Ok);
            }
        }

        /// <summary>
        /// Opens the create page with the media kind and the chosen file; a missing type or a null
        /// file, as after a cancelled picker or camera, ends quietly.
        /// </summary>
        protected async void ParseStreamAndNavigateTMediaCreate(MediaType? type, MediaFile file)
        {
            if (!type.HasValue)
            {
                return;
            }

            if (file == null)
            {
                return;
            }

            var navigationParameters = new NavigationParameters();
            // The nullable type is unwrapped, so the create page receives a plain MediaType.
            navigationParameters.Add("type", type.Value);
            navigationParameters.Add("file", file);

            await _navigationService.NavigateAsync<MediaCreatePage>(navigationParameters);
        }

        #endregion

        #region Busy Indicator

        /// <summary>
        /// Busy flag shown while a wrapped async command runs.
        /// </summary>
        public bool IsViewWaiting
        {
            get
            {
                return _IsWaiting;
            }
            set
            {
                if (_IsWaiting == value)
                    return;
                SetProperty(ref _IsWaiting, value);
            }
        }
        /// <summary>
        /// Starts true so the page shows waiting before the first command completes.
        /// </summary>
        private bool _IsWaiting = true;

        /// <summary>
        /// Wraps each async command so IsViewWaiting is true while it runs and false afterwards;
        /// the base class CancellationToken is passed in.
        /// </summary>
        protected override Action DelegateCommandExecuteMethod(Func<CancellationToken, Task> executeMethod)
        {
            return new Action(async () =>
            {
                IsViewWaiting = true;

                try
                {
                    // Only OperationCanceledException is caught, so a cancelled command still
                    // reaches the reset below.
                    await executeMethod?.Invoke(CancellationToken);
                }
                catch (OperationCanceledException) { }

                // Reached after normal completion or cancellation.
                IsViewWaiting = false;
            });
        }

        /// <summary>
        /// Same wrapper for commands that take a parameter, such as a selected category, media or
        /// tab.
        /// </summary>
        protected override Action<T> DelegateCommandExecuteMethod<T>(Func<T, CancellationToken, Task> executeMethod)
        {
            return new Action<T>(async (T o) =>
            {
                IsViewWaiting = true;

                try
                {
                    await executeMethod?.Invoke(o, CancellationToken);
                }
                catch (OperationCanceledException) { }

                IsViewWaiting = false;
            });
        }

        #endregion
    }
}
