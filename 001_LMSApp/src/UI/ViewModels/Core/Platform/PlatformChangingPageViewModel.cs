/*
 * Shows a warning page that names the platform held in the app context. Each time the page is
 * navigated to, the initialize command formats a localized warning with that platform's name and
 * publishes it through Text. Text notifies the view only when the new string differs ordinally
 * from the old one.
 */
namespace LMS.App.UI.ViewModels.Core.Platform
{
    using LMS.App.Domain.Contracts.Application.Core;
    using LMS.App.Domain.Contracts.Application.Notification;
    using LMS.App.Domain.Contracts.Infrastructure.Context;
    using LMS.App.Domain.Contracts.UI;
    using LMS.App.UI.I18N;
    using LMS.App.UI.ViewModels.Base;
    using Prism.Commands;
    using Prism.Navigation;
    using System;

    public class PlatformChangingPageViewModel : BaseViewModel
    {
        #region Private Members

        private string _text;
        private DelegateCommand _initializePageCommand;

        #endregion

        #region Public Properties

        public string Text
        {
            get => _text;
            set
            {
                // The comparison is ordinal, so texts that differ only by case still count as a
                // change and notify the view.
                if (string.Equals(_text, value, StringComparison.Ordinal))
                    return;

                _text = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Constructors

        public PlatformChangingPageViewModel(Lazy<IConnectivityService> connectivityService, IDialogService dialogService, Lazy<IDownloadService> downloadService, INavigationService navigationService, Lazy<INotificationSentService> notificationSentService, IPushNotificationService pushNotificationService, Lazy<IAppContext> appContext) : base(connectivityService, dialogService, downloadService, navigationService, notificationSentService, pushNotificationService, appContext)
        {
            // This page opts out of the base class's connectivity-change handling.
            IgnoreConnectionChanges = true;

            // Commands are built in the constructor so InitializePageCommand exists before the
            // first OnNavigatedTo executes it.
            InitializeCommands();
        }

        #endregion

        #region Commands

        public DelegateCommand InitializePageCommand
        {
            get => _initializePageCommand;
            protected set
            {
                if (Equals(_initializePageCommand, value))
                    return;

                _initializePageCommand = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Public Methods

        protected virtual void InitializeCommands()
        {
            InitializePageCommand = CreateCommand(() => ExecuteInitializePageCommand());
        }

        #endregion

        #region Overrides

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // The text is rebuilt on every arrival, so a platform changed since the last visit is
            // shown.
            InitializePageCommand.Execute();
        }

        #endregion

        #region Private Methods

        protected void ExecuteInitializePageCommand()
        {
            // The lazy app context is resolved here on first use, and the platform name fills the
            // placeholder of the localized template.
            Text = string.Format(Expressions.PagePlatformChangingWarnText, _appContext.Value.Platform.Name);
        }

        #endregion
    }
}
