/*
 * Backs a training filter page that collects a search text, a category, one training status and
 * one progress status, then sends them back to the page it was opened from. The constructor builds
 * the two option lists before any navigation, so OnNavigatedTo can mark the incoming status values
 * as selected. The training type received on the first navigation is kept and passed on when the
 * category picker is opened. The two toggle handlers allow at most one selected item per list and
 * derive the filter value from the selected flags. The filter button returns every choice,
 * including nulls, with an "isFiltering" flag set to true.
 */
using LMS.App.UI.ViewModels.Base;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.Domain.Contracts.UI;
using Prism.Navigation;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using LMS.App.Domain.Entities.UI;
using Prism.Commands;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Enum.Training;
using LMS.App.DTO.Training;
using System.Linq;
using LMS.App.UI.Views.Training;
using LMS.App.Infrastructure.MVVM;

namespace LMS.App.UI.ViewModels.Training
{
    using I18N = LMS.App.UI.I18N.Expressions;

    public class TrainingFilterPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Set only on the first navigation that leaves it null; later arrivals, such as a return
        /// from the category picker, keep the first value because of the null-coalescing
        /// assignment.
        /// </summary>
        private TrainingType? _type;

        private IEnumerable<SelectListValue<TrainingStatus>> _status;
        /// <summary>
        /// The setter only notifies when the whole list is replaced; per-item selection changes go
        /// through each item's IsSelected instead.
        /// </summary>
        public IEnumerable<SelectListValue<TrainingStatus>> Status { get => _status; set { if (Equals(_status, value)) return; _status = value; OnPropertyChanged(nameof(Status)); } }

        private IEnumerable<SelectListValue<TrainingProgressStatus>> _progressStatus;
        public IEnumerable<SelectListValue<TrainingProgressStatus>> ProgressStatus { get => _progressStatus; set { if (Equals(_progressStatus, value)) return; _progressStatus = value; OnPropertyChanged(nameof(ProgressStatus)); } }

        private string _filterText;
        public string FilterText { get => _filterText; set { if (string.Equals(_filterText, value, StringComparison.Ordinal)) return; _filterText = value; OnPropertyChanged(nameof(FilterText)); } }

        private TrainingCategoryDTO _filterCategory;
        /// <summary>
        /// Also raises a change for FilterCategoryText, because that text is derived from this
        /// value.
        /// </summary>
        public TrainingCategoryDTO FilterCategory { get => _filterCategory; set { if (Equals(_filterCategory, value)) return; _filterCategory = value; OnPropertyChanged(nameof(FilterCategoryText)); OnPropertyChanged(nameof(FilterCategory)); } }

        private TrainingStatus? _filterStatus;
        public TrainingStatus? FilterStatus { get => _filterStatus; set { if (Equals(_filterStatus, value)) return; _filterStatus = value; OnPropertyChanged(nameof(FilterStatus)); } }

        private TrainingProgressStatus? _filterProgressStatus;
        public TrainingProgressStatus? FilterProgressStatus { get => _filterProgressStatus; set { if (Equals(_filterProgressStatus, value)) return; _filterProgressStatus = value; OnPropertyChanged(nameof(FilterProgressStatus)); } }

        /// <summary>
        /// Falls back to the localized no-selection text when no category is set.
        /// </summary>
        public string FilterCategoryText { get => FilterCategory?.Name ?? I18N.PageTrainingFilterCategoriesNoSelection; }

        public TrainingFilterPageViewModel(Lazy<IConnectivityService> connectivityService,
            IDialogService dialogService,
            Lazy<IDownloadService> downloadService,
            INavigationService navigationService,
            Lazy<INotificationSentService> notificationSentService,
            IPushNotificationService pushNotificationService,
            Lazy<IAppContext> appContext)
            : base(connectivityService, dialogService, downloadService, navigationService, notificationSentService, pushNotificationService, appContext)
        {
            // Only these three statuses can be chosen; OnNavigatedTo relies on an incoming status
            // matching one of them.
            Status = new List<SelectListValue<TrainingStatus>> {
                new SelectListValue<TrainingStatus> { Text = I18N.ModelTrainingStatusRegistered, Value = TrainingStatus.Registered },
                new SelectListValue<TrainingStatus> { Text = I18N.ModelTrainingStatusWaitingRegister, Value = TrainingStatus.WaitingRegister },
                new SelectListValue<TrainingStatus> { Text = I18N.ModelTrainingStatusWaitingApproval, Value = TrainingStatus.WaitingApproval },
            };

            ProgressStatus = new List<SelectListValue<TrainingProgressStatus>> {
                new SelectListValue<TrainingProgressStatus> { Text = I18N.ModelTrainingProgressStatusNotStarted, Value = TrainingProgressStatus.NotStarted },
                new SelectListValue<TrainingProgressStatus> { Text = I18N.ModelTrainingProgressStatusInProgress, Value = TrainingProgressStatus.InProgress },
                new SelectListValue<TrainingProgressStatus> { Text = I18N.ModelTrainingProgressStatusCompleted, Value = TrainingProgressStatus.Completed },
                new SelectListValue<TrainingProgressStatus> { Text = I18N.ModelTrainingProgressStatusApproved, Value = TrainingProgressStatus.Approved },
                new SelectListValue<TrainingProgressStatus> { Text = I18N.ModelTrainingProgressStatusFailed, Value = TrainingProgressStatus.Failed }
            };

            // The backing fields already start as null, so these setters return early and raise no
            // change notification.
            FilterText = null;
            FilterCategory = null;
            FilterStatus = null;
            FilterProgressStatus = null;

            InitializeCommands();
        }

        #region Commands

        private DelegateCommand _selectFilterCategoryCommand;
        public DelegateCommand SelectFilterCategoryCommand { get => _selectFilterCategoryCommand; protected set { if (Equals(_selectFilterCategoryCommand, value)) return; _selectFilterCategoryCommand = value; OnPropertyChanged(nameof(SelectFilterCategoryCommand)); } }

        private DelegateCommand<SelectListValue<TrainingStatus>> _selectFilterStatusCommand;
        public DelegateCommand<SelectListValue<TrainingStatus>> SelectFilterStatusCommand { get => _selectFilterStatusCommand; protected set { if (Equals(_selectFilterStatusCommand, value)) return; _selectFilterStatusCommand = value; OnPropertyChanged(nameof(SelectFilterStatusCommand)); } }

        private DelegateCommand<SelectListValue<TrainingProgressStatus>> _selectFilterProgressStatusCommand;
        public DelegateCommand<SelectListValue<TrainingProgressStatus>> SelectFilterProgressStatusCommand { get => _selectFilterProgressStatusCommand; protected set { if (Equals(_selectFilterProgressStatusCommand, value)) return; _selectFilterProgressStatusCommand = value; OnPropertyChanged(nameof(SelectFilterProgressStatusCommand)); } }

        private DelegateCommand _filterButtonCommand;
        public DelegateCommand FilterButtonCommand { get => _filterButtonCommand; protected set { if (Equals(_filterButtonCommand, value)) return; _filterButtonCommand = value; OnPropertyChanged(nameof(FilterButtonCommand)); } }

        /// <summary>
        /// Virtual and called from the constructor, so an override runs before any derived
        /// constructor body.
        /// </summary>
        protected virtual void InitializeCommands()
        {
            SelectFilterCategoryCommand = CreateCommand(ExecuteSelectFilterCategoryCommand);
            SelectFilterStatusCommand = CreateCommand<SelectListValue<TrainingStatus>>(ExecuteSelectFilterStatusCommand);
            SelectFilterProgressStatusCommand = CreateCommand<SelectListValue<TrainingProgressStatus>>(ExecuteSelectFilterProgressStatusCommand);
            FilterButtonCommand = CreateCommand(ExecuteFilterButtonCommand);
        }

        #endregion

        #region Navigation

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // The first navigation must supply "type"; after that, the parameter is not read
            // again.
            _type = _type ?? (TrainingType)parameters["type"];

            // Text is only applied when present, so a navigation without "text" keeps the current
            // value.
            if (parameters["text"] != null)
            {
                FilterText = parameters["text"].ToString();
            }

            // Uses ContainsKey rather than a null check, so an explicit null "category" clears the
            // current category.
            if (parameters.ContainsKey("category"))
            {
                FilterCategory = (TrainingCategoryDTO)parameters["category"];
            }

            // The "is" check skips values of another type; a matching status must exist in Status,
            // otherwise First throws.
            if (parameters["status"] != null && parameters["status"] is TrainingStatus)
            {
                FilterStatus = (TrainingStatus)parameters["status"];
                // Sets the flag directly, so an option already marked from an earlier navigation
                // stays marked alongside this one.
                Status.Where(x => x.Value == FilterStatus).First().IsSelected = true;
            }

            // Same rule as for status: the value must be one of the five progress options listed
            // in the constructor.
            if (parameters["progressStatus"] != null && parameters["progressStatus"] is TrainingProgressStatus)
            {
                FilterProgressStatus = (TrainingProgressStatus)parameters["progressStatus"];
                ProgressStatus.Where(x => x.Value == FilterProgressStatus).First().IsSelected = true;
            }
        }

        #endregion

        #region Executables

        protected async Task ExecuteSelectFilterCategoryCommand(CancellationToken cancellationToken)
        {
            var navigationParameters = new NavigationParameters();
            // The stored type is sent under the key "trainingType", not the "type" key it arrived
            // under.
            navigationParameters.Add("trainingType", _type);

            await _navigationService.NavigateAsync<TrainingFilterCategoryPage>(navigationParameters);
        }

        /// <summary>
        /// Works as a single choice that can be turned off. Example: with Registered selected,
        /// tapping WaitingApproval clears every flag, selects WaitingApproval and sets FilterStatus
        /// to WaitingApproval; tapping WaitingApproval again only clears it, leaving FilterStatus
        /// null.
        /// </summary>
        protected void ExecuteSelectFilterStatusCommand(SelectListValue<TrainingStatus> value)
        {
            if (!value.IsSelected)
            {
                foreach (var v in Status)
                {
                    v.IsSelected = false;
                }

                value.IsSelected = true;
            }
            else
            {
                value.IsSelected = false;
            }

            // The filter value is read back from the flags rather than taken from the argument, so
            // deselecting gives null.
            FilterStatus = Status.Where(x => x.IsSelected).FirstOrDefault()?.Value;
        }

        /// <summary>
        /// Same toggle rule as the status handler, applied to the progress options.
        /// </summary>
        protected void ExecuteSelectFilterProgressStatusCommand(SelectListValue<TrainingProgressStatus> value)
        {
            if (!value.IsSelected)
            {
                foreach (var v in ProgressStatus)
                {
                    v.IsSelected = false;
                }

                value.IsSelected = true;
            }
            else
            {
                value.IsSelected = false;
            }

            // Null when no progress option is selected.
            FilterProgressStatus = ProgressStatus.Where(x => x.IsSelected).FirstOrDefault()?.Value;
        }

        /// <summary>
        /// Every key is added even when its value is null, so the receiving page can tell a cleared
        /// filter apart from one that was never sent.
        /// </summary>
        protected async Task ExecuteFilterButtonCommand(CancellationToken cancellationToken)
        {
            var navigationParameters = new NavigationParameters();
            navigationParameters.Add("isFiltering", true);
            navigationParameters.Add("text", FilterText);
            navigationParameters.Add("category", FilterCategory);
            navigationParameters.Add("status", FilterStatus);
            navigationParameters.Add("progressStatus", FilterProgressStatus);

            // Returns to the previous page and hands it the filter choices in the navigation
            // parameters.
            await _navigationService.GoBackAsync(navigationParameters);
        }

        #endregion
    }
}
