/*
 * Backs the settings page: a wifi-only download switch, the app version, a link to the download
 * manager and a reset to defaults. DownloadOnlyUsingWifi mirrors the stored setting with that
 * identifier. ParseSettingsToValues copies the stored string into the property, and
 * ParseValuesToSettingsAndSave writes the property back as "True" or "False". Values are loaded on
 * every navigation. Changing the property alone persists nothing; only SettingChangedCommand
 * saves.
 */
namespace LMS.App.UI.ViewModels.Core
{
    using LMS.App.Domain.Contracts.Application.App;
    using LMS.App.Domain.Contracts.Application.Core;
    using LMS.App.Domain.Contracts.Application.Notification;
    using LMS.App.Domain.Contracts.Infrastructure.Context;
    using LMS.App.Domain.Contracts.UI;
    using LMS.App.Domain.Entities.App;
    using LMS.App.Domain.Enum.Core;
    using LMS.App.Infrastructure.MVVM;
    using LMS.App.UI.ViewModels.Base;
    using LMS.App.UI.Views.Core;
    using Prism.Commands;
    using Prism.Navigation;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    public class SettingsPageViewModel : BaseViewModel
    {
        #region Protected Read-Only Properties

        /// <summary>
        /// Both services are lazy and are resolved on first use in the handlers, not at
        /// construction.
        /// </summary>
        protected readonly Lazy<ISettingService> _settingService;
        protected readonly Lazy<IVersionService> _versionService;

        #endregion

        #region Private Members

        private bool _downloadOnlyUsingWifi;
        private string _appVersion;
        private DelegateCommand _initializePageCommand;
        private DelegateCommand _settingChangedCommand;
        private DelegateCommand _accessDownloadManagerCommand;
        private DelegateCommand _clearSettingsCommand;

        #endregion

        #region Public Properties

        /// <summary>
        /// Setting this only updates the view; the stored setting changes only through
        /// ParseValuesToSettingsAndSave.
        /// </summary>
        public bool DownloadOnlyUsingWifi
        {
            get => _downloadOnlyUsingWifi;
            set
            {
                if (_downloadOnlyUsingWifi == value)
                    return;

                _downloadOnlyUsingWifi = value;
                OnPropertyChanged();
            }
        }

        public string AppVersion
        {
            get => _appVersion;
            set
            {
                if (string.Equals(_appVersion, value, StringComparison.Ordinal))
                    return;

                _appVersion = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Constructors

        public SettingsPageViewModel(Lazy<IConnectivityService> connectivityService, IDialogService dialogService, Lazy<IDownloadService> downloadService, INavigationService navigationService, Lazy<INotificationSentService> notificationSentService, IPushNotificationService pushNotificationService, Lazy<ISettingService> settingService, Lazy<IVersionService> versionService, Lazy<IAppContext> appContext) : base(connectivityService, dialogService, downloadService, navigationService, notificationSentService, pushNotificationService, appContext)
        {
            _settingService = settingService;
            _versionService = versionService;

            // Commands are built in the constructor so InitializePageCommand exists before
            // OnNavigatedTo executes it.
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

        public DelegateCommand SettingChangedCommand
        {
            get => _settingChangedCommand;
            protected set
            {
                if (Equals(_settingChangedCommand, value))
                    return;

                _settingChangedCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand AccessDownloadManagerCommand
        {
            get => _accessDownloadManagerCommand;
            protected set
            {
                if (Equals(_accessDownloadManagerCommand, value))
                    return;

                _accessDownloadManagerCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand ClearSettingsCommand
        {
            get => _clearSettingsCommand;
            protected set
            {
                if (Equals(_clearSettingsCommand, value))
                    return;

                _clearSettingsCommand = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Public Methods

        protected virtual void InitializeCommands()
        {
            InitializePageCommand = CreateCommand(() => ExecuteInitializePageCommand());
            SettingChangedCommand = CreateCommand(() => ExecuteSettingChangedCommand());
            // Only this command receives a cancellation token, and the handler doesn't pass it to
            // navigation.
            AccessDownloadManagerCommand = CreateCommand(cancellationToken => ExecuteAccessDownloadManagerCommand(cancellationToken));
            ClearSettingsCommand = CreateCommand(() => ExecuteClearSettingsCommand());
        }

        #endregion

        #region Overrides

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Settings and version are re-read every time the page is shown, so values changed
            // elsewhere appear.
            InitializePageCommand.Execute();
        }

        protected override void TryRegisterToolbarItems()
        {
            base.TryRegisterToolbarItems();

            if (ToolbarItems != null && ToolbarItems.Any())
            {
                // Removes the toolbar item targeting this page's type, so the settings page
                // doesn't link to itself; only the first match is removed.
                var itemToRemove = ToolbarItems.Where(x => x.CommandParameter is Type && ((Type)x.CommandParameter).FullName == typeof(SettingsPage).FullName)
                                               .FirstOrDefault();

                if (itemToRemove != null) ToolbarItems.Remove(itemToRemove);
            }
        }

        #endregion

        #region Private Methods

        protected void ExecuteInitializePageCommand()
        {
            ParseSettingsToValues();
            AppVersion = _versionService.Value.Current.ToString();
        }

        protected void ExecuteSettingChangedCommand()
        {
            ParseValuesToSettingsAndSave();
        }

        protected async Task ExecuteAccessDownloadManagerCommand(CancellationToken cancellationToken)
        {
            await _navigationService.NavigateAsync<DownloadManagerPage>();
        }

        private void ExecuteClearSettingsCommand()
        {
            // Resets the stored settings, then re-reads them so the switch shows the default
            // instead of the value it had before the reset.
            _settingService.Value.ResetToDefault();
            ParseSettingsToValues();
        }

        private void ParseSettingsToValues()
        {
            var settings = _settingService.Value.List();
            // First throws InvalidOperationException if no setting has this identifier.
            // Convert.ToBoolean accepts "True" or "False" in any case and treats null as false;
            // any other text throws FormatException.
            DownloadOnlyUsingWifi = Convert.ToBoolean(settings.Where(x => x.Identifier == SettingIdentifier.DownloadOnlyUsingWifi).First().Value);
        }

        private void ParseValuesToSettingsAndSave()
        {
            // Loads the stored entity instead of creating a new one, so SaveOrUpdate receives the
            // existing entity. Like ParseSettingsToValues, it throws when the setting is missing.
            var entity = _settingService.Value.List().Where(x => x.Identifier == SettingIdentifier.DownloadOnlyUsingWifi).First();

            // bool.ToString yields "True" or "False", which Convert.ToBoolean reads back, so the
            // value round-trips between save and load.
            entity.Value = DownloadOnlyUsingWifi.ToString();

            _settingService.Value.SaveOrUpdate(entity);
        }

        #endregion
    }
}
