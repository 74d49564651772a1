/*
 * Backs a page that shows one item of a training trail at a time, plus two small change-notifying
 * wrappers for a trail step and a trail item. On navigation, TrailItemPageViewModel reads the
 * trail class id, or a hash the remote service decodes into that id and an item id. It then loads
 * the trail and its ordered item ids, and opens the requested item or the first one. Opening an
 * item asks the remote service whether access is refused, then loads the item and builds a child
 * page for it: a native page when one matches, otherwise a web view. Back and next commands move
 * through the id list. Device orientation changes toggle the toolbar and the child page's grid row
 * span.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using LMS.App.DTO.Training.Trail;
using LMS.App.UI.Helpers;
using LMS.App.UI.I18N;
using LMS.App.UI.Views.Media;
using LMS.App.UI.Views.Training.Course;
using LMS.App.UI.Views.Training.Trail;
using LMS.App.UI.Views.Base;
using Plugin.DeviceOrientation;
using Newtonsoft.Json;
using Prism.Navigation;
using Prism.Ioc;
using Prism.Mvvm;
using Plugin.DeviceOrientation.Abstractions;
using Xamarin.Forms;
using LMS.App.UI.Models;
using System.Threading;
using System.ComponentModel;
using PropertyChangedEventHandler = System.ComponentModel.PropertyChangedEventHandler;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;
using INotifyPropertyChanged = System.ComponentModel.INotifyPropertyChanged;
using System.Threading.Tasks;
using LMS.App.Domain;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.DistributedServices.Training.Trail;
using LMS.App.Domain.Contracts.UI;
using LMS.App.Domain.Enum;
using LMS.App.UI.ViewModels.Base;
using LMS.App.UI.Views;
using LMS.App.UI.ViewModels.Shared;
using Prism.Commands;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.Domain.Enum.Training.Trail;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Infrastructure.MVVM;

namespace LMS.App.UI.ViewModels.Training.Trail
{
    // ====================================
    // = Step
    // ====================================
    #region TrainingTrailStepModel
    public class TrainingTrailStepModel : INotifyPropertyChanged
    {
        // ====================================
        // = Fields
        // ====================================
        #region Fields
        private TrainingTrailStepDTO step;
        /// <summary>
        /// Item rows of the step, each wrapped in ListData; ShowMoreItems calls Count() on this
        /// sequence, so it is enumerated again each time that property is read.
        /// </summary>
        private IEnumerable<ListData<TrainingTrailItemDTO>> items;
        private int position;
        private bool isOpened;
        /// <summary>
        /// Total number of items the step has, which can be larger than the number currently held
        /// in Items.
        /// </summary>
        private int totalItems;
        #endregion
        // ====================================
        // = Properties
        // ====================================
        #region Properties
        public TrainingTrailStepDTO Data
        {
            get => this.step;
            set
            {
                // Equals compares by reference unless the DTO overrides it, so assigning the same
                // instance raises no event.
                if (Equals(this.step, value))
                    return;

                this.step = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Data)));
            }
        }
        public IEnumerable<ListData<TrainingTrailItemDTO>> Items
        {
            get => this.items;
            set
            {
                if (Equals(this.items, value))
                    return;

                this.items = value;

                // Items feeds ShowMoreItems, so bound views are told to re-read both values when
                // the list changes.
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ShowMoreItems)));
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Items)));
            }
        }
        public int Position
        {
            get => this.position;
            set
            {
                if (this.position == value)
                    return;

                this.position = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Position)));
            }
        }
        public bool IsOpened
        {
            get => this.isOpened;
            set
            {
                if (this.isOpened == value)
                    return;

                this.isOpened = value;

                // ShowMoreItems also depends on IsOpened, so opening or closing the step must
                // refresh it.
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ShowMoreItems)));
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsOpened)));
            }
        }
        public int TotalItems
        {
            get => this.totalItems;
            set
            {
                if (this.totalItems == value)
                    return;

                this.totalItems = value;

                // A changed total can switch ShowMoreItems on or off, so its change is raised too.
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ShowMoreItems)));
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(TotalItems)));
            }
        }
        /// <summary>
        /// True only while the step is opened and more items exist than are held, e.g. TotalItems
        /// 12 with 5 items loaded and IsOpened true gives true; with IsOpened false it is always
        /// false.
        /// </summary>
        public bool ShowMoreItems => this.TotalItems > this.Items.Count() && IsOpened;
        #endregion
        // ====================================
        // = Events
        // ====================================
        #region Events
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        // ====================================
        // = Methods
        // ====================================
        #region Methods 
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // The handler is copied to a local first, so a subscriber removed between the null
            // check and the call cannot leave a null delegate to invoke.
            var eventHandler = this.PropertyChanged;
            eventHandler?.Invoke(this, eventArgs);
        }
        #endregion
    }
    #endregion TrainingTrailStepModel

    // ====================================
    // = StepItem
    // ====================================
    #region TrainingTrailStepItemModel
    public class TrainingTrailStepItemModel : INotifyPropertyChanged
    {
        // ====================================
        // = Fields
        // ====================================
        #region Fields
        private TrainingTrailItemDTO item;
        /// <summary>
        /// Flag for whether this item is the last in its list, raised through PropertyChanged like
        /// Data.
        /// </summary>
        private bool isLast;
        #endregion
        // ====================================
        // = Properties
        // ====================================
        #region Properties
        public TrainingTrailItemDTO Data
        {
            get => this.item;
            set
            {
                if (Equals(this.item, value))
                    return;

                this.item = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Data)));
            }
        }
        public bool IsLast
        {
            get => this.isLast;
            set
            {
                if (this.isLast == value)
                    return;

                this.isLast = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsLast)));
            }
        }
        #endregion
        // ====================================
        // = Events
        // ====================================
        #region Events
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        // ====================================
        // = Methods
        // ====================================
        #region Methods 
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Same local-copy pattern as the step model, so the invoke never sees the field change
            // underneath it.
            var eventHandler = this.PropertyChanged;
            eventHandler?.Invoke(this, eventArgs);
        }
        #endregion
    }
    #endregion TrainingTrailStepItemModel
    // ====================================
    // = TrailItemPageViewModel
    // ====================================
    #region TrailItemPageViewModel
    public class TrailItemPageViewModel : BaseViewModel
    {
        // ====================================
        // = Fields
        // ====================================
        #region Fields
        protected readonly IContainerProvider _containerProvider;
        /// <summary>
        /// Shows operation-status messages, used when the page cannot load and must close.
        /// </summary>
        protected readonly IMessageService _messageService;
        /// <summary>
        /// Remote calls for single trail items: id list, refusal message, item access data and the
        /// access-date update.
        /// </summary>
        protected readonly Lazy<ITrainingTrailItemRemoteService> _trainingTrailItemRemoteService;
        /// <summary>
        /// Remote calls for the trail itself and for decoding the hash parameter.
        /// </summary>
        protected readonly Lazy<ITrainingTrailRemoteService> _trainingTrailRemoteService;
        /// <summary>
        /// Builds the interceptor whose NativePage tells which native page type, if any, handles an
        /// item URL.
        /// </summary>
        protected readonly Lazy<WebViewUrlInterceptorFactory> _urlInterceptorFactory;
        /// <summary>
        /// Back and next get can-execute predicates in InitializeCommands; initialize and menu run
        /// without one.
        /// </summary>
        Prism.Commands.DelegateCommand initializePageCommand, goBackTrailItemCommand, goNextTrailItemCommand, openTrailItemMenuCommand;
        private string _title;
        private TrainingTrailDTO _trail;
        /// <summary>
        /// Item ids in trail order; back and next move by index in this list, and the first entry
        /// is opened when no item id is given.
        /// </summary>
        private IList<int> _trailItemsIds;
        private TrainingTrailItemAccessDTO _item;
        /// <summary>
        /// Child page built for the current item and exposed for binding; the orientation handler
        /// resizes the page's FragmentPage row span.
        /// </summary>
        private BaseVMContentPage _itemPage;
        private bool _isPortraitMode;
        /// <summary>
        /// Set by the error paths when the page is going back; the initializer stops on it, and
        /// nothing in this file clears it.
        /// </summary>
        protected bool _closingPageWithError;
        #endregion
        // ====================================
        // = Properties
        // ====================================
        #region Properties
        public string Title
        {
            get => _title;
            protected set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal))
                    return;

                _title = value;

                OnPropertyChanged(nameof(Title));
            }
        }
        public TrainingTrailDTO Trail
        {
            get => this._trail;
            protected set
            {
                if (Equals(this._trail, value))
                    return;

                this._trail = value;

                OnPropertyChanged(nameof(Trail));
            }
        }
        public IList<int> TrailItemsIds
        {
            get => _trailItemsIds;
            protected set
            {
                if (Equals(_trailItemsIds, value))
                    return;

                _trailItemsIds = value;

                OnPropertyChanged(nameof(TrailItemsIds));
            }
        }
        public TrainingTrailItemAccessDTO Item
        {
            get => _item;
            protected set
            {
                if (Equals(_item, value))
                    return;

                _item = value;

                OnPropertyChanged(nameof(Item));
            }
        }
        public BaseVMContentPage ItemPage
        {
            get => _itemPage;
            protected set
            {
                if (Equals(_itemPage, value))
                    return;

                _itemPage = value;

                OnPropertyChanged(nameof(ItemPage));
            }
        }
        public bool IsPortraitMode
        {
            get => _isPortraitMode;
            set
            {
                if (_isPortraitMode == value)
                    return;

                _isPortraitMode = value;

                OnPropertyChanged(nameof(IsPortraitMode));
            }
        }
        #endregion
        // ====================================
        // = Constructors
        // ====================================
        #region Constructors
        public TrailItemPageViewModel(
            Lazy<IConnectivityService> connectivityService,
            IContainerExtension containerProvider,
            IDialogService dialogService,
            Lazy<IDownloadService> downloadService,
            IMessageService messageService,
            INavigationService navigationService,
            Lazy<INotificationSentService> notificationSentService,
            IPushNotificationService pushNotificationService,
            Lazy<ITrainingTrailItemRemoteService> trainingTrailItemRemoteService,
            Lazy<ITrainingTrailRemoteService> trainingTrailRemoteService,
            Lazy<WebViewUrlInterceptorFactory> urlInterceptorFactory,
            Lazy<IAppContext> appContext)
            : base(connectivityService, dialogService, downloadService, navigationService, notificationSentService, pushNotificationService, appContext)
        {
            this._containerProvider = containerProvider;
            this._messageService = messageService;
            this._trainingTrailItemRemoteService = trainingTrailItemRemoteService;
            this._trainingTrailRemoteService = trainingTrailRemoteService;
            this._urlInterceptorFactory = urlInterceptorFactory;

            // Starts in portrait, matching the portrait lock applied whenever an item is opened.
            this.IsPortraitMode = true;

            // Commands must exist before the first navigation, because OnNavigatedTo executes
            // InitializePageCommand.
            InitializeCommands();
        }
        #endregion
        // ====================================
        // = Commands
        // ====================================
        #region Commands
        public DelegateCommand InitializePageCommand
        {
            get => initializePageCommand;
            protected set
            {
                if (Equals(initializePageCommand, value))
                    return;

                initializePageCommand = value;

                OnPropertyChanged(nameof(InitializePageCommand));
            }
        }
        public DelegateCommand GoBackTrailItemCommand
        {
            get => goBackTrailItemCommand;
            protected set
            {
                if (Equals(goBackTrailItemCommand, value))
                    return;

                goBackTrailItemCommand = value;

                OnPropertyChanged(nameof(GoBackTrailItemCommand));
            }
        }
        public DelegateCommand GoNextTrailItemCommand
        {
            get => goNextTrailItemCommand;
            protected set
            {
                if (Equals(goNextTrailItemCommand, value))
                    return;

                goNextTrailItemCommand = value;

                OnPropertyChanged(nameof(GoNextTrailItemCommand));
            }
        }
        public DelegateCommand OpenTrailItemMenuCommand
        {
            get => openTrailItemMenuCommand;
            protected set
            {
                if (Equals(openTrailItemMenuCommand, value))
                    return;

                openTrailItemMenuCommand = value;

                OnPropertyChanged(nameof(OpenTrailItemMenuCommand));
            }
        }
        #endregion
        // ====================================
        // = Methods
        // ====================================
        #region Methods

        protected virtual void InitializeCommands()
        {
            // The command delegates take a CancellationToken, which the async loaders pass on to
            // every remote call.
            InitializePageCommand = base.CreateCommand(ExecuteInitializePageCommand);
            GoBackTrailItemCommand = CreateCommand(ExecuteGoBackTrailItemCommand, CanExecuteGoBackTrailItemCommand);
            GoNextTrailItemCommand = CreateCommand(ExecuteGoNextTrailItemCommand, CanExecuteGoNextTrailItemCommand);
            OpenTrailItemMenuCommand = base.CreateCommand(ExecuteOpenTrailItemMenuCommand);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Verifica se o parametro indica fechamento de modal (the base keeps the page's own
            // parameters then, so only the incoming ones tell)
            if (parameters[ParameterName.DialogClosed] != null && (bool)parameters[ParameterName.DialogClosed])
            {
                // Returning from a dialog such as the trail menu only re-adds the orientation
                // handler removed in OnNavigatedFrom; the trail and item stay as they are.
                TryWatchOrientationChanges();
                return;
            }

            // This runs on every other navigation to the page, including returns from web views.
            // The initializer itself decides what to reload.
            InitializePageCommand.Execute();
        }

        /// <summary>
        /// The orientation handler is removed while the page is not shown, so a closed page is
        /// neither kept alive by the device's event nor laid out again; coming back adds it again.
        /// </summary>
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            CrossDeviceOrientation.Current.OrientationChanged -= OnDeviceOrientationChanged;
        }

        /// <summary>
        /// Runs in four stages: decode the optional hash, load the trail and its id list, open an
        /// item, then refresh the child course page and orientation. A failure in the first two
        /// stages goes back through OnExecuteInitializePageCommandError, and the closing flag then
        /// stops the method before any item is opened.
        /// </summary>
        protected async Task ExecuteInitializePageCommand(CancellationToken cancellationToken)
        {

            // Verifica se a página está sendo inicalizada com um Hash
            var hash = this._navigationParameters["hash"] as string;
            // A hash is a coded form of the class and item ids; its decoded keys are copied under
            // the same parameter names the later stages read.
            if (hash != null)
            {
                // Realiza o parse do valor codificado e atualiza a lista de valores da Query String
                var operationResultHashValues = await this._trainingTrailRemoteService.Value.ParseHashValues(hash, cancellationToken);
                // A failed call, or a successful one with an empty or null dictionary, counts as
                // an error and starts closing the page.
                if (operationResultHashValues.Status.Equals(OperationResultStatus.Success) && operationResultHashValues.Data?.Any() == true)
                {
                    // The decoded keys are renamed: classId becomes trailClassId and activityId
                    // becomes trailItemId.
                    if (operationResultHashValues.Data.ContainsKey("classId"))
                        this._navigationParameters.Add("trailClassId", operationResultHashValues.Data["classId"]);

                    if (operationResultHashValues.Data.ContainsKey("activityId"))
                        this._navigationParameters.Add("trailItemId", operationResultHashValues.Data["activityId"]);
                }
                else
                {
                    await OnExecuteInitializePageCommandError(operationResultHashValues.Status);
                }
            }

            // Verifica se a página está sendo inicalizada com um Id da trilha e a recupera
            var trailClassIdValue = this._navigationParameters[ParameterName.TrailClassId];
            // Only a boxed int passes; a missing key or a value of any other type skips loading
            // and falls to the Trail == null check below.
            if (trailClassIdValue is int)
            {
                var trailClassId = (int)trailClassIdValue;

                // Recupera a trilha a partir do id
                var operationResult = await this._trainingTrailRemoteService.Value.GetAsync(trailClassId, cancellationToken);
                if (operationResult.Status.Equals(OperationResultStatus.Success))
                {
                    this.Trail = operationResult.Data;

                    // Ids are requested only after the trail itself loaded, so TrailItemsIds is
                    // never set for a trail that failed.
                    var operationResultTrailItemsIds = await this._trainingTrailItemRemoteService.Value.ListIdsAsync(trailClassId, cancellationToken);
                    if (operationResultTrailItemsIds.Status.Equals(OperationResultStatus.Success))
                    {
                        // Materialized into a list so IndexOf and the indexer can be used by the
                        // back and next commands.
                        TrailItemsIds = operationResultTrailItemsIds.Data.ToList();
                    }
                    else
                    {
                        // Exibe mensagem de erro e fecha página
                        await OnExecuteInitializePageCommandError(operationResultTrailItemsIds.Status);
                    }
                }
                else
                {
                    // Exibe mensagem de erro e fecha página
                    await OnExecuteInitializePageCommandError(operationResult.Status);
                }
            }
            else if (this._closingPageWithError == false && this.Trail == null)
            {
                // Exibe mensagem de erro e fecha página
                await OnExecuteInitializePageCommandError(OperationResultStatus.Error);
            }

            // The error path has already gone back, so a closing page stops here instead of going
            // back a second time.
            if (this._closingPageWithError)
                return;

            // Verifica se a página está sendo inicalizada com um Id de item e o recupera
            var trailItemIdValue = this._navigationParameters[ParameterName.TrailItemId];
            // An explicit item id always opens that item, even when another one is already shown.
            if (trailItemIdValue is int)
            {
                var trailItemId = (int)trailItemIdValue;
                await TryNavigateToItem(trailItemId, cancellationToken);
            }
            else if (this._closingPageWithError == false && Item == null)
            {
                // Without a requested id and with no item shown yet, the first id in trail order
                // is opened. A trail without items asks for id 0, which no item has, so the page
                // closes with an error.
                await TryNavigateToItem(TrailItemsIds.FirstOrDefault(), cancellationToken);
            }

            // Verifica se trata-se de retorno de uma modal e atualiza a view
            if (this._navigationParameters[ParameterName.WebViewClosed] != null && this._navigationParameters[ParameterName.WebViewClosed] is bool)
            {
                // Set when a web view closes; the current course child page is told so it can
                // reload.
                TryUpdateCourseDetails();
            }

            // Unlock must come first: on Android it frees orientation only for live transmissions,
            // and the handler added next then reacts to rotation.
            TryUnlockOrientation();
            TryWatchOrientationChanges();
        }

        // ====================================
        // = Methods (InitializePageCommand)
        // ====================================
        #region Methods (InitializePageCommand)
        protected async Task OnExecuteInitializePageCommandError(OperationResultStatus status)
        {
            // Set before any await so that code still running in the initializer after this call
            // sees the page is closing.
            this._closingPageWithError = true;

            await this._messageService.ValidateOperationStatusAndShowMessage(
                status,
                Expressions.GenericError,
                "Não foi possível carregar as informações do treinamento no momento, tente novamente em alguns instantes."
            );

            // Leaves the page after the message has been shown, since it was awaited above.
            await this._navigationService.GoBackAsync();
        }
        #endregion

        
        // ===========
        // = Methods (GoBackTrailItemCommand)
        // ===========
        #region Methods (GoBackTrailItemCommand)
        protected bool CanExecuteGoBackTrailItemCommand()
        {
            // A null id list makes the lifted comparison false, and an id missing from the list
            // gives IndexOf -1, so both disable going back.
            return !IsWaiting 
                && Item != null
                && this.TrailItemsIds?.IndexOf(this.Item.Id) > 0;
        }

        protected async Task ExecuteGoBackTrailItemCommand(CancellationToken cancellationToken)
        {
            // Ids [10, 20, 30] with Item.Id 20 give index 1, so id 10 is opened.
            var itemIndex = TrailItemsIds.IndexOf(Item.Id);
            var itemId = TrailItemsIds[itemIndex - 1];

            await TryNavigateToItem(itemId, cancellationToken);
        }
        #endregion
        // ===========
        // = Methods (GoNextTrailItemCommand)
        // ===========
        #region Methods (GoNextTrailItemCommand)
        protected bool CanExecuteGoNextTrailItemCommand()
        {
            // Ids [10, 20, 30]: item 20 gives 1 < 2, enabled; item 30 gives 2 < 2, disabled. An id
            // not in the list gives -1, which enables the command.
            return !IsWaiting 
                && Item != null
                && this.TrailItemsIds?.IndexOf(this.Item.Id) < this.TrailItemsIds?.Count - 1;
        }

        protected async Task ExecuteGoNextTrailItemCommand(CancellationToken cancellationToken)
        {
            // With item 20 in [10, 20, 30] the index is 1 and id 30 is opened; for an id not in
            // the list, -1 + 1 opens the first id.
            var itemIndex = TrailItemsIds.IndexOf(Item.Id);
            var itemId = TrailItemsIds[itemIndex + 1];

            await TryNavigateToItem(itemId, cancellationToken);
        }
        #endregion
        // ===========
        // = Methods (ExecuteOpenTrailItemMenuCommand)
        // ===========
        #region Methods (ExecuteOpenTrailItemMenuCommand)
        protected async Task ExecuteOpenTrailItemMenuCommand(CancellationToken cancellationToken)
        {
            // Without a loaded trail and item there is nothing for the menu to show, so the
            // command does nothing.
            if (this.Trail == null || Item == null)
                return;

            // The dialog receives the whole trail and the current item's Offset.
            var navigationParameters = new NavigationParameters
            {
                { "trail", this.Trail },
                { "itemOffset", this.Item.Offset },
            };

            // When this dialog closes, OnNavigatedTo is the method that checks the DialogClosed
            // flag.
            await this._navigationService.NavigateAsync<TrailDetailDialog>(navigationParameters);
        }
        #endregion
        // ===========
        // = Methods (...)
        // ===========
        #region Methods (...)
        protected async Task TryNavigateToItem(int trailItemId, CancellationToken cancellationToken)
        {
            // Recupera o item da trilha
            var operationResultMessage = await this._trainingTrailItemRemoteService.Value.GetUnauthorizedMessageAsync(this.Trail.ClassId, trailItemId, cancellationToken);
            // Requires Trail to be set. The first call returns a refusal text; an empty or blank
            // text on success means the item may be opened.
            if (operationResultMessage.Status.Equals(OperationResultStatus.Success))
            {
                if (string.IsNullOrWhiteSpace(operationResultMessage.Data))
                {
                    // Success with null data is handled like a failed call.
                    var operationResult = await this._trainingTrailItemRemoteService.Value.GetAsync(this.Trail.ClassId, trailItemId, cancellationToken);
                    if (operationResult.Status.Equals(OperationResultStatus.Success) && operationResult.Data != null)
                    {
                        // Item changes only after a successful load, so every error branch below
                        // can use Item == null to tell a first navigation, which closes the page,
                        // from a later one, which keeps the current item.
                        Item = operationResult.Data;

                        // Força locking na página para sempre iniciar em retrato
                        CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);

                        // Envia notificação de acesso a API
                        await this._trainingTrailItemRemoteService.Value.UpdateAccessDateAsync(Trail.ClassId, Trail.Id, Item.Id);

                        // Recupera página para o item corrente
                        TryBuildAndUpdatePageForItem(Item);
                    }
                    else
                    {
                        // Exibe mensagem de erro e fecha página se for primeira navegação
                        await OnTryNavigateToItemError(operationResult.Status, string.Empty, Item == null);
                    }
                }
                else
                {
                    // Exibe mensagem recebida no request
                    await OnTryNavigateToItemError(operationResultMessage.Status, operationResultMessage.Data, Item == null);
                }
            }
            else
            {
                // Exibe mensagem de erro e fecha página se for primeira navegação
                await OnTryNavigateToItemError(operationResultMessage.Status, string.Empty, Item == null);
            }
        }

        // ===========
        // = Methods (...) Closing
        // ===========
        protected async Task OnTryNavigateToItemError(OperationResultStatus status, string customMessage, bool closingWithError)
        {
            // Only a failed first navigation closes the page; later failures show a message and
            // keep the current item.
            if (closingWithError)
                this._closingPageWithError = true;

            // A refusal text from the server is shown as it is; otherwise the message service
            // picks a message from the status.
            if (!string.IsNullOrWhiteSpace(customMessage))
            {
                await this._dialogService.AlertAsync(
                   Expressions.DialogGenericTitleWarning,
                   customMessage,
                   Expressions.Ok
                );
            }
            else 
            {
                await this._messageService.ValidateOperationStatusAndShowMessage(
                    status,
                    Expressions.GenericError,
                    Expressions.PageTrainingTrailAlertError
                );
            }

            // Goes back only after the message has been awaited, so the user sees it before the
            // page closes.
            if (closingWithError)
                await this._navigationService.GoBackAsync();
        }
        #endregion

        // ===========
        // = Methods (...)
        // ===========
        #region Methods (...)
        protected void TryBuildAndUpdatePageForItem(TrainingTrailItemAccessDTO item)
        {
            // Builds a fresh child page each time an item opens and hands it the parameters it
            // would get from a normal navigation.
            BaseVMContentPage itemPage = null;
            var itemPageParameters = new NavigationParameters();

            // Informal items always use their native page; other items use whatever page the URL
            // interceptor maps the URL to, which may be none.
            var itemPageType = ParseNativePageForItem(item);
            // A URL containing this path is shown in MediaViewPage, whatever type the interceptor
            // returned.
            if (item.UrlAccess.Contains("media/view/modal"))
                itemPageType = typeof(MediaViewPage);

            if (itemPageType != null)
            {
                // Pages are resolved from the container by type name.
                itemPage = this._containerProvider.Resolve<object>(itemPageType.Name) as BaseVMContentPage;

                if (itemPageType.Name == typeof(MediaViewPage).Name)
                {
                    // Media pages need the media id and an access token from the item's data
                    // dictionary.
                    itemPageParameters.Add(ParameterName.MediaId, Convert.ToInt32(item.Data["id"]));
                    itemPageParameters.Add(ParameterName.AccessToken, item.Data["accessToken"]);
                }

                if (itemPageType.Name == typeof(CourseDetailPage).Name)
                {
                    // Course pages need both the course id and its class id, converted to int from
                    // the data values.
                    itemPageParameters.Add(ParameterName.CourseId, Convert.ToInt32(item.Data["id"]));
                    itemPageParameters.Add(ParameterName.ClassId, Convert.ToInt32(item.Data["classId"]));
                }

                if (itemPageType.Name == typeof(TrainingTrailItemInformalPage).Name)
                {
                    // The loosely typed item data is serialized to JSON and read back as the
                    // informal-item DTO the page expects.
                    var dto = JsonConvert.DeserializeObject<TrainingTrailItemInformalDTO>((JsonConvert.SerializeObject(item.Data)));
                    // The informal page also gets item, trail and class ids under plain string
                    // keys.
                    itemPageParameters.Add("itemId", item.Id);
                    itemPageParameters.Add("trailId", Trail.Id);
                    itemPageParameters.Add("classId", item.ClassId);
                    itemPageParameters.Add(ParameterName.InformalItem, dto);
                }
            }
            else
            {
                // With no native page the item opens in a generic web view that loads its access
                // URL.
                itemPage = this._containerProvider.Resolve<object>(typeof(WebViewPage).Name) as BaseVMContentPage;

                itemPageParameters.Add("url", Item.UrlAccess);
            }

            // These banners are turned off on the child page.
            itemPage.HasToolbar = false;
            itemPage.HasDownloadProgressMessage = false;
            itemPage.HasOfflineMessage = false;

            // The handler keeps this page's Title in step with titles the child sets later, for
            // example a web view updating its title after load.
            itemPage.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == Page.TitleProperty.PropertyName)
                {
                    Title = itemPage.Title;
                }
            };

            // A title already set on the child is copied at once, since no change event will
            // follow for it.
            if (!string.IsNullOrWhiteSpace(itemPage.Title))
            {
                Title = itemPage.Title;
            }

            // Autowiring creates and binds the child's view model, which must exist before the
            // call below can reach it.
            ViewModelLocator.SetAutowireViewModel(itemPage, true);

            // The child is not navigated to through the navigation service here, so its view model
            // gets its parameters through this direct call.
            var itemPageViewModel = itemPage.BindingContext as INavigatedAware;
            itemPageViewModel?.OnNavigatedTo(itemPageParameters);

            // Assigned last, after the child is fully set up, so bindings see a ready page.
            ItemPage = itemPage;

            // Live transmissions may be watched in landscape, so they get orientation unlocked and
            // tracked as soon as their page is built.
            if (Item != null)
            {
                if (Item.Type == TrainingTrailStepItemType.LiveTransmission)
                {
                    TryUnlockOrientation();
                    TryWatchOrientationChanges();
                }
            }
        }

        protected Type ParseNativePageForItem(TrainingTrailItemAccessDTO item)
        {
            if (item.Type == TrainingTrailStepItemType.InformalItem)
            {
                return typeof(TrainingTrailItemInformalPage);
            }

            // The interceptor is created with an empty second argument; only its NativePage is
            // used, and null means a web view.
            return this._urlInterceptorFactory.Value
                .Create(item.UrlAccess, string.Empty)
                .NativePage;
        }

        protected void TryWatchOrientationChanges()
        {
           // Removing before adding keeps exactly one subscription, even though this is called
           // from initialization, item building and dialog return.
           CrossDeviceOrientation.Current.OrientationChanged -= OnDeviceOrientationChanged;
           CrossDeviceOrientation.Current.OrientationChanged += OnDeviceOrientationChanged;
        }

        private void OnDeviceOrientationChanged(object sender, OrientationChangedEventArgs e)
        {
            // Both landscape variants use the full-screen layout: toolbar hidden and the child
            // page spanning three grid rows.
            if (e.Orientation == DeviceOrientations.Landscape || e.Orientation == DeviceOrientations.LandscapeFlipped)
            {
                // _pageInstance is the page bound to this view model, not the child ItemPage.
                this._pageInstance.HasToolbar = false;

                IsPortraitMode = false;

                if (this._pageInstance is TrailItemPage trailItemPage)
                {
                    // The row span changes only when that page is a TrailItemPage, whose
                    // FragmentPage holds the child.
                    Grid.SetRowSpan(trailItemPage.FragmentPage, 3);
                }
            }
            else
            {
                // Any other orientation value restores the toolbar and the two-row span.
                this._pageInstance.HasToolbar = true;

                IsPortraitMode = true;

                if (this._pageInstance is TrailItemPage trailItemPage)
                {
                    Grid.SetRowSpan(trailItemPage.FragmentPage, 2);
                }
            }
        }

        protected void TryUpdateCourseDetails()
        {
            // Only a course child reacts; other item types ignore a web view closing.
            if (this.ItemPage is CourseDetailPage itemPage)
            {
                // The view model is reached through the child's binding context, because the child
                // was never navigated to itself.
                var vm = itemPage.BindingContext as INavigatedAware;

                var navigationParameters = new NavigationParameters
                {
                    { ParameterName.WebViewClosed, true },
                };

                // Forwards only the WebViewClosed flag; the course view model's own earlier
                // parameters are not sent again.
                vm?.OnNavigatedTo(navigationParameters);
            }
        }

        private void TryUnlockOrientation()
        {
            // On other platforms orientation is never unlocked here, so the portrait lock set when
            // an item opens stays in place.
            if (Device.RuntimePlatform != Device.Android)
                return;

            if (Item != null)
            {
                // Only live transmissions are unlocked; all other item types stay locked to
                // portrait.
                if (Item.Type == TrainingTrailStepItemType.LiveTransmission)
                {
                    CrossDeviceOrientation.Current.UnlockOrientation();
                }
            }
        }

        #endregion
        #endregion
    }
    #endregion TrailItemPageViewModel
}
