/*
 * Shows one media category with its direct subcategories and a paged list of media from that
 * category and every category below it. On first navigation the page reads the category and the
 * full category list from the navigation parameters and runs InitializePageCommand. That command
 * builds the category filter and loads the first page; GetMoreContentCommand then appends further
 * pages using the same filter. GetMediasFromAPI updates Medias and TotalMedias, and
 * UpdateItemsProperties derives the paging flags from them. Download progress events and returns
 * to the page refresh each loaded item's download flags in place.
 */
using System.Collections.Generic;
using System.Linq;
using LMS.App.Domain;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Media;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.UI;
using LMS.App.Domain.Entities.Media;
using LMS.App.DTO.Core;
using LMS.App.Infrastructure.MVVM;
using LMS.App.UI.ViewModels.Base;
using LMS.App.UI.Views.Media;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Threading;
using System.Threading.Tasks;
using LMS.App.Domain.Enum;

namespace LMS.App.UI.ViewModels.Media
{
    public partial class MediaCategoryPageViewModel : BaseViewModel
    {
        protected readonly IMediaService _mediaService;
        protected readonly IMessageService _messageService;

        /// <summary>
        /// The complete category tree passed in by the caller, used to find children and
        /// descendants of CurrentCategory and forwarded unchanged when drilling into a subcategory.
        /// </summary>
        private IEnumerable<CategoryDTO> _allCategories;
        private CategoryDTO _currentCategory;
        private bool _hasChildCategories;
        private IEnumerable<CategoryDTO> _childCategories;
        /// <summary>
        /// Id/text pairs for CurrentCategory plus all its descendants; their ids form the category
        /// filter of every media request on this page.
        /// </summary>
        private IEnumerable<DTO.SimpleDataDTO> _categories;
        private IEnumerable<MediaListItem> _medias;
        /// <summary>
        /// Server-reported total for the current filter; null until the first successful response,
        /// which GetMediasFromAPI uses to tell "not loaded yet" from "nothing to load".
        /// </summary>
        private int? _totalMedias;
        private bool _hasMoreItems;
        private bool _hasNoItems;

        public IEnumerable<DTO.Core.CategoryDTO> AllCategories { get => _allCategories; set => SetProperty(ref _allCategories, value); }
        public DTO.Core.CategoryDTO CurrentCategory { get => _currentCategory; set => SetProperty(ref _currentCategory, value); }
        public bool HasChildCategories { get => _hasChildCategories; set => SetProperty(ref _hasChildCategories, value); }
        public IEnumerable<DTO.Core.CategoryDTO> ChildCategories { get => _childCategories; set => SetProperty(ref _childCategories, value); }
        public IEnumerable<DTO.SimpleDataDTO> Categories { get => _categories; set => SetProperty(ref _categories, value); }
        public IEnumerable<MediaListItem> Medias { get => _medias; set => SetProperty(ref _medias, value); }
        public int? TotalMedias { get => _totalMedias; set => SetProperty(ref _totalMedias, value); }
        public bool HasMoreItems { get => _hasMoreItems; set => SetProperty(ref _hasMoreItems, value); }
        public bool HasNoItems { get => _hasNoItems; set => SetProperty(ref _hasNoItems, value); }

        public MediaCategoryPageViewModel(
            Lazy<IConnectivityService> connectivityService,
            IDialogService dialogService,
            Lazy<IDownloadService> downloadService,
            IMediaService mediaService,
            IMessageService messageService,
            INavigationService navigationService,
            Lazy<INotificationSentService> notificationSentService,
            IPushNotificationService pushNotificationService,
            Lazy<IAppContext> appContext)
            : base(connectivityService, dialogService, downloadService, navigationService, notificationSentService, pushNotificationService, appContext)
        {
            _mediaService = mediaService;
            _messageService = messageService;

            // Runs after the services are assigned because the command handlers use them.
            InitializeCommands();
        }
    }

    public partial class MediaCategoryPageViewModel
    {
        private DelegateCommand _initializePageCommand;
        private DelegateCommand<CategoryDTO> _selectCategoryCommand;
        private DelegateCommand<MediaListItem> _selectMediaCommand;
        private DelegateCommand _getMoreContentCommand;

        public DelegateCommand InitializePageCommand { get => _initializePageCommand; protected set => SetProperty(ref _initializePageCommand, value); }
        public DelegateCommand<CategoryDTO> SelectCategoryCommand { get => _selectCategoryCommand; protected set => SetProperty(ref _selectCategoryCommand, value); }
        public DelegateCommand<MediaListItem> SelectMediaCommand { get => _selectMediaCommand; protected set => SetProperty(ref _selectMediaCommand, value); }
        public DelegateCommand GetMoreContentCommand { get => _getMoreContentCommand; protected set => SetProperty(ref _getMoreContentCommand, value); }

        protected virtual void InitializeCommands()
        {
            InitializePageCommand = CreateCommand(ExecuteInitializePageCommand);
            SelectCategoryCommand = CreateCommand<CategoryDTO>(ExecuteSelectCategoryCommand);
            SelectMediaCommand = CreateCommand<MediaListItem>(ExecuteSelectMediaCommand);
            GetMoreContentCommand = CreateCommand(ExecuteGetMoreContentCommand);
        }
    }

    public partial class MediaCategoryPageViewModel
    {
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Parameters are read only on the first arrival; when the user comes back from a
            // pushed page, CurrentCategory is already set, so the list is kept and only download
            // flags are refreshed below.
            if (CurrentCategory == null)
            {
                CurrentCategory = (CategoryDTO)parameters["category"];
                AllCategories = (IEnumerable<CategoryDTO>)parameters["allCategories"];

                // Both values are needed because the initialize handler dereferences
                // CurrentCategory and filters AllCategories.
                if (CurrentCategory != null && AllCategories != null) InitializePageCommand.Execute();
            }

            // Runs on every arrival so items downloaded on another page show their new state.
            UpdateMediaListItems();
        }

        protected override void OnDownloadProgressChanged(object sender, Domain.Events.DownloadServiceProgressChangedEventArgs e)
        {
            base.OnDownloadProgressChanged(sender, e);
            UpdateMediaListItems();
        }

        protected async Task ExecuteInitializePageCommand(CancellationToken cancellationToken)
        {
            // Controls whether the subcategory section is shown; computed from the same filter as
            // ChildCategories.
            HasChildCategories = AllCategories.Where(x => x.ParentId == CurrentCategory.CategoryId).Any();
            ChildCategories = AllCategories.Where(x => x.ParentId == CurrentCategory.CategoryId).ToList();

            var categories = new List<CategoryDTO>() { CurrentCategory };
            // The current category comes first, followed by all its descendants, so media filed
            // under any subcategory also appear here.
            categories = categories.Concat(ParseDescendantCategories(CurrentCategory)).ToList();
            Categories = categories.Select(x => new DTO.SimpleDataDTO() { Id = x.CategoryId, Text = x.Name });

            // Flags are reset before the request so stale "more"/"empty" indicators are hidden
            // while the first page loads.
            ClearItemsProperties();
            await GetMediasFromAPI();
            UpdateItemsProperties();
        }

        protected async Task ExecuteSelectCategoryCommand(DTO.Core.CategoryDTO value, CancellationToken cancellationToken)
        {
            var navigationParams = new NavigationParameters();
            navigationParams.Add("category", value);
            // The same full list is passed on, so the pushed page can resolve the subcategory's
            // own descendants without another request.
            navigationParams.Add("allCategories", AllCategories);
            await _navigationService.NavigateAsync<MediaCategoryPage>(navigationParams, animated: true);
        }

        protected async Task ExecuteSelectMediaCommand(MediaListItem value, CancellationToken cancellationToken)
        {
            var navigationParams = new NavigationParameters();
            navigationParams.Add("media", value.Media);
            await _navigationService.NavigateAsync<MediaViewPage>(navigationParams, animated: true);
        }

        protected async Task ExecuteGetMoreContentCommand(CancellationToken cancellationToken)
        {
            await GetMediasFromAPI();
            UpdateItemsProperties();
        }

        private IEnumerable<DTO.Core.CategoryDTO> ParseDescendantCategories(DTO.Core.CategoryDTO parent)
        {
            // Recurses once per level; for A with children B and C, where B has child D, the
            // result is [B, C, D]: all direct children first, then each child's subtree in order.
            var children = AllCategories.Where(x => x.ParentId == parent.CategoryId).ToList();
            var descendants = new List<DTO.Core.CategoryDTO>();
            foreach (var child in children)
            {
                descendants = descendants.Concat(ParseDescendantCategories(child)).ToList();
            }

            return children.Concat(descendants);
        }

        private async Task GetMediasFromAPI()
        { 
            // Starts from an empty list so Count and Concat work on the first call.
            Medias = Medias ?? new List<MediaListItem>();
            // Stops when every item has been loaded, including when the total is 0 and nothing was
            // loaded.
            if (TotalMedias != null) if (Medias.Count() == TotalMedias.Value) return;

            int limit = 10;
            // The next page index is the number of full or partial pages already held. With 10
            // items loaded it requests page 1, and with 15 loaded it requests page 2. Before the
            // first response, or when the total is 0, it requests page 0.
            int page = (TotalMedias != null && TotalMedias.Value > 0) ? Convert.ToInt32(Math.Ceiling((double)Medias.Count() / (double)limit)) : 0;

            var response = await _mediaService.ListAsync(null, "", null, Categories.Select(x => Convert.ToInt32(x.Id)), page: page, count: limit);
            if(response.Status == OperationResultStatus.Success)
            {
                // A null data list is treated as an empty page, so Medias and TotalMedias still
                // update.
                var data = ConvertToMediaListItems(response.Data.Data ?? new List<Domain.Entities.Media.Media>());
                // New items are appended after the loaded ones, and the total is replaced with the
                // latest server count.
                Medias = Medias.Concat(data);
                TotalMedias = response.Data.Count;
            }
            else
            {
                // On failure Medias and TotalMedias stay unchanged, so a later GetMoreContent
                // retries the same page.
                await _messageService.ValidateOperationStatusAndShowMessage(response.Status);
            }
        }

        protected virtual void ClearItemsProperties()
        {
            HasMoreItems = false;
            HasNoItems = false;
        }

        protected virtual void UpdateItemsProperties()
        {
            // More items exist while fewer are held than the server total, for example 10 held out
            // of 23.
            HasMoreItems = TotalMedias != null && Medias.Count() < TotalMedias.Value;
            HasNoItems = TotalMedias != null && TotalMedias == 0;
        }

        protected IEnumerable<MediaListItem> ConvertToMediaListItems(IEnumerable<Domain.Entities.Media.Media> values)
        {
            if (values == null) return null;

            // A thumbnail path from the media service is preferred, with the item's own ThumbUrl
            // as the fallback. The list is materialized so the same item objects persist and can
            // be updated in place later.
            return values.Select(x => new MediaListItem()
            {
                Media = x,
                ThumbUrl = _mediaService.GetThumbPath(x) ?? x.ThumbUrl,
                IsDownloading = _mediaService.IsDownloading(x),
                IsDownloaded = _mediaService.IsDownloaded(x)
            }).ToList();
        }

        protected void UpdateMediaListItems()
        {
            if (Medias != null)
            {
                // The items are changed in place and Medias is not reassigned, so the list itself
                // raises no change notification.
                foreach (var media in Medias)
                {
                    media.IsDownloading = _mediaService.IsDownloading(media.Media);
                    media.IsDownloaded = _mediaService.IsDownloaded(media.Media);
                }
            }
        }
    }
}
