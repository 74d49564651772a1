/*
 * Drives the detail page of a training trail: on each navigation it works out a class id from the
 * navigation parameters, loads the trail from the remote service and turns its steps into closed
 * step models with no items yet. A step's items are fetched the first time it is toggled, and the
 * get-more command fetches again and appends to them. The header action picks one path from the
 * trail's accessibility and status: the prerequisites page, a confirmed save or delete of the
 * inscription followed by a reload, or the latest item. Most commands read the shared Training
 * property without a null check, so they depend on RefreshTrainingData having set it first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.Domain.Contracts.DistributedServices.Training.Trail;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.UI;
using LMS.App.Domain.Enum;
using LMS.App.Domain.Enum.Training;
using LMS.App.DTO;
using LMS.App.DTO.Training;
using LMS.App.DTO.Training.Trail;
using LMS.App.UI.Helpers;
using LMS.App.UI.I18N;
using LMS.App.UI.Models;
using LMS.App.UI.ViewModels.Base;
using LMS.App.UI.Views.Training;
using LMS.App.UI.Views.Training.Trail;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using static LMS.App.Infrastructure.MVVM.NavigationServiceExtensions;
using LMS.App.Domain.Enum.UI;

namespace LMS.App.UI.ViewModels.Training.Trail
{
    /// <summary>
    /// Each command is backed by a protected Execute method. Those methods are the points a
    /// subclass can reuse or call, together with the virtual InitializeCommands.
    /// </summary>
    public class TrailDetailPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Used to turn a failed operation status into a message for the user.
        /// </summary>
        protected readonly IMessageService _messageService;
        /// <summary>
        /// The remote services are held as Lazy, so each one is only resolved when a command first
        /// reads its Value.
        /// </summary>
        protected readonly Lazy<ITrainingTrailInscriptionRemoteService> _trainingTrailInscriptionRemoteService;
        protected readonly Lazy<ITrainingTrailRemoteService> _trainingTrailRemoteService;
        protected readonly Lazy<ITrainingTrailItemRemoteService> _trainingTrailItemRemoteService;
        protected readonly Lazy<WebViewUrlInterceptorFactory> _urlInterceptorFactory;
        /// <summary>
        /// Assigned only through the Training property, and in this class only by
        /// RefreshTrainingData.
        /// </summary>
        private TrainingTrailDTO training;
        /// <summary>
        /// Rebuilt on each refresh, so any loaded items and open states of the previous steps are
        /// dropped.
        /// </summary>
        private IEnumerable<TrainingTrailStepModel> trailSteps;
        private IEnumerable<TrainingResourceDTO> othersResources;
        private bool hasOthersResources;
        private bool isOthersResourcesOpened;
        /// <summary>
        /// Switches between a light and a dark hex color as the external resources menu closes and
        /// opens.
        /// </summary>
        private Color pageBackgroundColor;
        private DelegateCommand initializePageCommand;
        private DelegateCommand headerActionCommand;
        private DelegateCommand saveInscriptionCommand;
        private DelegateCommand deleteInscriptionCommand;
        private DelegateCommand toggleExternalResourcesMenuCommand;
        private DelegateCommand<TrainingResourceDTO> openExternalResourcesCommand;
        private DelegateCommand<TrainingTrailStepModel> toggleTrailStepMenuCommand;
        private DelegateCommand<TrainingTrailItemDTO> openTrainingTrailStepItemCommand;
        private DelegateCommand<TrainingTrailStepModel> getMoreButtonCommand;

        public TrainingTrailDTO Training
        {
            get => training;
            set
            {
                // object.Equals skips the notification when the same instance is assigned again.
                if (object.Equals(training, value))
                    return;

                training = value;
                OnPropertyChanged(nameof(Training));
            }
        }

        public IEnumerable<TrainingTrailStepModel> TrailSteps
        {
            get => trailSteps;
            set
            {
                if (object.Equals(trailSteps, value))
                    return;

                trailSteps = value;
                OnPropertyChanged(nameof(TrailSteps));
            }
        }

        public IEnumerable<TrainingResourceDTO> OthersResources
        {
            get => othersResources;
            set
            {
                if (object.Equals(othersResources, value))
                    return;

                othersResources = value;
                OnPropertyChanged(nameof(OthersResources));
            }
        }

        public bool HasOthersResources
        {
            get => hasOthersResources;
            set
            {
                if (hasOthersResources == value)
                    return;

                hasOthersResources = value;
                OnPropertyChanged(nameof(HasOthersResources));
            }
        }

        public bool IsOthersResourcesOpened
        {
            get => isOthersResourcesOpened;
            set
            {
                if (isOthersResourcesOpened == value)
                    return;

                isOthersResourcesOpened = value;
                OnPropertyChanged(nameof(IsOthersResourcesOpened));
            }
        }

        public Color PageBackgroundColor
        {
            get => pageBackgroundColor;
            set
            {
                if (pageBackgroundColor == value)
                    return;

                pageBackgroundColor = value;
                OnPropertyChanged(nameof(PageBackgroundColor));
            }
        }

        /// <summary>
        /// A plain auto-property that raises no change notification. It starts as true and nothing
        /// in this class changes it.
        /// </summary>
        public bool HasGetMoreButton { get; set; } = true;

        /// <summary>
        /// Dependencies the class does not use itself are passed straight to the base view model.
        /// </summary>
        public TrailDetailPageViewModel(
            Lazy<IConnectivityService> connectivityService,
            IDialogService dialogService,
            Lazy<IDownloadService> downloadService,
            IMessageService messageService,
            INavigationService navigationService,
            Lazy<INotificationSentService> notificationSentService,
            IPushNotificationService pushNotificationService,
            Lazy<ITrainingTrailInscriptionRemoteService> trainingTrailInscriptionRemoteService,
            Lazy<ITrainingTrailRemoteService> trainingTrailRemoteService,
            Lazy<ITrainingTrailItemRemoteService> trainingTrailItemRemoteService,
            Lazy<WebViewUrlInterceptorFactory> urlInterceptorFactory,
            Lazy<IAppContext> appContext)
            : base(connectivityService, dialogService, downloadService, navigationService, notificationSentService, pushNotificationService, appContext)
        {
            _messageService = messageService;
            _trainingTrailInscriptionRemoteService = trainingTrailInscriptionRemoteService;
            _trainingTrailRemoteService = trainingTrailRemoteService;
            _trainingTrailItemRemoteService = trainingTrailItemRemoteService;
            _urlInterceptorFactory = urlInterceptorFactory;

            // The starting color is the same one the resources toggle sets when the menu closes,
            // so page and menu start out in agreement.
            PageBackgroundColor = Color.FromHex("#EEEEEE");
            // The commands are built here so that every command property is set before any binding
            // reads it. Because InitializeCommands is virtual, an override in a subclass runs
            // before that subclass's constructor body.
            InitializeCommands();
        }

        #region Commands
        public DelegateCommand InitializePageCommand
        {
            get => initializePageCommand;
            protected set
            {
                if (object.Equals(initializePageCommand, value))
                    return;

                initializePageCommand = value;
                OnPropertyChanged(nameof(InitializePageCommand));
            }
        }

        public DelegateCommand HeaderActionCommand
        {
            get => headerActionCommand;
            protected set
            {
                if (object.Equals(headerActionCommand, value))
                    return;

                headerActionCommand = value;
                OnPropertyChanged(nameof(HeaderActionCommand));
            }
        }

        public DelegateCommand SaveInscriptionCommand
        {
            get => saveInscriptionCommand;
            protected set
            {
                if (object.Equals(saveInscriptionCommand, value))
                    return;

                saveInscriptionCommand = value;
                OnPropertyChanged(nameof(SaveInscriptionCommand));
            }
        }

        public DelegateCommand DeleteInscriptionCommand
        {
            get => deleteInscriptionCommand;
            protected set
            {
                if (object.Equals(deleteInscriptionCommand, value))
                    return;

                deleteInscriptionCommand = value;
                OnPropertyChanged(nameof(DeleteInscriptionCommand));
            }
        }

        public DelegateCommand ToggleExternalResourcesMenuCommand
        {
            get => toggleExternalResourcesMenuCommand;
            protected set
            {
                if (object.Equals(toggleExternalResourcesMenuCommand, value))
                    return;

                toggleExternalResourcesMenuCommand = value;
                OnPropertyChanged(nameof(ToggleExternalResourcesMenuCommand));
            }
        }

        public DelegateCommand<TrainingResourceDTO> OpenExternalResourcesCommand
        {
            get => openExternalResourcesCommand;
            protected set
            {
                if (object.Equals(openExternalResourcesCommand, value))
                    return;

                openExternalResourcesCommand = value;
                OnPropertyChanged(nameof(OpenExternalResourcesCommand));
            }
        }

        public DelegateCommand<TrainingTrailStepModel> ToggleTrailStepMenuCommand
        {
            get => toggleTrailStepMenuCommand;
            protected set
            {
                if (object.Equals(toggleTrailStepMenuCommand, value))
                    return;

                toggleTrailStepMenuCommand = value;
                OnPropertyChanged(nameof(ToggleTrailStepMenuCommand));
            }
        }

        public DelegateCommand<TrainingTrailItemDTO> OpenTrainingTrailStepItemCommand
        {
            get => openTrainingTrailStepItemCommand;
            protected set
            {
                if (object.Equals(openTrainingTrailStepItemCommand, value))
                    return;

                openTrainingTrailStepItemCommand = value;
                OnPropertyChanged(nameof(OpenTrainingTrailStepItemCommand));
            }
        }

        public DelegateCommand<TrainingTrailStepModel> GetMoreButtonCommand
        {
            get => getMoreButtonCommand;
            protected set
            {
                if (object.Equals(getMoreButtonCommand, value))
                    return;

                getMoreButtonCommand = value;
                OnPropertyChanged(nameof(GetMoreButtonCommand));
            }
        }


        /// <summary>
        /// Each Execute method is wrapped with the base class's CreateCommand. The generic forms
        /// pass the bound item through as the command parameter.
        /// </summary>
        protected virtual void InitializeCommands()
        {
            InitializePageCommand = CreateCommand(ExecuteInitializePageCommand);
            HeaderActionCommand = CreateCommand(ExecuteHeaderActionCommand);
            SaveInscriptionCommand = CreateCommand(ExecuteSaveInscriptionCommand);
            DeleteInscriptionCommand = CreateCommand(ExecuteDeleteInscriptionCommand);
            ToggleExternalResourcesMenuCommand = CreateCommand(ExecuteToggleExternalResourcesMenuCommand);
            OpenExternalResourcesCommand = CreateCommand<TrainingResourceDTO>(ExecuteOpenExternalResourcesCommand);
            ToggleTrailStepMenuCommand = CreateCommand<TrainingTrailStepModel>(ExecuteToggleTrailStepMenuCommand);
            OpenTrainingTrailStepItemCommand = CreateCommand<TrainingTrailItemDTO>(ExecuteOpenTrainingTrailStepItemCommand);
            GetMoreButtonCommand = CreateCommand<TrainingTrailStepModel>(ExecuteGetMoreButtonCommand);
        }
        #endregion

        #region Lifecycle methods
        /// <summary>
        /// The base handling runs first. The initialize command is then started and reads the
        /// navigation parameters through _navigationParameters.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            InitializePageCommand.Execute();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Works out a number from how many items the step already shows: the count divided by 10,
        /// rounded up. For example, 25 items give 2.5, which floors to 2, and the remainder 5
        /// raises it to 3. 20 items give exactly 2, and 0 items give 0. That number is the third
        /// argument to ListAsync.
        /// </summary>
        protected async Task ExecuteGetMoreButtonCommand(TrainingTrailStepModel value, CancellationToken cancellationToken = default)
        {
            var get = (decimal)value.Items.Count() / 10;
            var modulo = value.Items.Count() % 10;
            var getFloor = Math.Floor(get);

            // Flooring a whole number leaves it unchanged, so this is true exactly when the count
            // is not a multiple of 10, which is what rounds the result up.
            if (Math.Floor((decimal)modulo) != 0)
                getFloor++;

            var items = await _trainingTrailItemRemoteService.Value.ListAsync(Training.ClassId, value.Data.Id, (int)getFloor);

            // If the call fails or returns no data, a message is shown and the step's current
            // Items are left as they were.
            if (items.Status == OperationResultStatus.Success && items.Data != null)
            {
                // The already shown DTOs come first and the fetched ones follow. No check for
                // duplicates is made.
                var itemsToList = value.Items.Select(x => x.Data).Concat(items.Data.Data).ToList();

                // The new items are appended after the ones already shown. Index, Position,
                // IsFirst and IsLast are computed over the whole combined list, so Index
                // continues from the items already shown.
                value.Items = itemsToList.Select((x, i) => new ListData<TrainingTrailItemDTO>
                {
                    Data = x,
                    Index = i,
                    Position = i + 1,
                    IsFirst = i == 0,
                    IsLast = i == itemsToList.Count - 1
                });
            }
            else
            {
                await _messageService.ValidateOperationStatusAndShowMessage(items.Status);
            }
        }

        /// <summary>
        /// Three sources can supply the class id, read in this order: the hash, a training DTO and
        /// a plain classId. A later one overwrites an earlier one, so a hash giving 5 and a classId
        /// parameter of 8 end with 8.
        /// </summary>
        protected async Task ExecuteInitializePageCommand(CancellationToken cancellationToken)
        {
            // Zero stands for "no id found", since only a positive id starts a reload.
            var classId = 0;

            // A hash is parsed remotely into the trail's class id, as the item page does.
            var hash = _navigationParameters["hash"] as string;
            if (hash != null)
            {
                var hashResult = await _trainingTrailRemoteService.Value.ParseHashValues(hash, cancellationToken);
                // The ContainsKey test leaves the id at 0 when the key is absent, and "== true"
                // also covers Data being null.
                if (hashResult.Status == OperationResultStatus.Success && hashResult.Data?.ContainsKey("classId") == true)
                    classId = hashResult.Data["classId"];
            }

            if (_navigationParameters["training"] != null)
            {
                // A value of any type other than TrainingDTO is ignored, and the id found so far
                // is kept.
                if (_navigationParameters["training"] is TrainingDTO trainingToModule)
                    classId = trainingToModule.ClassId;
            }

            if (_navigationParameters["classId"] != null)
            {
                if (_navigationParameters["classId"] is int getClassId)
                    classId = getClassId;
            }

            // Any positive id reloads the trail and ends initialization, whatever data the page
            // already holds.
            if (classId > 0)
            {
                await RefreshTrainingData(classId, cancellationToken);
                return;
            }

            // No id and no trail loaded earlier leaves the page with nothing to show, so it
            // navigates back.
            if (this.Training == null)
            {
                await _navigationService.GoBackAsync();
                return;
            }

            // A missing vmOrigin becomes an empty string so that the comparison below cannot
            // throw.
            var getVMOrigin = _navigationParameters["vmOrigin"]?.ToString() ?? "";

            // Only a return from the trail item page reloads the current trail. Other returns keep
            // Training and the steps as they are, including loaded items and open states.
            if (getVMOrigin == nameof(TrailItemPageViewModel))
            {
                await RefreshTrainingData(this.Training.ClassId, cancellationToken);
            }
        }

        /// <summary>
        /// The checks run in order and the first one that matches wins. An inaccessible trail with
        /// pending prerequisites always goes to the prerequisites page, even if its status would
        /// otherwise ask for an inscription. An inaccessible trail with no pending prerequisites
        /// and neither waiting status does nothing.
        /// </summary>
        protected async Task ExecuteHeaderActionCommand(CancellationToken cancellationToken)
        {
            if (!Training.IsAccessible && Training.HasPendingPrerequisites)
            {
                var parameters = new NavigationParameters
                {
                    { "trail", Training }
                };

                await _navigationService.NavigateAsync<TrainingPrerequisitesPage>(parameters);
                return;
            }

            if (Training.Status == TrainingStatus.WaitingRegister)
            {
                var inscriptionAlert = await _dialogService.ConfirmAsync
                    (Expressions.PageTrainingDetailAlertInscriptionTitle, Expressions.PageTrainingDetailAlertInscriptionSave);

                if (inscriptionAlert.Status == DialogResultStatus.OK)
                {
                    // The save command is queued on the main thread and not awaited, so the header
                    // action finishes before the save and the refresh that follows it.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        SaveInscriptionCommand.Execute();
                    });
                }

                return;
            }

            // While the inscription waits for approval, the header action offers to delete it.
            if (Training.Status == TrainingStatus.WaitingApproval)
            {
                var confirmAlert = await _dialogService.ConfirmAsync
                    (Expressions.PageTrainingDetailAlertInscriptionTitle, Expressions.PageTrainingDetailAlertInscriptionDelete);

                if (confirmAlert.Status == DialogResultStatus.OK)
                {
                    // As with the save, the delete is queued on the main thread and not awaited.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        DeleteInscriptionCommand.Execute();
                    });
                }

                return;
            }

            // Reached only when the status is neither of the waiting ones.
            if (Training.IsAccessible)
            {
                await TryNavigateToLatestItem(Training.ClassId, cancellationToken);
            }
        }

        protected async Task ExecuteSaveInscriptionCommand(CancellationToken cancellationToken)
        {
            // The trail is reloaded only when the call succeeds and returns true. Otherwise the
            // method ends and shows nothing to the user.
            var result = await _trainingTrailInscriptionRemoteService.Value.SaveAsync(Training.Id, Training.ClassId, cancellationToken);

            if (result.Status == OperationResultStatus.Success && result.Data == true)
            {
                await RefreshTrainingData(Training.ClassId, cancellationToken);
            }
        }

        protected async Task ExecuteDeleteInscriptionCommand(CancellationToken cancellationToken)
        {
            // The same rule applies as for saving: only a successful true result reloads the
            // trail.
            var result = await _trainingTrailInscriptionRemoteService.Value.DeleteAsync(Training.Id, Training.ClassId, cancellationToken);

            if (result.Status == OperationResultStatus.Success && result.Data == true)
            {
                await RefreshTrainingData(Training.ClassId, cancellationToken);
            }
        }

        protected void ExecuteToggleExternalResourcesMenuCommand()
        {
            IsOthersResourcesOpened = !IsOthersResourcesOpened;
            // The open menu darkens the page, and closing it restores the starting color.
            PageBackgroundColor = IsOthersResourcesOpened ? Color.FromHex("#303030") : Color.FromHex("#EEEEEE");
        }

        protected async Task ExecuteOpenExternalResourcesCommand(TrainingResourceDTO value, CancellationToken cancellationToken)
        {
            // RefreshTrainingData keeps only resources with a non-blank Link, so any resource
            // listed on the page has a link to hand to the interceptor.
            await _urlInterceptorFactory.Value.Create(value.Link).Navigate(_navigationService);
        }

        /// <summary>
        /// Items are fetched only while the step has none, so the first open loads them and later
        /// toggles only flip IsOpened.
        /// </summary>
        protected async Task ExecuteToggleTrailStepMenuCommand(TrainingTrailStepModel value, CancellationToken cancellationToken)
        {
            if (!value.Items.Any())
            {
                var getItemsByStepId = await _trainingTrailItemRemoteService.Value.ListAsync(Training.ClassId, value.Data.Id);

                if (getItemsByStepId.Status == OperationResultStatus.Success && getItemsByStepId.Data != null)
                {
                    // TotalItems takes the count reported by the service, which can differ from
                    // how many items come back in this call.
                    value.TotalItems = getItemsByStepId.Data.Count;

                    var itemsToList = getItemsByStepId.Data.Data.ToList();

                    // Index and Position are the zero-based and one-based place of each DTO in the
                    // fetched list. IsFirst and IsLast are found by comparing it with the list's
                    // ends.
                    value.Items = itemsToList.Select(x => new ListData<TrainingTrailItemDTO>
                    {
                        Data = x,
                        Index = itemsToList.IndexOf(x),
                        Position = itemsToList.IndexOf(x) + 1,
                        IsFirst = itemsToList.FirstOrDefault() == x,
                        IsLast = itemsToList.LastOrDefault() == x
                    });
                }
                else
                {
                    // The step still toggles after a failed fetch, so it opens with no items and
                    // the next toggle will try again.
                    await _messageService.ValidateOperationStatusAndShowMessage(getItemsByStepId.Status);
                }
            }

            // The flip comes after the load, so a step that opens already has its first items in
            // place.
            value.IsOpened = !value.IsOpened;
        }

        protected async Task ExecuteOpenTrainingTrailStepItemCommand(TrainingTrailItemDTO value, CancellationToken cancellationToken)
        {
            await ValidatePrerequisitesAndNavigateToTrailItemPage
                (Training.ClassId, value);
        }

        /// <summary>
        /// On success, Training is replaced and every step starts closed, with no items and a
        /// TotalItems of 0, so its items load on the next toggle. On failure, a message is shown
        /// and the earlier Training and steps are kept.
        /// </summary>
        protected async Task RefreshTrainingData(int trailClassId, CancellationToken cancellationToken)
        {
            var getResult = await _trainingTrailRemoteService.Value.GetAsync(trailClassId, cancellationToken);

            if (getResult.Status == OperationResultStatus.Success && getResult.Data != null)
            {
                Training = getResult.Data;
                TrailSteps = Training.Steps.Select((value, index) => new TrainingTrailStepModel
                {
                    Data = value,
                    Items = Enumerable.Empty<ListData<TrainingTrailItemDTO>>(),
                    Position = index + 1,
                    IsOpened = false,
                    TotalItems = 0
                });

                // Resources with blank links are filtered out. A null resource list gives null
                // here, and HasOthersResources then ends up false.
                OthersResources = Training.OthersResources?.Where(x => !string.IsNullOrWhiteSpace(x.Link));
                HasOthersResources = OthersResources?.Any() ?? false;
                return;
            }

            await _messageService.ValidateOperationStatusAndShowMessage(getResult.Status);
        }

        /// <summary>
        /// Only a successful call with a positive item id goes on to the authorization check.
        /// </summary>
        protected async Task TryNavigateToLatestItem(int trailClassId, CancellationToken cancellationToken)
        {
            var getResult = await _trainingTrailItemRemoteService.Value.GetLatestActvityAsync(trailClassId, cancellationToken);

            // Ok, navigate to item
            if (getResult.Status == OperationResultStatus.Success && getResult.Data > 0)
            {
                await TryNavigateToTrailItemPage(trailClassId, getResult.Data, cancellationToken);
                return;
            }

            // A successful call that returns no positive id also ends up here and passes the
            // success status on.
            await CancelNavigationToTrailItemAndShowMessage(getResult.Status);
        }

        /// <summary>
        /// A null Prerequisites list counts as none. A single prerequisite that is not approved or
        /// not concluded is enough to send the user to the prerequisites page with the item.
        /// </summary>
        protected async Task ValidatePrerequisitesAndNavigateToTrailItemPage(int trailClassId, TrainingTrailItemDTO trailItem, CancellationToken cancellationToken = default)
        {
            if ((trailItem.Prerequisites?.Where(x => x.Approved == false || x.Concluded == false)?.Any()) ?? false)
            {
                var parameters = new NavigationParameters
                {
                    { "trailItem", trailItem }
                };

                await _navigationService
                    .NavigateAsync<TrainingPrerequisitesPage>(parameters);

                return;
            }

            await TryNavigateToTrailItemPage(trailClassId, trailItem.Id, cancellationToken);
        }

        /// <summary>
        /// With a positive item id, the server is asked whether access is allowed. A blank answer
        /// means the user may go to the item, and a non-blank answer is shown as a warning. Without
        /// a positive id, the method navigates at once and the item page only receives the class
        /// id.
        /// </summary>
        protected async Task TryNavigateToTrailItemPage(int trailClassId, int? trailItemId = default(int?), CancellationToken cancellationToken = default)
        {
            if (trailItemId.HasValue && trailItemId > 0)
            {
                // Verify if user is authorized to access this latest item
                var getUnauthorizedMessageResult = await _trainingTrailItemRemoteService.Value.GetUnauthorizedMessageAsync(trailClassId, trailItemId.Value);

                // Ok, navigate to item
                if (getUnauthorizedMessageResult.Status == OperationResultStatus.Success)
                {
                    // A blank message is read as "no restriction", so the item page opens.
                    if (string.IsNullOrWhiteSpace(getUnauthorizedMessageResult.Data))
                    {
                        await NavigateToTrailItemPage(Training.ClassId, trailItemId);
                        return;
                    }

                    // The server's own text goes to the user as a custom message in place of the
                    // generic error.
                    await CancelNavigationToTrailItemAndShowMessage(getUnauthorizedMessageResult.Status, getUnauthorizedMessageResult.Data);

                    return;
                }

                // Fail to get unauthorized message
                await CancelNavigationToTrailItemAndShowMessage(getUnauthorizedMessageResult.Status);

                return;
            }

            await NavigateToTrailItemPage(Training.ClassId, trailItemId);
        }

        /// <summary>
        /// The class id is always passed. The item id is added only when it is positive, so a null
        /// or zero id opens the item page with the class id alone.
        /// </summary>
        protected async Task NavigateToTrailItemPage(int trailClassId, int? trailItemId = default(int?))
        {
            var parameters = new NavigationParameters
            {
                { "trailClassId", trailClassId }
            };

            if (trailItemId.HasValue && trailItemId > 0)
            {
                parameters.Add("trailItemId", trailItemId);
            }

            await _navigationService.NavigateAsync<TrailItemPage>(parameters);
        }

        /// <summary>
        /// A non-blank custom message is shown as-is in a warning alert. Otherwise the status goes
        /// to the message service, with the generic error title and the trail alert text as further
        /// arguments.
        /// </summary>
        protected async Task CancelNavigationToTrailItemAndShowMessage(OperationResultStatus status, string customMessage = "")
        {
            if (!string.IsNullOrWhiteSpace(customMessage))
            {
                await _dialogService
                    .AlertAsync(Expressions.DialogGenericTitleWarning, customMessage, Expressions.Ok);

                return;
            }

            await _messageService.ValidateOperationStatusAndShowMessage(status, Expressions.GenericError, Expressions.PageTrainingTrailAlertError);
        }
        #endregion
    }
}
