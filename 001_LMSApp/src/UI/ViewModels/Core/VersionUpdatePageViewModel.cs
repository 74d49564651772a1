/*
 * Drives the update prompt. The title depends on whether the update is mandatory, the store button
 * opens the store listing, and the not-now button hands control back through a callback. The
 * caller must pass that callback as the "notNowAction" navigation parameter, or navigation throws.
 * On Apple devices with IsAppleVPP set, the store button does nothing, and VPPInstructions
 * supplies four localized steps. Once not-now is chosen both buttons report they can't execute,
 * because their checks read IsWaiting.
 */
namespace LMS.App.UI.ViewModels.Core
{
    using LMS.App.Domain.Contracts.Application.App;
    using LMS.App.Domain.Contracts.Application.Core;
    using LMS.App.Domain.Contracts.Application.Notification;
    using LMS.App.Domain.Contracts.Infrastructure.Context;
    using LMS.App.Domain.Contracts.UI;
    using LMS.App.UI.I18N;
    using LMS.App.UI.Models;
    using LMS.App.UI.ViewModels.Base;
    using LMS.App.UI.Views.Core;
    using Prism.Commands;
    using Prism.Navigation;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Xamarin.Essentials;

    public class VersionUpdatePageViewModel : BaseViewModel
    {
        #region Protected Read-Only Properties

        protected readonly Lazy<IVersionService> _versionService;

        #endregion

        #region Protected Members

        /// <summary>
        /// Callback supplied by the caller. It is kept across navigations, and a later parameter
        /// replaces it only when that parameter is a non-null Action.
        /// </summary>
        protected Action _notNowAction;

        #endregion

        #region Private Members

        private string _title;
        private bool _IsMandatory;
        private bool _isVPP;
        private DelegateCommand _initializePageCommand;
        private DelegateCommand _openStoreButtonCommand;
        private DelegateCommand _notNowButtonCommand;

        #endregion

        #region Public Properties

        public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal))
                    return;

                _title = value;
                OnPropertyChanged();
            }
        }

        public bool IsMandatory
        {
            get => _IsMandatory;
            set
            {
                if (_IsMandatory == value)
                    return;

                _IsMandatory = value;
                OnPropertyChanged();
            }
        }

        public bool IsVPP
        {
            get => _isVPP;
            set
            {
                if (_isVPP == value)
                    return;

                _isVPP = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A new list is built on every read. Index counts from 0 and Position from 1, so step 3
        /// has Index 2 and Position 3; IsFirst and IsLast mark the two ends.
        /// </summary>
        public IEnumerable<ListData<string>> VPPInstructions => new List<ListData<string>>()
        {
            new ListData<string> { Data = Expressions.PageCoreVesionUpdateInstructionsVPPStep1, Index = 0, IsFirst = true, IsLast = false, Position = 1 },
            new ListData<string> { Data = Expressions.PageCoreVesionUpdateInstructionsVPPStep2, Index = 1, IsFirst = false, IsLast = false, Position = 2 },
            new ListData<string> { Data = Expressions.PageCoreVesionUpdateInstructionsVPPStep3, Index = 2, IsFirst = false, IsLast = false, Position = 3 },
            new ListData<string> { Data = Expressions.PageCoreVesionUpdateInstructionsVPPStep4, Index = 3, IsFirst = false, IsLast = true, Position = 4 }
        };

        #endregion

        #region Constructors

        public VersionUpdatePageViewModel(Lazy<IConnectivityService> connectivityService, IDialogService dialogService, Lazy<IDownloadService> downloadService, INavigationService navigationService, Lazy<INotificationSentService> notificationSentService, IPushNotificationService pushNotificationService, Lazy<IVersionService> versionService, Lazy<IAppContext> appContext) : base(connectivityService, dialogService, downloadService, navigationService, notificationSentService, pushNotificationService, appContext)
        {
            _versionService = versionService;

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

        public DelegateCommand OpenStoreButtonCommand
        {
            get => _openStoreButtonCommand;
            protected set
            {
                if (Equals(_openStoreButtonCommand, value))
                    return;

                _openStoreButtonCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand NotNowButtonCommand
        {
            get => _notNowButtonCommand;
            protected set
            {
                if (Equals(_notNowButtonCommand, value))
                    return;

                _notNowButtonCommand = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Public Methods

        protected virtual void InitializeCommands()
        {
            InitializePageCommand = CreateCommand(cancellationToken => ExecuteInitializePageCommandAsync(cancellationToken));
            // The can-execute checks read IsWaiting, but the buttons re-evaluate them only when
            // RaiseCanExecuteChanged is called.
            OpenStoreButtonCommand = CreateCommand(
                                        cancellationToken => ExecuteOpenStoreButtonCommandAsync(cancellationToken),
                                        () => { return !IsWaiting; }
                                    );
            NotNowButtonCommand = CreateCommand(
                                    () => ExecuteNotNowButtonCommand(),
                                    () => { return !IsWaiting; }
                                );
        }

        #endregion

        #region Overrides

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters.ContainsKey("notNowAction"))
            {
                // A value that isn't an Action becomes null through the as cast and is ignored,
                // which leaves any earlier callback in place.
                var action = parameters["notNowAction"] as Action;

                if (action != null)
                    _notNowAction = action;
            }

            // Fails when neither this navigation nor an earlier one supplied a callback.
            if (_notNowAction == null)
                throw new ArgumentException($"Cannot initialize {nameof(VersionUpdatePage)} without an \"not now action\".");

            InitializePageCommand.Execute();
        }

        #endregion

        #region Private Methods

        protected async Task ExecuteInitializePageCommandAsync(CancellationToken cancellationToken)
        {
            IsVPP = _versionService.Value.IsAppleVPP;
            // IsMandatory is assigned before Title because Title is chosen from it; both are set
            // only after HasMandatoryUpdateAsync completes.
            IsMandatory = await _versionService.Value.HasMandatoryUpdateAsync();
            Title = IsMandatory ? Expressions.PageCoreVesionUpdateMandatoryTitle : Expressions.PageCoreVesionUpdateTitle;
        }

        protected async Task ExecuteOpenStoreButtonCommandAsync(CancellationToken cancellationToken)
        {
            // On Android the store page is built from the installed package name. Other platforms
            // open a fixed store link unless IsAppleVPP is true, in which case nothing happens.
            if (DeviceInfo.Platform == DevicePlatform.Android)
                await Browser.OpenAsync(new Uri("https://play.google.com/store/apps/details?id=" + AppInfo.PackageName), BrowserLaunchMode.SystemPreferred);
            else if (!_versionService.Value.IsAppleVPP)
                await Browser.OpenAsync(new Uri("https://apps.apple.com/us/app/privetra/id0000000000?l=pt&ls=1"), BrowserLaunchMode.SystemPreferred);
        }

        protected void ExecuteNotNowButtonCommand()
        {
            // IsWaiting is set before the can-execute refresh so both buttons report false. It is
            // not cleared here, so they stay disabled on this instance.
            IsWaiting = true;
            OpenStoreButtonCommand.RaiseCanExecuteChanged();
            NotNowButtonCommand.RaiseCanExecuteChanged();
            // The callback runs last, after the buttons are disabled, so a second tap can't start
            // it again while it runs.
            _notNowAction?.Invoke();
        }

        #endregion
    }
}
