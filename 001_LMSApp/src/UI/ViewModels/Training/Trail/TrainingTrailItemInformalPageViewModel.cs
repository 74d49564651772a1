/*
 * Shows one informal training-trail item and lets the user mark it as done. On navigation the page
 * command reads class, trail and item ids plus the item itself from the navigation parameters,
 * then asks the item remote service whether the item is already completed. Image, play button, map
 * and label properties are all derived from the item's type and are re-announced whenever Item
 * changes. Completing is a two-step flow: the warn command asks for confirmation, then the
 * complete command calls the remote service and shows either a success alert or a status message.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.Domain.Contracts.DistributedServices.Training.Trail;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.UI;
using LMS.App.DTO.Training.Trail;
using LMS.App.UI.ViewModels.Base;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;

namespace LMS.App.UI.ViewModels.Training.Trail
{
    public class TrainingTrailItemInformalPageViewModel : BaseViewModel
    {
        /// <summary>
        /// HTML page holding a full-size Google Maps embed iframe with pointer events switched off;
        /// {0} is the query slot, filled with the URL-encoded item address by Address.
        /// </summary>
        public const string MAPS_BASE_URL = "<html style=\"pointer-events: none; width: 100%; height: 100%; padding: 0; margin: 0;\"><body style=\"width: 100%; height: 100%; padding: 0; margin: 0;\"><iframe src=\"https://maps.google.com/maps?q={0}&t=&z=17&ie=UTF8&iwloc=&output=embed\" frameborder=\"0\" scrolling=\"no\" marginheight=\"0\" marginwidth=\"0\" style=\"width: 100%; height: 100%;\"></iframe></body></html>";

        protected readonly IMessageService _messageService;
        /// <summary>
        /// Lazy, so the remote services are resolved only on first use of .Value, in initialization
        /// or completion.
        /// </summary>
        protected readonly Lazy<ITrainingTrailItemRemoteService> _trainingTrailItemRemoteService;
        protected readonly Lazy<ITrainingTrailRemoteService> _trainingTrailRemoteService;

        private int _classId;
        private int _trailId;
        private int _itemId;
        private TrainingTrailItemInformalDTO _item;
        private bool _isCompleted;
        private DelegateCommand _initializePageCommand;
        private DelegateCommand<string> _openUrlCommand;
        private DelegateCommand _warnCompleteItemCommand;
        private DelegateCommand _completeItemCommand;

        public int ClassId
        {
            get => _classId;
            set
            {
                if (_classId == value)
                    return;

                _classId = value;
                OnPropertyChanged(nameof(ClassId));
            }
        }

        public int TrailId
        {
            get => _trailId;
            set
            {
                if (_trailId == value)
                    return;

                _trailId = value;
                OnPropertyChanged(nameof(TrailId));
            }
        }

        public int ItemId
        {
            get => _itemId;
            set
            {
                if (_itemId == value)
                    return;

                _itemId = value;
                OnPropertyChanged(nameof(ItemId));
            }
        }

        public TrainingTrailItemInformalDTO Item
        {
            get => _item;
            set
            {
                // Notifications go out for every derived property as well as Item, because
                // HasImage, HasMap, Address, HasPlayButton and DescriptionLabel are computed from
                // Item and have no setters of their own.
                if (Equals(_item, value))
                    return;

                _item = value;
                OnPropertyChanged(nameof(HasImage));
                OnPropertyChanged(nameof(HasMap));
                OnPropertyChanged(nameof(Address));
                OnPropertyChanged(nameof(HasPlayButton));
                OnPropertyChanged(nameof(DescriptionLabel));
                OnPropertyChanged(nameof(Item));
            }
        }

        /// <summary>
        /// Only set from a successful remote answer; after a failed check it keeps its previous
        /// value, which is false on a fresh instance.
        /// </summary>
        public bool IsCompleted
        {
            get => _isCompleted;
            set
            {
                if (_isCompleted == value)
                    return;

                _isCompleted = value;
                OnPropertyChanged(nameof(IsCompleted));
            }
        }

        /// <summary>
        /// False when Item is null, since every comparison against the null-propagated type fails;
        /// true for the Link, Book and Video types.
        /// </summary>
        public bool HasImage => Item?.Type == Domain.Enum.Training.Trail.TrainingTrailItemInformalType.Link
                                || Item?.Type == Domain.Enum.Training.Trail.TrainingTrailItemInformalType.Book
                                || Item?.Type == Domain.Enum.Training.Trail.TrainingTrailItemInformalType.Video;

        public bool HasMap => Item?.Type == Domain.Enum.Training.Trail.TrainingTrailItemInformalType.Visitation;

        public bool HasPlayButton => Item?.Type == Domain.Enum.Training.Trail.TrainingTrailItemInformalType.Video;

        /// <summary>
        /// Null unless the item is a visitation. For an address such as "Main St 10", UrlEncode
        /// gives "Main+St+10", which is placed into the iframe query.
        /// </summary>
        public HtmlWebViewSource Address => (!HasMap) ? null :
            new HtmlWebViewSource { Html = string.Format(MAPS_BASE_URL, System.Web.HttpUtility.UrlEncode(Item?.Address)) };

        /// <summary>
        /// Book and Video items get the synopsis caption; every other type, and a null Item, gets
        /// the description caption.
        /// </summary>
        public string DescriptionLabel => Item?.Type == Domain.Enum.Training.Trail.TrainingTrailItemInformalType.Book
                || Item?.Type == Domain.Enum.Training.Trail.TrainingTrailItemInformalType.Video
            ? I18N.Expressions.PageTrainingTrailItemInformalSynopsis
            : I18N.Expressions.PageTrainingTrailItemInformalDescription;

        public TrainingTrailItemInformalPageViewModel(Lazy<IConnectivityService> connectivityService,
            IDialogService dialogService, Lazy<IDownloadService> downloadService,
            IMessageService messageService, INavigationService navigationService,
            Lazy<INotificationSentService> notificationSentService, IPushNotificationService pushNotificationService,
            Lazy<ITrainingTrailItemRemoteService> trainingTrailItemRemoteService,
            Lazy<ITrainingTrailRemoteService> trainingTrailRemoteService, Lazy<IAppContext> appContext)
            : base(connectivityService, dialogService, downloadService, navigationService, notificationSentService,
                pushNotificationService, appContext)
        {
            _messageService = messageService;
            _trainingTrailItemRemoteService = trainingTrailItemRemoteService;
            _trainingTrailRemoteService = trainingTrailRemoteService;

            // InitializeCommands is virtual and runs from this constructor, so a subclass override
            // executes before that subclass's own constructor body.
            InitializeCommands();
        }

        public DelegateCommand InitializePageCommand
        {
            get => _initializePageCommand;
            protected set
            {
                if (Equals(_initializePageCommand, value))
                    return;

                _initializePageCommand = value;
                OnPropertyChanged(nameof(InitializePageCommand));
            }
        }

        public DelegateCommand<string> OpenUrlCommand
        {
            get => _openUrlCommand;
            protected set
            {
                if (Equals(_openUrlCommand, value))
                    return;

                _openUrlCommand = value;
                OnPropertyChanged(nameof(OpenUrlCommand));
            }
        }

        public DelegateCommand WarnCompleteItemCommand
        {
            get => _warnCompleteItemCommand;
            protected set
            {
                if (Equals(_warnCompleteItemCommand, value))
                    return;

                _warnCompleteItemCommand = value;
                OnPropertyChanged(nameof(WarnCompleteItemCommand));
            }
        }

        public DelegateCommand CompleteItemCommand
        {
            get => _completeItemCommand;
            protected set
            {
                if (Equals(_completeItemCommand, value))
                    return;

                _completeItemCommand = value;
                OnPropertyChanged(nameof(CompleteItemCommand));
            }
        }

        /// <summary>
        /// Command handlers are wrapped through the base class's CreateCommand; the command
        /// properties have protected setters so subclasses can replace them.
        /// </summary>
        protected virtual void InitializeCommands()
        {
            InitializePageCommand = CreateCommand(ExecuteInitializePageCommand);
            OpenUrlCommand = CreateCommand<string>(ExecuteOpenUrlCommand);
            WarnCompleteItemCommand = CreateCommand(ExecuteWarnCompleteItemCommandAsync);
            CompleteItemCommand = CreateCommand(ExecuteCompleteItemCommandAsync);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Initialization runs on every arrival at the page, after the base class has handled
            // the parameters.
            InitializePageCommand.Execute();
        }

        protected async Task ExecuteInitializePageCommand(CancellationToken cancellationToken)
        {
            // All four parameters must be present with these exact types; if any is missing or has
            // a different type, none of the properties are updated from this navigation.
            if (_navigationParameters["classId"] is int classId
                && _navigationParameters["trailId"] is int trailId
                && _navigationParameters["itemId"] is int itemId
                && _navigationParameters["informalItem"] is TrainingTrailItemInformalDTO item)
            {
                ClassId = classId;
                TrailId = trailId;
                ItemId = itemId;
                Item = item;

                // The completion state is fetched only after the item has been assigned, so the
                // page can render its content while this call is pending.
                var isCompletedResult = await _trainingTrailItemRemoteService.Value.IsCompletedAsync(classId, itemId, cancellationToken);
                if (isCompletedResult.Status == Domain.Enum.OperationResultStatus.Success)
                    IsCompleted = isCompletedResult.Data;

                return;
            }

            // With no usable parameters, the page stays only if an earlier navigation already
            // filled a positive class id, a positive item id and an item; otherwise it navigates
            // back.
            if (ClassId <= 0 || ItemId <= 0 || Item == null)
            {
                await _navigationService.GoBackAsync();
            }
        }

        /// <summary>
        /// Opens the value only when it is not blank and Uri.TryCreate accepts it as a relative or
        /// absolute URI; any other input is silently ignored.
        /// </summary>
        protected void ExecuteOpenUrlCommand(string value)
        {
            if (!(String.IsNullOrWhiteSpace(value) || !Uri.TryCreate(value, UriKind.RelativeOrAbsolute, out Uri uriResult)))
                Device.OpenUri(uriResult);
        }

        protected async Task ExecuteWarnCompleteItemCommandAsync(CancellationToken cancellationToken)
        {
            // The user must confirm with OK; any other dialog result leaves the item untouched.
            var result = await _dialogService.ConfirmAsync(
                I18N.Expressions.DialogGenericTitleWarning,
                I18N.Expressions.PageTrainingTrailItemInformalCompleteAlertWarn);

            if (result.Status == Domain.Enum.UI.DialogResultStatus.OK)
                Device.BeginInvokeOnMainThread(() => CompleteItemCommand.Execute());
        }

        protected async Task ExecuteCompleteItemCommandAsync(CancellationToken cancellationToken)
        {
            // Uses the ids stored during initialization; if initialization never succeeded these
            // are still zero.
            var completeResult = await _trainingTrailItemRemoteService.Value.CompleteInformalItemAsync(ClassId, TrailId, ItemId, cancellationToken);
            // Both conditions are needed: a successful call whose data is false is treated as not
            // completed and falls through to the status message.
            if (completeResult.Status == Domain.Enum.OperationResultStatus.Success && completeResult.Data)
            {
                IsCompleted = true;

                await _dialogService.AlertAsync(
                    I18N.Expressions.DialogGenericTitleWarning,
                    I18N.Expressions.PageTrainingTrailItemInformalCompleteAlertSuccess,
                    I18N.Expressions.Ok);
            }
            else
            {
                // The raw status is passed on, so a successful status with false data also reaches
                // the message service.
                await _messageService.ValidateOperationStatusAndShowMessage(completeResult.Status);
            }
        }
    }
}
