/*
 * Drives a three-slide introductory tour. It marks the tour as viewed as soon as the view model is
 * built, supplies fixed gradient colors and slides to the view, and advances CurrentPosition until
 * the last slide. Past the last slide it runs a finish callback taken from the navigation
 * parameters under "finishAction", so the navigating page decides what ending the tour does.
 * Before OnNavigatedTo has run, finishing does nothing.
 */
using LMS.App.Domain.Contracts.Application.App;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.UI;
using LMS.App.UI.I18N;
using LMS.App.UI.ViewModels.Base;
using LMS.App.UI.Views.Home;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace LMS.App.UI.ViewModels.Home
{
    public class IntroTourPageViewModel : BaseViewModel
    {
        public ObservableCollection<Color> GradientColors
        {
            get => _gradientColors;
            set
            {
                if (Equals(_gradientColors, value))
                    return;

                _gradientColors = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Zero-based index into ItemsSource; ExecuteNextStepCommand raises it no further than
        /// Count - 1.
        /// </summary>
        public int CurrentPosition
        {
            get => _currentPosition;
            set
            {
                if (_currentPosition == value)
                    return;

                _currentPosition = value;
                OnPropertyChanged();
            }
        }

        public IEnumerable<CarouselItem> ItemsSource
        {
            get => _itemsSource;
            set
            {
                if (Equals(_itemsSource, value))
                    return;

                _itemsSource = value;
                OnPropertyChanged();
            }
        }

        public IntroTourPageViewModel(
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
            // Opts this page out of the base class's handling of connection changes.
            IgnoreConnectionChanges = true;
            // Marked on construction rather than on finish, so leaving the tour early still counts
            // as viewed.
            tourService.MarkAsViewed(nameof(IntroTourPage));

            // Color(r, g, b, a) takes components from 0 to 1: fully transparent white, 40% opaque
            // white, then two opaque whites, giving a fade into white.
            GradientColors = new ObservableCollection<Color>()
            {
                new Color(1, 1, 1, 0),
                new Color(1, 1, 1, 0.4),
                Color.White,
                Color.White,
            };

            // The field already defaults to 0, so this raises no change notification; it only
            // states the starting slide.
            CurrentPosition = 0;
            // The number of slides here sets how far NextStep can advance before it finishes;
            // titles and texts come from the localized Expressions resources.
            ItemsSource = new ObservableCollection<CarouselItem>()
            {
                new CarouselItem
                {
                    Image = "page_intro_tour_bg_01.jpg",
                    Title = Expressions.PageHomeIntroTourStep1Title,
                    Text = Expressions.PageHomeIntroTourStep1Description
                },
                new CarouselItem
                {
                    Image = "page_intro_tour_bg_02.jpg",
                    Title = Expressions.PageHomeIntroTourStep2Title,
                    Text = Expressions.PageHomeIntroTourStep2Description
                },
                new CarouselItem
                {
                    Image = "page_intro_tour_bg_03.jpg",
                    Title = Expressions.PageHomeIntroTourStep3Title,
                    Text = Expressions.PageHomeIntroTourStep3Description
                }
            };

            InitializeCommands();
        }

        private ObservableCollection<Color> _gradientColors;
        private int _currentPosition;
        private IEnumerable<CarouselItem> _itemsSource;

        /// <summary>
        /// Null until OnNavigatedTo supplies it.
        /// </summary>
        private Action _onFinishCallback;

        private DelegateCommand _nextStepCommand;
        private DelegateCommand _finishCommand;
        public DelegateCommand NextStepCommand
        {
            get => _nextStepCommand;
            protected set
            {
                if (Equals(_nextStepCommand, value))
                    return;

                _nextStepCommand = value;
                OnPropertyChanged();
            }
        }

        public DelegateCommand FinishCommand
        {
            get => _finishCommand;
            protected set
            {
                if (Equals(_finishCommand, value))
                    return;

                _finishCommand = value;
                OnPropertyChanged();
            }
        }

        protected virtual void InitializeCommands()
        {
            NextStepCommand = CreateCommand(ExecuteNextStepCommand);
            FinishCommand = CreateCommand(ExecuteFinishCommand);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // A value that is not an Action makes this cast throw; a null value leaves finishing a
            // no-op through the null-conditional call.
            _onFinishCallback = (Action)parameters["finishAction"];
        }

        private void ExecuteNextStepCommand()
        {
            // Example: with three slides, taps at positions 0 and 1 advance, and a tap at 2
            // finishes instead.
            if (CurrentPosition < ItemsSource.Count() - 1)
            {
                CurrentPosition++;
                return;
            }

            ExecuteFinishCommand();
        }

        private void ExecuteFinishCommand()
        {
            _onFinishCallback?.Invoke();
        }
    }
}
