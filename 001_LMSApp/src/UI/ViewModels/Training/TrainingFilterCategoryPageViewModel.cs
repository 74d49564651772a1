/*
 * Loads the training categories for the training type passed in on navigation, shows them with a
 * synthetic "select all" entry first, and returns the user's choice to the previous page.
 * OnNavigatedTo stores the "trainingType" parameter and then runs the initialize command, which
 * asks the remote service for the categories of the current user and that type. The Categories
 * setter also raises ShowNoCategoriesMessage, so the empty-state message follows the list.
 * Choosing a category goes back with a "category" parameter, which is null for the "all" entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.Domain.Contracts.DistributedServices.Training;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.UI;
using LMS.App.Domain.Enum.Training;
using LMS.App.DTO;
using LMS.App.DTO.Training;
using LMS.App.UI.I18N;
using LMS.App.UI.ViewModels.Base;
using Prism.Commands;
using Prism.Navigation;

namespace LMS.App.UI.ViewModels.Training
{
    public class TrainingFilterCategoryPageViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Set in OnNavigatedTo before the load runs, because the remote query reads it.
        /// </summary>
        private TrainingType _trainingType;

        #endregion

        #region Dependencies

        protected readonly IMessageService _messageService;
        /// <summary>
        /// Lazy, so the remote service is resolved only when the first load runs.
        /// </summary>
        protected readonly Lazy<ITrainingCategoryRemoteService> _trainingCategoryRemoteService;

        #endregion

        #region Properties

        private IEnumerable<TrainingCategoryDTO> _categories = default;
        public IEnumerable<TrainingCategoryDTO> Categories
        {
            get => this._categories;
            set
            {
                // object.Equals on two sequences compares references unless the type overrides
                // Equals, so assigning any newly built sequence always notifies.
                if (object.Equals(this._categories, value))
                    return;

                this._categories = value;
                OnPropertyChanged(nameof(ShowNoCategoriesMessage));
                OnPropertyChanged(nameof(Categories));
            }
        }

        /// <summary>
        /// Null means nothing has loaded yet, so the message stays hidden until a load yields an
        /// empty sequence.
        /// </summary>
        public bool ShowNoCategoriesMessage => this.Categories != null && !this.Categories.Any();

        #endregion

        #region Ctor

        public TrainingFilterCategoryPageViewModel(
            Lazy<IConnectivityService> connectivityService,
            IDialogService dialogService,
            Lazy<IDownloadService> downloadService,
            IMessageService messageService,
            INavigationService navigationService,
            Lazy<INotificationSentService> notificationSentService,
            IPushNotificationService pushNotificationService,
            Lazy<ITrainingCategoryRemoteService> trainingCategoryRemoteService,
            Lazy<IAppContext> appContext)
            : base(
                  connectivityService,
                  dialogService,
                  downloadService,
                  navigationService,
                  notificationSentService,
                  pushNotificationService,
                  appContext)
        {
            this._messageService = messageService;
            this._trainingCategoryRemoteService = trainingCategoryRemoteService;
            // Runs in the constructor so the commands exist before any binding or navigation uses
            // them; a derived override of this virtual method runs before the derived constructor
            // body.
            InitializeCommands();
        }

        #endregion

        #region Commands

        private DelegateCommand _initializePageCommand;
        public DelegateCommand InitializePageCommand
        {
            get => this._initializePageCommand;
            protected set
            {
                if (object.Equals(this._initializePageCommand, value))
                    return;

                this._initializePageCommand = value;
                OnPropertyChanged(nameof(InitializePageCommand));
            }
        }

        private DelegateCommand<TrainingCategoryDTO> _selectCategoryCommand;
        public DelegateCommand<TrainingCategoryDTO> SelectCategoryCommand
        {
            get => this._selectCategoryCommand;
            protected set
            {
                if (object.Equals(this._selectCategoryCommand, value))
                    return;

                this._selectCategoryCommand = value;
                OnPropertyChanged(nameof(SelectCategoryCommand));
            }
        }

        protected virtual void InitializeCommands()
        {
            this.InitializePageCommand = base.CreateCommand(this.ExecuteInitializePageCommand);
            this.SelectCategoryCommand = this.CreateCommand<TrainingCategoryDTO>(this.ExecuteSelectCategoryCommand);
        }

        #endregion

        #region Life cycle

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The parameter must be present and hold a boxed TrainingType; unboxing null or
            // another type throws.
            this._trainingType = (TrainingType)parameters["trainingType"];
            // Must follow the assignment above, since the load query reads _trainingType.
            this.InitializePageCommand.Execute();
        }

        #endregion

        #region Execute delegates

        protected async Task ExecuteInitializePageCommand(CancellationToken cancellationToken)
        {
            var result = await this._trainingCategoryRemoteService.Value.ListAsync(
                this._appContext.Value.User.UserSystemLegacyId, 
                this._trainingType, 
                cancellationToken);

            if (result.Status == Domain.Enum.OperationResultStatus.Success && result.Data != null)
            {
                // result.Data.Data is the category list inside the response payload; a null list
                // here would throw on Any.
                if (result.Data.Data.Any())
                {
                    // Id 0 marks the "all" entry; ExecuteSelectCategoryCommand turns any Id of 0
                    // or less into a null category, meaning no filter.
                    var catAll = new TrainingCategoryDTO
                    {
                        Id = 0,
                        Name = Expressions.PageTrainingFilterCategorySelectAll
                    };

                    // Only the remote items are sorted, so "all" stays first: remote "Sales",
                    // "Admin" gives [All, Admin, Sales].
                    Categories = new List<TrainingCategoryDTO> { catAll }
                        .Concat(result.Data.Data.OrderBy(x => x.Name));
                }
                else
                {
                    // An empty sequence rather than null, so ShowNoCategoriesMessage becomes true.
                    Categories = Enumerable.Empty<TrainingCategoryDTO>();
                }
            }
            else
            {
                // On failure Categories keeps its previous value and only a message is shown.
                await this._messageService.ValidateOperationStatusAndShowMessage(
                    result.Status,
                    Expressions.GenericError,
                    Expressions.PageTrainingFilterCategoryLoadingError);
            }

            // After a failed first load Categories is still null; turning it into an empty
            // sequence shows the empty-state message instead of a blank page.
            Categories = Categories ?? Enumerable.Empty<TrainingCategoryDTO>();
            RaisePropertyChanged(nameof(ShowNoCategoriesMessage));
        }

        protected async Task ExecuteSelectCategoryCommand(
            TrainingCategoryDTO value,
            CancellationToken cancellationToken)
        {
            NavigationParameters parameters = new NavigationParameters();
            // null or Id 0 sends a null "category"; a category with Id 5 is sent as the DTO
            // itself.
            parameters.Add("category", value?.Id > 0 ? value : null);

            await this._navigationService.GoBackAsync(parameters);
        }

        #endregion
    }
}
