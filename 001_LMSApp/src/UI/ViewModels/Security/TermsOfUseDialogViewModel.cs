/*
 * Shows the terms of use in a dialog and lets the user accept or reject them. Each navigation to
 * the dialog loads the title and HTML content from the remote terms service and wraps the content
 * in a fixed styled body for the web view. Accepting records the acceptance remotely, marks it in
 * the shared app context and clears the popups. Rejecting, or failing to load the terms, logs the
 * user out and replaces the navigation stack with the login page. The back button handler always
 * reports true.
 */
namespace LMS.App.UI.ViewModels.Security
{
	#region Using Directives

	using LMS.App.Domain;
	using LMS.App.Domain.Contracts.Application.Core;
	using LMS.App.Domain.Contracts.DistributedServices.Security;
	using LMS.App.Domain.Contracts.Infrastructure.Context;
	using LMS.App.Domain.Contracts.Application.Notification;
	using LMS.App.Domain.Contracts.UI;
	using LMS.App.DTO.Security;
	using LMS.App.Infrastructure.MVVM;
	using LMS.App.UI.I18N;
	using LMS.App.UI.ViewModels.Base;
	using LMS.App.UI.Views;
	using Prism.Commands;
	using Prism.Navigation;
	using System;
	using System.Threading;
	using System.Threading.Tasks;
	using Xamarin.Forms;
	using LMS.App.Domain.Enum;

	#endregion Using Directives

	public class TermsOfUseDialogViewModel : BaseViewModel
	{
		#region Constants

		/// <summary>
		/// Wraps the terms HTML in a body with fixed colours and no margins, and {0} receives the
		/// content as is. pointer-events: none stops taps on the content, and word-wrap breaks long
		/// words so the text fits the view width.
		/// </summary>
		protected const string CONTENT_TEMPLATE = "<body style=\"background-color: #EBEBEB; color: #707070; margin: 0; padding: 0; pointer-events: none; word-wrap: break-word;\">{0}</body>";

		#endregion Constants

		#region Services

		/// <summary>
		/// Lazy, so the authentication service is resolved only when Value is first read, which
		/// happens on reject or when loading fails.
		/// </summary>
		protected readonly Lazy<IAuthenticationService> _authenticationService;
		protected readonly IMessageService _messageService;
		protected readonly ITermsOfUseRemoteService _termsOfUseRemoteService;

		#endregion Services

		#region Attributes & Properties

		private string title;
		public string Title
		{
			get { return title; }
			set
			{
				if (String.Equals(title, value, StringComparison.Ordinal) == false)
				{
					title = value;
					OnPropertyChanged();
				}
			}
		}

		private WebViewSource source;
		public WebViewSource Source
		{
			get { return source; }
			set
			{
				if (Object.Equals(source, value) == false)
				{
					source = value;
					OnPropertyChanged();
				}
			}
		}

		#endregion Attributes & Properties

		#region Constructors

		public TermsOfUseDialogViewModel(
			Lazy<IAuthenticationService> authenticationService,
			Lazy<IConnectivityService> connectivityService,
			IDialogService dialogService,
			Lazy<IDownloadService> downloadService,
			IMessageService messageService,
			INavigationService navigationService,
			Lazy<INotificationSentService> notificationSentService,
			IPushNotificationService pushNotificationService,
			ITermsOfUseRemoteService termsOfUseRemoteService, 
			Lazy<IAppContext> appContext)
			: base(connectivityService, dialogService, downloadService, navigationService, notificationSentService, pushNotificationService, appContext)
		{
			this._authenticationService = authenticationService;
			this._messageService = messageService;
			this._termsOfUseRemoteService = termsOfUseRemoteService;

			// Runs before Title and Source are set. Because the method is virtual, an override in
			// a derived class runs here, before that class's own constructor body.
			this.InitializeCommands();

			// Starts with an empty title and an empty styled body, so the web view shows the
			// background colour before the remote content arrives.
			this.Title = String.Empty;
			this.Source = new HtmlWebViewSource
			{
				Html = String.Format(CONTENT_TEMPLATE, String.Empty)
			};
		}

		#endregion Constructors

		#region Commands

		private DelegateCommand initializePageCommand;
		public DelegateCommand InitializePageCommand
		{
			get { return this.initializePageCommand; }
			private set
			{
				if (Object.Equals(this.initializePageCommand, value) == false)
				{
					this.initializePageCommand = value;
					this.OnPropertyChanged();
				}
			}
		}

		private DelegateCommand rejectCommand;
		public DelegateCommand RejectCommand
		{
			get { return this.rejectCommand; }
			private set
			{
				if (Object.Equals(this.rejectCommand, value) == false)
				{
					this.rejectCommand = value;
					this.OnPropertyChanged();
				}
			}
		}

		private DelegateCommand acceptCommand;
		public DelegateCommand AcceptCommand
		{
			get { return this.acceptCommand; }
			private set
			{
				if (Object.Equals(this.acceptCommand, value) == false)
				{
					this.acceptCommand = value;
					this.OnPropertyChanged();
				}
			}
		}

		#endregion Commands

		#region Command Initializers

		protected virtual void InitializeCommands()
		{
			this.InitializePageCommand = this.CreateCommand(ExecuteInitializePageCommand);
			this.RejectCommand = this.CreateCommand(ExecuteRejectCommand);
			this.AcceptCommand = this.CreateCommand(ExecuteAcceptCommand);
		}

		#endregion Command Initializers

		#region Events Overriden

		public override void OnNavigatedTo(INavigationParameters parameters)
		{
			base.OnNavigatedTo(parameters);

			// Reloads the terms on every navigation to the dialog, not just once at construction.
			this.InitializePageCommand.Execute();
		}

		public override bool OnBackButtonPressed()
		{
			base.OnBackButtonPressed();

			// The base result is ignored and true is returned in every case.
			return true;
		}

		#endregion Events Overriden

		#region Command Executors

		protected async Task ExecuteInitializePageCommand(CancellationToken cancellationToken)
		{
			// On success the title and wrapped HTML replace the placeholders. On any other status
			// the error message is shown and then the reject flow runs.
			var operation = await _termsOfUseRemoteService.Get(cancellationToken);
			if (operation.Status == OperationResultStatus.Success)
			{
				this.Title = operation.Data.Title;
				this.Source = new HtmlWebViewSource
				{
					Html = String.Format(CONTENT_TEMPLATE, operation.Data.Content)
				};
			}
			else
			{
				await _messageService.ValidateOperationStatusAndShowMessage(
					operation.Status,
					Expressions.GenericError,
					Expressions.DialogTermsOfUseGetDataError);

				// Executed without being awaited, so logout and the return to login start only
				// after the message call above has completed.
				this.RejectCommand.Execute();
			}
		}

		protected async Task ExecuteRejectCommand(CancellationToken cancellationToken)
		{
			// Logout comes first, then the popups, including this dialog, are cleared, and finally
			// the stack is replaced by the login page inside a NavigationPage, so no earlier page
			// is left to go back to.
			await _authenticationService.Value.LogoutAsync();
			await _navigationService.ClearPopupStackAsync();
			await _navigationService.ClearStackAndNavigateAsync<NavigationPage, LoginPage>();
		}

		protected async Task ExecuteAcceptCommand(CancellationToken cancellationToken)
		{
			var operation = await _termsOfUseRemoteService.Accept(cancellationToken);
			if (operation.Status == OperationResultStatus.Success)
			{
				// Recorded, so the next main-page navigation does not open the terms again.
				_appContext.Value.TermOfUseIsAccepted = true;
				await _navigationService.ClearPopupStackAsync();
			}
			else
			{
				// On failure only a message is shown. The dialog stays open and the context flag
				// stays unset, so the user can try accept or reject again.
				await _messageService.ValidateOperationStatusAndShowMessage(
					operation.Status,
					Expressions.GenericError,
					Expressions.DialogTermsOfUseAcceptError);
			}
		}

		#endregion Command Executors
	}
}
