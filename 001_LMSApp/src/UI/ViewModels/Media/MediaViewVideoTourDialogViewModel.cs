/*
 * Backs a dialog over the media view that closes either on an explicit close or when the device
 * turns to landscape. It subscribes to device orientation changes while the page is shown and
 * unsubscribes on navigating away, pairing InitializePageCommand with FinishPageCommand. Whichever
 * way the dialog closes, if the user ticked the don't-open-again box, the tour service records the
 * dialog as viewed under the view's type name.
 */
using LMS.App.Domain.Contracts.Application.App;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.UI;
using LMS.App.UI.ViewModels.Base;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.UI.ViewModels.Media
{
    public class MediaViewVideoTourDialogViewModel : BaseViewModel
    {
        protected readonly ITourService _tourService;
        /// <summary>
        /// This is read only when closing or rotating, so ticking and then unticking it before
        /// closing records nothing.
        /// </summary>
        private bool _dontOpenModalAnymoreCheck;

        public bool DontOpenModalAnymoreCheck
        {
            get => _dontOpenModalAnymoreCheck;
            set
            {
                if (_dontOpenModalAnymoreCheck == value)
                    return;

                _dontOpenModalAnymoreCheck = value;
                OnPropertyChanged();
            }
        }

        public MediaViewVideoTourDialogViewModel(
            Lazy<IConnectivityService> connectivityService,
            IDialogService dialogService,
            Lazy<IDownloadService> downloadService,
            INavigationService navigationService,
            Lazy<INotificationSentService> notificationSentService,
            IPushNotificationService pushNotificationService,

            ITourService tourService,

            Lazy<IAppContext> appContext)
            : base(connectivityService, dialogService, downloadService, navigationService, notificationSentService, pushNotificationService, appContext)
        {
            _tourService = tourService;
            InitializeCommands();
        }

        private DelegateCommand _initializePageCommand;
        private DelegateCommand _finishPageCommand;

        private DelegateCommand _toggleDontOpenModalAnymoreCheckCommand;
        private DelegateCommand _closeModalCommand;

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

        public DelegateCommand FinishPageCommand
        {
            get => _finishPageCommand;
            protected set
            {
                if (Equals(_finishPageCommand, value))
                    return;

                _finishPageCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand ToggleDontOpenModalAnymoreCheckCommand
        {
            get => _toggleDontOpenModalAnymoreCheckCommand;
            protected set
            {
                if (Equals(_toggleDontOpenModalAnymoreCheckCommand, value))
                    return;

                _toggleDontOpenModalAnymoreCheckCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand CloseModalCommand
        {
            get => _closeModalCommand;
            protected set
            {
                if (Equals(_closeModalCommand, value))
                    return;

                _closeModalCommand = value;
                OnPropertyChanged();
            }
        }

        protected virtual void InitializeCommands()
        {
            InitializePageCommand = CreateCommand(ExecuteInitializePageCommand);
            FinishPageCommand = CreateCommand(ExecuteFinishPageCommand);

            ToggleDontOpenModalAnymoreCheckCommand = CreateCommand(ExecuteToggleDontOpenModalAnymoreCheckCommand);
            CloseModalCommand = CreateCommand(ExecuteCloseModalCommand);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Subscribing on navigation rather than in the constructor ties the handler to the
            // page being shown.
            InitializePageCommand.Execute();
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            // This must pair with the subscription above; otherwise the static
            // CrossDeviceOrientation.Current would keep holding this view model through its event
            // and keep calling the handler.
            FinishPageCommand.Execute();
        }

        /// <summary>
        /// Returning true keeps the default handling from also acting on the hardware back press,
        /// since the close command already navigates back.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            // Going through the command means a hardware back press also records the
            // don't-open-again choice before leaving.
            CloseModalCommand.Execute();
            return true;
        }

        protected void ExecuteInitializePageCommand()
        {
            // Each navigation to the page adds one subscription, and each ExecuteFinishPageCommand
            // removes one, so the two must stay balanced.
            CrossDeviceOrientation.Current.OrientationChanged += OnDeviceOrientationChanged;
        }

        protected void ExecuteFinishPageCommand()
        {
            CrossDeviceOrientation.Current.OrientationChanged -= OnDeviceOrientationChanged;
        }

        protected void ExecuteToggleDontOpenModalAnymoreCheckCommand()
        {
            DontOpenModalAnymoreCheck = !DontOpenModalAnymoreCheck;
        }

        /// <summary>
        /// The choice is recorded before navigating back, so it is stored even if the navigation
        /// then throws.
        /// </summary>
        protected async Task ExecuteCloseModalCommand(CancellationToken cancellationToken)
        {
            TryMarkAsViewed();

            await _navigationService.GoBackAsync();
        }

        /// <summary>
        /// This is async void to match the event delegate signature, so the raiser of the
        /// orientation event does not await the navigation.
        /// </summary>
        protected async void OnDeviceOrientationChanged(object sender, OrientationChangedEventArgs e)
        {
            // This runs on every orientation change, portrait included, so MarkAsViewed can be
            // called more than once, for example once on a rotation and again on closing.
            TryMarkAsViewed();

            // Only the two landscape values close the dialog; portrait and other values leave it
            // open.
            if (e.Orientation == DeviceOrientations.Landscape || e.Orientation == DeviceOrientations.LandscapeFlipped)
            {
                await _navigationService.GoBackAsync();
            }
        }

        protected void TryMarkAsViewed()
        {
            if (DontOpenModalAnymoreCheck)
            {
                // nameof produces the dialog view's class name at compile time, so renaming that
                // class changes the stored key.
                _tourService.MarkAsViewed(nameof(UI.Views.Media.MediaViewVideoTourDialog));
            }
        }
    }
}
