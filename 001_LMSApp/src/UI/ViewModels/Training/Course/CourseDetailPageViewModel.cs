/*
 * Drives the course detail page. It works out which course and class to show from the navigation
 * parameters, loads the course from the remote course service and exposes its topics and external
 * resources for binding. The header action picks one step from the course state: showing
 * prerequisites, confirming and then saving or deleting an inscription, or opening the classroom.
 * Each successful inscription change is followed by a reload through RefreshTrainingData, the only
 * method here that sets Training, Topics and the resource lists. Classroom and resource links open
 * through web view interceptors built by a factory.
 */
namespace LMS.App.UI.ViewModels.Training.Course
{
	#region Using Directives

	using LMS.App.Domain;
	using LMS.App.Domain.Contracts.Application.Core;
	using LMS.App.Domain.Contracts.DistributedServices.Training.Course;
	using LMS.App.Domain.Contracts.DistributedServices.Training.Trail;
	using LMS.App.Domain.Contracts.Infrastructure.Context;
	using LMS.App.Domain.Contracts.Application.Notification;
	using LMS.App.Domain.Contracts.UI;
	using LMS.App.Domain.Enum.Training;
	using LMS.App.DTO.Training;
	using LMS.App.DTO.Training.Course;
	using LMS.App.Infrastructure.MVVM;
	using LMS.App.UI.Helpers;
	using LMS.App.UI.I18N;
	using LMS.App.UI.Models;
	using LMS.App.UI.ViewModels.Base;
	using LMS.App.UI.Views;
	using LMS.App.UI.Views.Training;
	using LMS.App.UI.Views.Training.Course;
	using Prism.Commands;
	using Prism.Navigation;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;
	using System.Threading.Tasks;
	using Xamarin.Forms;
	using LMS.App.Domain.Enum.UI;
	using LMS.App.Domain.Enum;

	#endregion Using Directives

	public class CourseDetailPageViewModel : BaseViewModel
	{
		#region Services

		protected readonly IMessageService _messageService;
		protected readonly Lazy<ITrainingCourseInscriptionRemoteService> _trainingCourseInscriptionRemoteService;
		protected readonly Lazy<ITrainingCourseRemoteService> _trainingCourseRemoteService;
		protected readonly Lazy<ITrainingTrailRemoteService> _trainingTrailRemoteService;
		protected readonly Lazy<WebViewUrlInterceptorFactory> _urlInterceptorFactory;

		#endregion Services

		#region Attributes & Properties

		private TrainingCourseDTO training;
		/// <summary>
		/// Current course. It is null until the first successful load, and
		/// ExecuteInitializePageCommand checks that to decide whether to go back.
		/// </summary>
		public TrainingCourseDTO Training
		{
			get { return training; }
			set
			{
				if (Object.Equals(training, value) == false)
				{
					training = value;
					OnPropertyChanged();
				}
			}
		}

		/// <summary>
		/// Topics wrapped with their position in the list; built by RefreshTrainingData.
		/// </summary>
		private IEnumerable<ListData<TrainingCourseTopicDTO>> topics;
		public IEnumerable<ListData<TrainingCourseTopicDTO>> Topics
		{
			get { return topics; }
			set
			{
				if (Object.Equals(topics, value) == false)
				{
					topics = value;
					OnPropertyChanged();
				}
			}
		}

		private bool hasTopics;
		/// <summary>
		/// Kept in step with Topics by RefreshTrainingData. It is false when the course has no
		/// topics or the list is null.
		/// </summary>
		public bool HasTopics
		{
			get { return hasTopics; }
			set
			{
				if (hasTopics != value)
				{
					hasTopics = value;
					OnPropertyChanged();
				}
			}
		}

		private IEnumerable<TrainingResourceDTO> othersResources;
		/// <summary>
		/// Holds only the resources whose link is not blank; see RefreshTrainingData.
		/// </summary>
		public IEnumerable<TrainingResourceDTO> OthersResources
		{
			get { return othersResources; }
			set
			{
				if (Object.Equals(othersResources, value) == false)
				{
					othersResources = value;
					OnPropertyChanged();
				}
			}
		}

		private bool hasOthersResources;
		public bool HasOthersResources
		{
			get { return hasOthersResources; }
			set
			{
				if (hasOthersResources != value)
				{
					hasOthersResources = value;
					OnPropertyChanged();
				}
			}
		}

		private bool isOthersResourcesOpened;
		/// <summary>
		/// Flipped by ToggleExternalResourcesMenuCommand and starts false.
		/// </summary>
		public bool IsOthersResourcesOpened
		{
			get { return isOthersResourcesOpened; }
			set
			{
				if (isOthersResourcesOpened != value)
				{
					isOthersResourcesOpened = value;
					OnPropertyChanged();
				}
			}
		}

		private Color mainLighterColor;
		public Color MainLighterColor
		{
			get { return mainLighterColor; }
			protected set
			{
				if (mainLighterColor != value)
				{
					mainLighterColor = value;
					OnPropertyChanged();
				}
			}
		}

		#endregion Attributes & Properties

		#region Constructors

		public CourseDetailPageViewModel(
			Lazy<IConnectivityService> connectivityService,
			IDialogService dialogService,
			Lazy<IDownloadService> downloadService,
			IMessageService messageService,
			INavigationService navigationService,
			Lazy<INotificationSentService> notificationSentService,
			IPushNotificationService pushNotificationService,
			Lazy<ITrainingCourseInscriptionRemoteService> trainingCourseInscriptionRemoteService,
			Lazy<ITrainingCourseRemoteService> trainingCourseRemoteService,
			Lazy<ITrainingTrailRemoteService> trainingTrailRemoteService,
			Lazy<WebViewUrlInterceptorFactory> urlInterceptorFactory,
			Lazy<IAppContext> appContext)
			: base(connectivityService, dialogService, downloadService, navigationService, notificationSentService, pushNotificationService, appContext)
		{
			this._messageService = messageService;
			this._trainingCourseInscriptionRemoteService = trainingCourseInscriptionRemoteService;
			this._trainingCourseRemoteService = trainingCourseRemoteService;
			this._trainingTrailRemoteService = trainingTrailRemoteService;
			this._urlInterceptorFactory = urlInterceptorFactory;

			// Requires a Color resource named MainColor in the application resources, and the cast
			// fails if the resource is anything else. Channels are doubles between 0 and 1, so a
			// red of 0.4 becomes 0.6, while the product for any channel above about 0.67 passes 1.
			var mainColor = (Color)Xamarin.Forms.Application.Current.Resources["MainColor"];
			this.MainLighterColor = Color.FromRgb(mainColor.R * 1.5, mainColor.G * 1.5, mainColor.B * 1.5);

			this.InitializeCommands();
		}

		#endregion Constructors

		#region Commands

		private DelegateCommand initializePageCommand;
		public DelegateCommand InitializePageCommand
		{
			get { return this.initializePageCommand; }
			protected set
			{
				if (Object.Equals(this.initializePageCommand, value) == false)
				{
					this.initializePageCommand = value;
					this.OnPropertyChanged();
				}
			}
		}

		private DelegateCommand headerActionCommand;
		public DelegateCommand HeaderActionCommand
		{
			get { return this.headerActionCommand; }
			protected set
			{
				if (Object.Equals(this.headerActionCommand, value) == false)
				{
					this.headerActionCommand = value;
					this.OnPropertyChanged();
				}
			}
		}

		private DelegateCommand saveInscriptionCommand;
		public DelegateCommand SaveInscriptionCommand
		{
			get { return this.saveInscriptionCommand; }
			protected set
			{
				if (Object.Equals(this.saveInscriptionCommand, value) == false)
				{
					this.saveInscriptionCommand = value;
					this.OnPropertyChanged();
				}
			}
		}


		private DelegateCommand deleteInscriptionCommand;
		public DelegateCommand DeleteInscriptionCommand
		{
			get { return this.deleteInscriptionCommand; }
			protected set
			{
				if (Object.Equals(this.deleteInscriptionCommand, value) == false)
				{
					this.deleteInscriptionCommand = value;
					this.OnPropertyChanged();
				}
			}
		}

		private DelegateCommand toggleExternalResourcesMenuCommand;
		public DelegateCommand ToggleExternalResourcesMenuCommand
		{
			get { return this.toggleExternalResourcesMenuCommand; }
			protected set
			{
				if (Object.Equals(this.toggleExternalResourcesMenuCommand, value) == false)
				{
					this.toggleExternalResourcesMenuCommand = value;
					this.OnPropertyChanged();
				}
			}
		}

		private DelegateCommand<TrainingResourceDTO> openExternalResourcesCommand;
		public DelegateCommand<TrainingResourceDTO> OpenExternalResourcesCommand
		{
			get { return this.openExternalResourcesCommand; }
			protected set
			{
				if (Object.Equals(this.openExternalResourcesCommand, value) == false)
				{
					this.openExternalResourcesCommand = value;
					this.OnPropertyChanged();
				}
			}
		}

		private DelegateCommand<TrainingCourseTopicDTO> openTrainingCourseTopicCommand;
		public DelegateCommand<TrainingCourseTopicDTO> OpenTrainingCourseTopicCommand
		{
			get { return this.openTrainingCourseTopicCommand; }
			protected set
			{
				if (Object.Equals(this.openTrainingCourseTopicCommand, value) == false)
				{
					this.openTrainingCourseTopicCommand = value;
					this.OnPropertyChanged();
				}
			}
		}

		#endregion Commands

		#region Command Initializers

		/// <summary>
		/// Virtual and called from the constructor, so an override runs before a derived
		/// constructor body.
		/// </summary>
		protected virtual void InitializeCommands()
		{
			this.InitializePageCommand = this.CreateCommand(ExecuteInitializePageCommand);
			this.HeaderActionCommand = this.CreateCommand(ExecuteHeaderActionCommand);
			this.SaveInscriptionCommand = this.CreateCommand(ExecuteSaveInscriptionCommand);
			this.DeleteInscriptionCommand = this.CreateCommand(ExecuteDeleteInscriptionCommand);
			this.ToggleExternalResourcesMenuCommand = this.CreateCommand(ExecuteToggleExternalResourcesMenuCommand);
			this.OpenExternalResourcesCommand = this.CreateCommand<TrainingResourceDTO>(ExecuteOpenExternalResourcesCommand);
			this.OpenTrainingCourseTopicCommand = this.CreateCommand<TrainingCourseTopicDTO>(ExecuteOpenTrainingCourseTopicCommand);
		}

		#endregion Command Initializers

		#region Events Overriden

		public override void OnNavigatedTo(INavigationParameters parameters)
		{
			base.OnNavigatedTo(parameters);

			// Runs the whole initialisation again on each navigation to the page, including
			// returns from other pages.
			this.InitializePageCommand.Execute();
		}

		#endregion Events Overriden

		#region Command Executors

		protected async Task ExecuteInitializePageCommand(CancellationToken cancellationToken)
		{
			// Both ids start at 0. A courseId that is still 0 after all sources are read means no
			// course was identified.
			long courseId = 0, courseClassId = 0;

			// A hash is first parsed remotely. Its legacyCourseId and legacyClassId become
			// courseId and classId parameters, which the checks below then read like any others.
			var hash = this._navigationParameters["hash"] as string;
			if (hash != null)
			{
				var hashResult = await this._trainingTrailRemoteService.Value.ParseHashValues(hash, cancellationToken);
				if (hashResult.Status == OperationResultStatus.Success)
				{
					if (hashResult.Data?.Any() ?? false)
					{
						if (hashResult.Data.ContainsKey("legacyCourseId"))
							this._navigationParameters.Add("courseId", hashResult.Data["legacyCourseId"]);
						if (hashResult.Data.ContainsKey("legacyClassId"))
							this._navigationParameters.Add("classId", hashResult.Data["legacyClassId"]);
					}
				}
			}
			// Sources are read in order and later ones win. A TrainingDTO in training sets both
			// ids, then courseId and classId override them. For example, training Id 10 with
			// ClassId 3 plus a courseId of 12 gives course 12, class 3.
			if (this._navigationParameters["training"] != null)
			{
				var training = this._navigationParameters["training"] as TrainingDTO;
				if (training != null)
				{
					courseId = training.Id;
					courseClassId = training.ClassId;
				}
			}
			if (this._navigationParameters["courseId"] != null)
			{
				var value = this._navigationParameters["courseId"];
				// Only a boxed int matches this pattern. A long or string value leaves courseId as
				// it was set above.
				if (value is int legacyCourseId)
					courseId = legacyCourseId;
			}
			if (this._navigationParameters["classId"] != null)
			{
				var value = this._navigationParameters["classId"];
				if (value is int legacyClassId)
					courseClassId = legacyClassId;
			}

			// With no id, the page goes back only when nothing was loaded before, so a return to
			// an already loaded page keeps its data.
			if (courseId > 0)
				await RefreshTrainingData(courseId, courseClassId, cancellationToken);
			else if (this.Training == null)
				await _navigationService.GoBackAsync();

			// A webViewClosed parameter holding any bool value, true or false, reloads the course
			// already shown, using that course's own ids.
			if (this._navigationParameters["webViewClosed"] != null && this._navigationParameters["webViewClosed"] is bool webViewClosed)
				await RefreshTrainingData(this.Training.Id, this.Training.ClassId, cancellationToken);
		}

		protected async Task ExecuteHeaderActionCommand(CancellationToken cancellationToken)
		{
			// Checks run in this order and only the first match acts. Pending prerequisites open a
			// modal prerequisites page, WaitingRegister asks to save an inscription,
			// WaitingApproval asks to delete it, and otherwise an accessible course opens the
			// classroom. A course matching none of these does nothing.
			if (this.Training.IsAccessible == false && this.Training.HasPendingPrerequisites == true)
			{
				var parameters = new NavigationParameters();
				parameters.Add("course", this.Training);

				await this._navigationService.NavigateAsync<TrainingPrerequisitesPage>(parameters, useModalNavigation: true);
			}
			else if (this.Training.Status == TrainingStatus.WaitingRegister)
			{
				// Only an OK result leads on to the command.
				var confirmDialog = await _dialogService.ConfirmAsync(Expressions.PageTrainingDetailAlertInscriptionTitle, Expressions.PageTrainingDetailAlertInscriptionSave, "", "");
				if (confirmDialog.Status == DialogResultStatus.OK)
					Device.BeginInvokeOnMainThread(delegate
					{
						// Queued on the main thread instead of awaited, so this method returns
						// before the inscription is sent.
						this.SaveInscriptionCommand.Execute();
					});
			}
			else if (this.Training.Status == TrainingStatus.WaitingApproval)
			{
				var confirmDialog = await _dialogService.ConfirmAsync(Expressions.PageTrainingDetailAlertInscriptionTitle, Expressions.PageTrainingDetailAlertInscriptionDelete, "", "");
				if (confirmDialog.Status == DialogResultStatus.OK)
					Device.BeginInvokeOnMainThread(delegate
					{
						this.DeleteInscriptionCommand.Execute();
					});
			}
			else if (this.Training.IsAccessible)
				await NavigateToClassroom(this.Training.ClassroomUrl);
		}

		protected async Task ExecuteSaveInscriptionCommand(CancellationToken cancellationToken)
		{
			// The class id is sent only when PreInscriptionType is exactly "class", and any other
			// value sends null. The page reloads only when the call succeeds and returns true.
			var operation = await this._trainingCourseInscriptionRemoteService.Value.SaveAsync(this.Training.Id, this.Training.PreInscriptionType == "class" ? (long?)this.Training.ClassId : null, this.Training.IsWaitingQueue, cancellationToken);
			if (operation.Status == OperationResultStatus.Success && operation.Data)
				await RefreshTrainingData(this.Training.Id, this.Training.ClassId, cancellationToken);
		}

		protected async Task ExecuteDeleteInscriptionCommand(CancellationToken cancellationToken)
		{
			// Uses the same class id rule as the save. A successful true result reloads the course
			// so its status is refreshed.
			var operation = await this._trainingCourseInscriptionRemoteService.Value.DeleteAsync(this.Training.Id, this.Training.PreInscriptionType == "class" ? (long?)this.Training.ClassId : null, cancellationToken);
			if (operation.Status == OperationResultStatus.Success && operation.Data)
				await RefreshTrainingData(this.Training.Id, this.Training.ClassId, cancellationToken);
		}

		protected void ExecuteToggleExternalResourcesMenuCommand()
		{
			this.IsOthersResourcesOpened = !this.IsOthersResourcesOpened;
		}

		protected async Task ExecuteOpenExternalResourcesCommand(TrainingResourceDTO value, CancellationToken cancellationToken)
		{
			// The factory builds an interceptor for the resource link, and that interceptor
			// performs the navigation. Resources listed in OthersResources always have a non-blank
			// link.
			await this._urlInterceptorFactory.Value.Create(value.Link).Navigate(this._navigationService);
		}

		protected async Task ExecuteOpenTrainingCourseTopicCommand(TrainingCourseTopicDTO value, CancellationToken cancellationToken)
		{
			// Opens the classroom at the chosen topic by passing the topic id to
			// NavigateToClassroom.
			await NavigateToClassroom(this.Training.ClassroomUrl, value.Id);
		}

		#endregion Command Executors

		#region Functions

		protected async Task RefreshTrainingData(long courseId, long courseClassId, CancellationToken cancellationToken)
		{
			// On failure or null data, the current Training and lists are kept and only a message
			// is shown.
			var operation = await this._trainingCourseRemoteService.Value.GetAsync(courseId, courseClassId, cancellationToken);
			if (operation.Status == OperationResultStatus.Success && operation.Data != null)
			{
				this.Training = operation.Data;
				// Select is deferred, so Topics is a query that runs again on each enumeration.
				// Each topic gets a 0-based Index and a 1-based Position. With three topics the
				// positions are 1, 2 and 3, and only index 2 has IsLast.
				this.Topics = this.Training.Topics?.Select((value, index) => new ListData<TrainingCourseTopicDTO>
				{
					Data = value,
					Index = index,
					Position = index + 1,
					IsFirst = index == 0,
					IsLast = index == this.Training.Topics.Count() - 1
				});
				this.HasTopics = this.Topics?.Any() ?? false;
				// Blank or whitespace links are dropped, so HasOthersResources is false when every
				// resource lacks a link.
				this.OthersResources = this.Training.OthersResources?.Where(x => !String.IsNullOrWhiteSpace(x.Link));
				this.HasOthersResources = this.OthersResources?.Any() ?? false;
			}
			else
				await _messageService.ValidateOperationStatusAndShowMessage(operation.Status);
		}

		/// <summary>
		/// A topic is appended only when topicId is above 0. If the URL already has a '?' it is
		/// added as &amp;topic=, otherwise as ?topic=, so course/5 with topic 7 becomes
		/// course/5?topic=7, and course/5?a=1 becomes course/5?a=1&amp;topic=7.
		/// </summary>
		protected async Task NavigateToClassroom(string url, long? topicId = null)
		{
			// Caso seja necessario ir diretamente para um tópico, basta apenas passar o ID do mesmo como argumento do método.
			if (topicId.HasValue && topicId > 0)
				url += url.Contains("?") ? $"&topic={topicId}" : $"?topic={topicId}";

			// The resulting URL opens in the default web view through an interceptor built for it.
			await this._urlInterceptorFactory.Value.Create(url).NavigateToDefaultWebView(this._navigationService);
		}

		#endregion Functions
	}
}
