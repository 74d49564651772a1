/*
 * Prepares the prerequisites page for a course, a trail or a trail item, whichever objects arrive
 * in the navigation parameters, and lets the user open the trail of a trail prerequisite. On
 * navigation, the prerequisite list of each present parameter is wrapped in ListData entries
 * carrying its index, one-based position and first/last flags for the view. The navigate command
 * opens the trail detail page for the prerequisite's class when its class id is positive;
 * otherwise it shows a not-inscribed alert.
 */
using System.Threading;
using System.Threading.Tasks;
using LMS.App.Domain.Contracts.UI;
using LMS.App.DTO.Training.Course;
using LMS.App.DTO.Training.Trail;
using LMS.App.UI.Models;
using LMS.App.UI.ViewModels.Base;
using LMS.App.UI.Views.Training.Trail;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Infrastructure.MVVM;
using LMS.App.UI.I18N;

namespace LMS.App.UI.ViewModels.Training
{
    public class TrainingPrerequisitesPageViewModel : BaseViewModel
    {
        //readonly dependency injection properties
        protected readonly IMessageService _messageService;
        //writeable properties
        IEnumerable<ListData<TrainingCoursePrerequisiteDTO>> _coursePrerequisites;
        IEnumerable<ListData<TrainingTrailPreRequisiteDTO>> _trailPrerequisites;
        IEnumerable<ListData<TrainingTrailItemPreRequisiteDTO>> _trailItemsPrerequisites;
        //writeable commands
        DelegateCommand<TrainingTrailPreRequisiteDTO> _navigateToTrailCommand;


        //initialization methods
        public TrainingPrerequisitesPageViewModel(
            Lazy<IConnectivityService> connectivityService,
            IDialogService dialogService,
            Lazy<IDownloadService> downloadService,
            IMessageService messageService,
            INavigationService navigationService,
            Lazy<INotificationSentService> notificationSentService,
            IPushNotificationService pushNotificationService,
            Lazy<IAppContext> appContext)
                : base(connectivityService, dialogService, downloadService, navigationService, notificationSentService, pushNotificationService, appContext)
        {
            //dependency injection
            _messageService = messageService;

            //commands initialization
            InitializeCommands();
        }

        //initialization of writeable properties
        public IEnumerable<ListData<TrainingCoursePrerequisiteDTO>> CoursePrerequisites
        {
            get => _coursePrerequisites;
            set => SetProperty(ref _coursePrerequisites, value);
        }
        public IEnumerable<ListData<TrainingTrailPreRequisiteDTO>> TrailPrerequisites
        {
            get => _trailPrerequisites;
            set => SetProperty(ref _trailPrerequisites, value);
        }
        public IEnumerable<ListData<TrainingTrailItemPreRequisiteDTO>> TrailItemsPrerequisites
        {
            get => _trailItemsPrerequisites;
            set => SetProperty(ref _trailItemsPrerequisites, value);
        }

        //initialization of writeable commands
        public DelegateCommand<TrainingTrailPreRequisiteDTO> NavigateToTrailCommand
        {
            get => _navigateToTrailCommand;
            protected set => SetProperty(ref _navigateToTrailCommand, value);
        }


        //methods
        protected virtual void InitializeCommands()
        {
            NavigateToTrailCommand = CreateCommand<TrainingTrailPreRequisiteDTO>(ExecuteNavigateToTrailCommand);
        }
        /// <summary>
        /// Each of the three keys is optional and handled on its own. A key that is missing or
        /// holds another type leaves its property as it was, and a null prerequisite list sets the
        /// property to null.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            //call base event
            base.OnNavigatedTo(parameters);

            //validate course prerequisites and safe parse
            if (parameters.ContainsKey("course") && parameters["course"] is TrainingCourseDTO course)
            {
                // The list is materialized first so that Count is known for IsLast. Three
                // prerequisites give positions 1, 2 and 3, with IsFirst on index 0 and IsLast on
                // index 2; an empty list gives an empty sequence.
                var coursePrerequisites = course.Prerequisites?.ToList();
                // Select is deferred, so the ListData objects are built anew each time the bound
                // sequence is enumerated.
                CoursePrerequisites = coursePrerequisites?.Select((value, index) => new ListData<TrainingCoursePrerequisiteDTO>
                {
                    Data = value,
                    Index = index,
                    Position = index + 1,
                    IsFirst = index == 0,
                    IsLast = index == coursePrerequisites.Count - 1
                });
            }

            //validate trail prerequisites and safe parse
            if (parameters.ContainsKey("trail") && parameters["trail"] is TrainingTrailDTO trail)
            {
                // Reads the nested PrerequisitesStates of the trail; a null at either level leaves
                // TrailPrerequisites null.
                var trailPrerequisites = trail.Prerequisites?.PrerequisitesStates?.ToList();
                TrailPrerequisites = trailPrerequisites?.Select((value, index) => new ListData<TrainingTrailPreRequisiteDTO>
                {
                    Data = value,
                    Index = index,
                    Position = index + 1,
                    IsFirst = index == 0,
                    IsLast = index == trailPrerequisites.Count - 1
                });
            }

            //validate trail item prerequisites and safe parse
            if (parameters.ContainsKey("trailItem") && parameters["trailItem"] is TrainingTrailItemDTO trailItem)
            {
                // The same wrapping as for courses, applied to the trail item's own prerequisite
                // list.
                var trailItemsPrerequisites = trailItem.Prerequisites?.ToList();
                TrailItemsPrerequisites = trailItemsPrerequisites?.Select((value, index) => new ListData<TrainingTrailItemPreRequisiteDTO>
                {
                    Data = value,
                    Index = index,
                    Position = index + 1,
                    IsFirst = index == 0,
                    IsLast = index == trailItemsPrerequisites.Count - 1
                });
            }
        }



        /// <summary>
        /// A PrerequisiteClassId of zero or below means there is no class to open. In that case the
        /// alert names the prerequisite through the PageTrainingPrerequisitesNotInscribedAlert
        /// format string instead of navigating.
        /// </summary>
        protected async Task ExecuteNavigateToTrailCommand(TrainingTrailPreRequisiteDTO value, CancellationToken cancellationToken)
        {
            //if prerequisite is inscribed in class of trail, process to navigate
            if (value.PrerequisiteClassId > 0)
            {
                //initialize parameters and include item
                var parameters = new NavigationParameters();
                // TrailDetailPage receives only the class id, not the prerequisite object.
                parameters.Add("classId", value.PrerequisiteClassId);

                //navigate until train details page
                await _navigationService.NavigateAsync<TrailDetailPage>(parameters);
            }
            else
            {
                //warn that participant is not inscribed
                await _dialogService.AlertAsync(Expressions.DialogGenericTitleWarning, String.Format(Expressions.PageTrainingPrerequisitesNotInscribedAlert, value.PrerequisiteName), string.Empty);
            }
        }
    }
}
