/*
 * Drives a dialog that shows a training trail and a window of its items. On navigation the page
 * command takes the trail from the navigation parameters and refreshes its progress from the trail
 * service. It then loads either the five-item page holding a given item offset or the first ten
 * items. The previous and next commands fetch the page just before the lowest or after the highest
 * loaded offset, then merge and sort by offset. Selecting an accessible item closes the dialog and
 * passes the item id back; a blocked item shows the reason fetched from the item service instead.
 */
using System.Threading.Tasks;
using LMS.App.UI.ViewModels.Base;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LMS.App.Domain;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.Domain.Contracts.DistributedServices.Training.Trail;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.UI;
using LMS.App.DTO;
using LMS.App.DTO.Training.Trail;
using LMS.App.UI.I18N;
using LMS.App.Domain.Enum;

namespace LMS.App.UI.ViewModels.Training.Trail
{
    public class TrailDetailDialogViewModel : BaseViewModel
    {
        //internal const properties
        protected const int ITEMS_PAGE_COUNT = 5;
        //readonly dependency injection properties
        protected readonly IMessageService _messageService;
        /// <summary>
        /// Both remote services are Lazy, so each is built on its first .Value access inside a
        /// command, not when the view model is constructed.
        /// </summary>
        protected readonly Lazy<ITrainingTrailItemRemoteService> _trailItemRemoteService;
        protected readonly Lazy<ITrainingTrailRemoteService> _trainingTrailRemoteService;
        //writeable properties
        TrainingTrailDTO _trail;
        IEnumerable<LocalTrainingTrailItemDTO> _items;
        /// <summary>
        /// Backing value of _currentItemOffset, the offset passed in as itemOffset; when no offset
        /// is given it stays 0, so the item at offset 0 is then flagged current.
        /// </summary>
        long _currentItemOffsetValue;
        //controllers
        protected bool _closingPageWithError;
        //writeable commands
        DelegateCommand _initializePageCommand, _closeDialogCommand, _getPreviousItemsCommand, _getNextItemsCommand;
        DelegateCommand<TrainingTrailItemDTO> _selectItemCommand;



        //initialization methods
        public TrailDetailDialogViewModel(
            Lazy<IConnectivityService> connectivityService,
            IDialogService dialogService,
            Lazy<IDownloadService> downloadService,
            IMessageService messageService,
            INavigationService navigationService,
            Lazy<INotificationSentService> notificationSentService,
            IPushNotificationService pushNotificationService,
            Lazy<ITrainingTrailItemRemoteService> trailItemRemoteService,
            Lazy<ITrainingTrailRemoteService> trainingTrailRemoteService,
            Lazy<IAppContext> appContext)
                : base(connectivityService, dialogService, downloadService, navigationService, notificationSentService, pushNotificationService, appContext)
        {
            //dependency injection
            _messageService = messageService;
            _trailItemRemoteService = trailItemRemoteService;
            _trainingTrailRemoteService = trainingTrailRemoteService;

            //commands initialization
            InitializeCommands();
        }


        //initialization of writeable properties
        public TrainingTrailDTO Trail
        {
            get => _trail;
            protected set
            {
                // The counter and HasNextItems are re-raised here because both read TotalItems
                // (and Progress) from the trail.
                SetProperty(ref _trail, value);
                RaisePropertyChanged(nameof(ItemsStatusCounter));
                RaisePropertyChanged(nameof(HasNextItems));
            }
        }

        public string ItemsStatusCounter
        {
            get
            {
                // Turns the percentage progress into an item count. Progress 40 with TotalItems 10
                // gives 4, which is rounded up and left-padded with zeros to the digit count of
                // TotalItems, giving "04 / 10". With no trail the null result converts to 0 and
                // the pad width is 0, so the text is "0 / 0".
                var currentItemIndex = (this.Trail?.Progress * this.Trail?.TotalItems) / 100;
                var currentItemIndexString = Math.Ceiling(Convert.ToDouble(currentItemIndex)).ToString().PadLeft(this.Trail?.TotalItems.ToString().Length ?? 0, '0');
                return String.Format("{0} / {1}", currentItemIndexString, this.Trail?.TotalItems ?? 0);
            }
        }
        public IEnumerable<LocalTrainingTrailItemDTO> Items
        {
            get => _items;
            set
            {
                // Items is assigned deferred LINQ queries below, so each enumeration (by Any, Min,
                // Max or the bindings) runs ConvertToLocal again and reads _currentItemOffset at
                // that moment.
                SetProperty(ref _items, value);
                RaisePropertyChanged(nameof(HasPreviousItems));
                RaisePropertyChanged(nameof(HasNextItems));
            }
        }
        public bool HasPreviousItems
        {
            // True only when items are loaded and the lowest loaded offset is above 0, meaning
            // item 0 is not yet in the list.
            get => Items?.Any() == true && Items.Min(x => x.Data.Offset) > 0;
        }
        public bool HasNextItems
        {
            // True when the highest loaded offset is below the last index, TotalItems - 1; with no
            // trail the lifted comparison against null yields false.
            get => (Items?.Any() == true && Items.Max(x => x.Data.Offset) < this.Trail?.TotalItems - 1);
        }
        protected long _currentItemOffset
        {
            get => _currentItemOffsetValue;
            set => SetProperty(ref _currentItemOffsetValue, value);
        }

        //initialization of writeable commands
        public DelegateCommand InitializePageCommand
        {
            get => _initializePageCommand;
            protected set => SetProperty(ref _initializePageCommand, value);
        }
        public DelegateCommand CloseDialogCommand
        {
            get => _closeDialogCommand;
            protected set => SetProperty(ref _closeDialogCommand, value);
        }
        public DelegateCommand<TrainingTrailItemDTO> SelectItemCommand
        {
            get => _selectItemCommand;
            protected set => SetProperty(ref _selectItemCommand, value);
        }
        public DelegateCommand GetPreviousItemsCommand
        {
            get => _getPreviousItemsCommand;
            protected set => SetProperty(ref _getPreviousItemsCommand, value);
        }
        public DelegateCommand GetNextItemsCommand
        {
            get => _getNextItemsCommand;
            protected set => SetProperty(ref _getNextItemsCommand, value);
        }


        //methods
        protected virtual void InitializeCommands()
        {
            //core
            InitializePageCommand = CreateCommand(ExecuteInitializePageCommand);
            CloseDialogCommand = CreateCommand(ExecuteCloseDialogCommand);
            SelectItemCommand = CreateCommand<TrainingTrailItemDTO>(ExecuteSelectItemCommand);
            GetPreviousItemsCommand = CreateCommand(ExecuteGetPreviousItemsCommand);
            GetNextItemsCommand = CreateCommand(ExecuteGetNextItemsCommand);
        }
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            //call base event
            base.OnNavigatedTo(parameters);

            //invoke initialize page
            InitializePageCommand.Execute();
        }


        /// <summary>
        /// Runs from OnNavigatedTo and needs a TrainingTrailDTO under "trail" in
        /// _navigationParameters. Without one it returns quietly if the page is already closing
        /// after a load failure or a trail was set earlier, and throws in any other case.
        /// </summary>
        protected async Task ExecuteInitializePageCommand(CancellationToken cancellationToken)
        {
            //validate parameters and trail and safe parse
            var parameter = _navigationParameters["trail"];
            if (parameter is TrainingTrailDTO trail)
            {
                //just assign property trail
                this.Trail = trail;

                //initizalize trail progress
                var progressResult = await _trainingTrailRemoteService.Value.GetProgressAsync(trail.ClassId, cancellationToken);
                // On failure the progress already on the DTO is kept. Progress is written to the
                // DTO after Trail was assigned, so the counter only shows it once it is re-raised
                // after the items load.
                if (progressResult.Status == OperationResultStatus.Success)
                    trail.Progress = progressResult.Data;

                //make request trail items
                var itemsResult = default(OperationResult<PagingDTO<TrainingTrailItemDTO>>);

                //validate if object has item offset
                parameter = _navigationParameters["itemOffset"];
                if (parameter is int itemOffset)
                {
                    _currentItemOffset = itemOffset;

                    // Finds the zero-based page of ITEMS_PAGE_COUNT items that holds the offset.
                    // Offset 7 gives ceil(8 / 5) - 1 = 1, the page with offsets 5 to 9; offset 4
                    // gives ceil(5 / 5) - 1 = 0.
                    var itemPageIndex = Convert.ToInt32(Math.Ceiling((itemOffset + 1d) / ITEMS_PAGE_COUNT)) - 1;
                    itemsResult = await _trailItemRemoteService.Value.ListAsync(this.Trail.ClassId, page: itemPageIndex, count: ITEMS_PAGE_COUNT, cancellationToken: cancellationToken);
                }
                else
                {
                    // This request covers offsets 0 to 9. A later next request asks for offset 10,
                    // which is page 2 of size five, that is offsets 10 to 14.
                    itemsResult = await _trailItemRemoteService.Value.ListAsync(this.Trail.ClassId, page: 0, count: (ITEMS_PAGE_COUNT * 2), cancellationToken: cancellationToken);
                }

                //validate if operation was success
                if (itemsResult.Status == OperationResultStatus.Success)
                {
                    Items = itemsResult.Data.Data.Select(x => ConvertToLocal(x)); //parse object to enumerable
                    RaisePropertyChanged(nameof(ItemsStatusCounter)); //NOTE: NEED THIS BECAUSE OF ITEM OFFSET SITUATION. CURRENT VALUE CANNOT DEPEND ON DTO CHANGE
                }
                else
                {
                    //close page
                    _closingPageWithError = true;

                    //handle error
                    await _messageService.ValidateOperationStatusAndShowMessage(itemsResult.Status, Expressions.GenericError, "Não foi possível carregar as informações do treinamento no momento, tente novamente em alguns instantes.");
                    // Leaves the dialog after the message. _closingPageWithError, set above, keeps
                    // the else branch below from throwing if initialization runs again without a
                    // trail.
                    await _navigationService.GoBackAsync(); //close
                }
            }
            else
            {
                //validate if page is closing page with error, so do nothing
                if (!_closingPageWithError && this.Trail == null)
                    throw new ArgumentException("Cannot initialize page without a training.");
            }
        }
        protected async Task ExecuteCloseDialogCommand(CancellationToken cancellationToken)
        {
            //close dialog
            await _navigationService.GoBackAsync();
        }
        /// <summary>
        /// A blocked item does not close the dialog. The reason comes from the item service and is
        /// shown only when the call succeeds with non-blank text; any other result goes to the
        /// message service with a generic error.
        /// </summary>
        protected async Task ExecuteSelectItemCommand(TrainingTrailItemDTO value, CancellationToken cancellationToken)
        {
            //validate if item is accessible, so proceed
            if (value.IsAccessible)
            {
                //prepare navigation parameters and close popup
                var parameters = new NavigationParameters();
                parameters.Add("trailItemId", value.Id);
                // The chosen item id travels back as the trailItemId parameter of the going-back
                // navigation.
                await _navigationService.GoBackAsync(parameters);
            }
            else
            {
                //get unauthorized message
                var result = await _trailItemRemoteService.Value.GetUnauthorizedMessageAsync(this.Trail.ClassId, value.Id, cancellationToken);
                if (result.Status == OperationResultStatus.Success && !String.IsNullOrWhiteSpace(result.Data))
                {
                    //show message
                    await _dialogService.AlertAsync(Expressions.DialogGenericTitleWarning, result.Data, Expressions.Ok);
                }
                else
                {
                    //handle failed attempt
                    await _messageService.ValidateOperationStatusAndShowMessage(result.Status, Expressions.GenericError, "Não foi possível validar o motivo de bloqueio de acesso ao item de trilha, tente novamente em alguns instantes.");
                }
            }
        }
        protected async Task ExecuteGetPreviousItemsCommand(CancellationToken cancellationToken)
        {
            //try get more (previous) items
            await TryGetMoreItems(false, cancellationToken);
        }
        protected async Task ExecuteGetNextItemsCommand(CancellationToken cancellationToken)
        {
            //try get more (next) items
            await TryGetMoreItems(true, cancellationToken);
        }


        /// <summary>
        /// Computes the offset just past the loaded range in the given direction, or leaves -1 when
        /// the end or the start is reached, then fetches the page holding that offset. Example:
        /// with offsets 5 to 9 loaded and TotalItems 20, next gives offset 10 (page 2) and previous
        /// gives offset 4 (page 0).
        /// </summary>
        protected async Task TryGetMoreItems(bool next, CancellationToken cancellationToken)
        {
            //initialize temp item offset
            long itemOffset = -1;

            //calculate if participant has more items, so request next page
            if (next)
            {
                var maxOffset = this.Items.Max(x => x.Data.Offset);
                if (maxOffset < this.Trail.TotalItems - 1)
                    itemOffset = maxOffset + 1;
            }
            else
            {
                //calculate if participant has more items, so request previous page
                var minItemOffset = this.Items.Min(x => x.Data.Offset);
                if (minItemOffset > 0)
                    itemOffset = minItemOffset - 1;
            }

            //validate item offset to proceed
            if (itemOffset >= 0)
            {
                var itemPageIndex = Convert.ToInt32(Math.Ceiling((itemOffset + 1d) / ITEMS_PAGE_COUNT)) - 1;

                //request more items according to item offset page
                var getMoreItemsResult = await _trailItemRemoteService.Value.ListAsync(this.Trail.ClassId, page: itemPageIndex, count: ITEMS_PAGE_COUNT, cancellationToken: cancellationToken);
                if (getMoreItemsResult.Status == OperationResultStatus.Success)
                {
                    //then assign collection to ui
                    this.Items = this.Items.Concat(getMoreItemsResult.Data.Data.Select(x => ConvertToLocal(x))).OrderBy(x => x.Data.Offset);
                    RaisePropertyChanged(nameof(ItemsStatusCounter));
                }
                else
                {
                    //handle error
                    await _messageService.ValidateOperationStatusAndShowMessage(getMoreItemsResult.Status, Expressions.GenericError, "Não foi possível carregar os itens no momento, tente novamente em alguns instantes.");
                }
            }
        }

        protected LocalTrainingTrailItemDTO ConvertToLocal(TrainingTrailItemDTO value)
        {
            if (value == null)
                return null;
            // IsCurrent marks the item whose offset equals _currentItemOffset; a null item maps to
            // null.
            return new LocalTrainingTrailItemDTO { Data = value, IsCurrent = value.Offset == _currentItemOffset };
        }
    }

    /// <summary>
    /// Wraps a trail item for display with an IsCurrent flag, which ConvertToLocal sets for the
    /// item at the requested offset.
    /// </summary>
    public class LocalTrainingTrailItemDTO
    {
        public TrainingTrailItemDTO Data { get; set; }
        public bool IsCurrent { get; set; }
    }
}
