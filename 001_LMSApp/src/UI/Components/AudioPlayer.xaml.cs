/*
 * Wraps a hidden MediaPlayer control and turns its state and progress into bindable display values
 * for the XAML layout. The constructor creates the player and binds its Source to this view's
 * Source. From then on the player's progress and state callbacks are relayed three ways: property
 * change notifications for the derived values, the OnProgress and OnStateChanged events, and the
 * bindable commands. Public playback methods and the play/pause tap handler drive the same player
 * instance.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AudioPlayer : ContentView
    {
        /// <summary>
        /// Created by InitializeMediaPlayer during construction. Play, Pause, Stop and Seek use it
        /// without a null check, while the derived getters use null-conditional access.
        /// </summary>
        private MediaPlayer _mediaPlayer;

        public delegate void MediaPlayerProgressHandler(object sender, MediaPlayerProgressChangedArgs args);
        /// <summary>
        /// Raised after the matching property notifications, with the player's own args passed
        /// through unchanged.
        /// </summary>
        public event MediaPlayerProgressHandler OnProgress;

        public delegate void MediaPlayerStateHandler(object sender, MediaPlayerStateChangedArgs args);
        public event MediaPlayerStateHandler OnStateChanged;

        /// <summary>
        /// Executed with the MediaPlayerStateChangedArgs as its parameter each time the player's
        /// state changes.
        /// </summary>
        public static readonly BindableProperty StateCommandProperty = BindableProperty.Create(nameof(StateCommand), typeof(ICommand), typeof(AudioPlayer), null, BindingMode.OneWay);

        public ICommand StateCommand
        {
            get => (ICommand)GetValue(StateCommandProperty);
            set
            {
                if (Equals(StateCommand, value))
                {
                    return;
                }

                SetValue(StateCommandProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Executed with the MediaPlayerProgressChangedArgs as its parameter on every progress
        /// callback from the player.
        /// </summary>
        public static readonly BindableProperty ProgressCommandProperty = BindableProperty.Create(nameof(ProgressCommand), typeof(ICommand), typeof(AudioPlayer), null, BindingMode.OneWay);

        public ICommand ProgressCommand
        {
            get => (ICommand)GetValue(ProgressCommandProperty);
            set
            {
                if (Equals(ProgressCommand, value))
                {
                    return;
                }

                SetValue(ProgressCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(string), typeof(AudioPlayer), null, BindingMode.OneWay);

        /// <summary>
        /// The hidden player's SourceProperty is bound to this property, so assigning it here
        /// changes what the player loads.
        /// </summary>
        [TypeConverter(typeof(MediaPlayerSourceConverter))]
        public string Source
        {
            get => (string)GetValue(SourceProperty);
            set
            {
                if (Equals(Source, value))
                {
                    return;
                }

                SetValue(SourceProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty CoverProperty = BindableProperty.Create(nameof(Cover), typeof(ImageSource), typeof(AudioPlayer), null, BindingMode.OneWay);

        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource Cover
        {
            get => (ImageSource)GetValue(CoverProperty);
            set
            {
                if (Equals(Cover, value))
                {
                    return;
                }

                SetValue(CoverProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// False when there is no player, because a null state never equals Failed.
        /// </summary>
        public bool IsFailedState => _mediaPlayer?.State == MediaPlayerState.Failed;

        /// <summary>
        /// Loading covers the time before the source is ready and any buffering while playing.
        /// </summary>
        public bool IsLoadingState => _mediaPlayer?.State == MediaPlayerState.NotReady || _mediaPlayer?.State == MediaPlayerState.Buffering;

        /// <summary>
        /// True whenever the player is neither loading nor failed. This includes the case where
        /// there is no player at all.
        /// </summary>
        public bool IsPlayerState => !IsLoadingState && !IsFailedState;

        public bool IsPlaying => _mediaPlayer?.State == MediaPlayerState.Playing;

        /// <summary>
        /// Chosen by IsPlaying and refreshed whenever the player reports a state change.
        /// </summary>
        public string PlayPauseButtonSource =>
            IsPlaying
                ? "comp_audio_player_pause_button.png"
                : "comp_audio_player_play_button.png";

        /// <summary>
        /// The hour field appears only when the Hours component of TotalTime is above zero. At 5:07
        /// into a 1:02:00 clip this gives "00:05:07"; in a 40:00 clip it gives "05:07".
        /// </summary>
        public string CurrentTimeText =>
            _mediaPlayer?.TotalTime.Hours > 0
                ? $"{_mediaPlayer?.CurrentTime.Hours:00}:{_mediaPlayer?.CurrentTime.Minutes:00}:{_mediaPlayer?.CurrentTime.Seconds:00}"
                : $"{_mediaPlayer?.CurrentTime.Minutes:00}:{_mediaPlayer?.CurrentTime.Seconds:00}";

        /// <summary>
        /// Uses the same hour rule as CurrentTimeText, so both labels keep a matching format.
        /// </summary>
        public string TotalTimeText =>
            _mediaPlayer?.TotalTime.Hours > 0
                ? $"{_mediaPlayer?.TotalTime.Hours:00}:{_mediaPlayer?.TotalTime.Minutes:00}:{_mediaPlayer?.TotalTime.Seconds:00}"
                : $"{_mediaPlayer?.TotalTime.Minutes:00}:{_mediaPlayer?.TotalTime.Seconds:00}";

        public double CurrentProgress
        {
            // Gives the fraction played, from 0 to 1. For example, 30 s into a 120 s clip gives
            // 0.25. With no player the division yields null, and the result falls back to 0.
            get => (_mediaPlayer?.CurrentTime.TotalSeconds / _mediaPlayer?.TotalTime.TotalSeconds) ?? 0;
            set
            {
                if (CurrentProgress == value)
                {
                    return;
                }

                // The value is treated as a fraction of the total length. For example, 0.25 of 120
                // s gives 30, which is rounded to whole seconds and passed to Seek as a second
                // count.
                var percent = value;
                var totalSeconds = _mediaPlayer?.TotalTime.TotalSeconds;
                var currentSeconds = percent * totalSeconds;
                _mediaPlayer?.Seek(Convert.ToInt32(currentSeconds));

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// InitializeComponent must run first, because the next two calls use container,
        /// topGradient and bottomGradient, which the XAML creates.
        /// </summary>
        public AudioPlayer()
        {
            InitializeComponent();
            InitializeMediaPlayer();
            InitializeGradients();
        }

        public void Play()
        {
            _mediaPlayer.Play();
        }

        public void Pause()
        {
            _mediaPlayer.Pause();
        }

        public void Stop()
        {
            _mediaPlayer.Stop();
        }

        /// <summary>
        /// Takes a whole number of seconds, the same unit the CurrentProgress setter passes in.
        /// </summary>
        public void Seek(int value)
        {
            _mediaPlayer.Seek(value);
        }

        public void Seek(TimeSpan value)
        {
            _mediaPlayer.Seek(value);
        }

        protected void InitializeMediaPlayer()
        {
            // With BindingContext set to this view, the "Source" binding path resolves to this
            // view's Source. The player is hidden and only supplies playback.
            _mediaPlayer = new MediaPlayer { BindingContext = this, IsVisible = false };
            _mediaPlayer.SetBinding(MediaPlayer.SourceProperty, nameof(Source));
            _mediaPlayer.OnProgress += OnMediaPlayerProgress;
            _mediaPlayer.OnStateChanged += OnMediaPlayerStateChanged;

            // Adds the player to the layout with its x position fixed at 0.
            container.Children.Add(_mediaPlayer, Constraint.Constant(0));
        }

        protected void InitializeGradients()
        {
            // The top gradient fades from 75% black to transparent and the bottom gradient
            // reverses it, so the colour order sets the fade direction.
            topGradient.GradientColors = new ObservableCollection<Color>
            {
                Color.FromRgba(0, 0, 0, 0.75),
                Color.FromRgba(0, 0, 0, 0)
            };

            bottomGradient.GradientColors = new ObservableCollection<Color>
            {
                Color.FromRgba(0, 0, 0, 0),
                Color.FromRgba(0, 0, 0, 0.75)
            };
        }

        /// <summary>
        /// Re-announces the time-based values so bindings re-read them from the player, then
        /// notifies outside listeners.
        /// </summary>
        private void OnMediaPlayerProgress(object sender, MediaPlayerProgressChangedArgs args)
        {
            OnPropertyChanged(nameof(CurrentTimeText));
            OnPropertyChanged(nameof(TotalTimeText));
            OnPropertyChanged(nameof(CurrentProgress));

            OnProgress?.Invoke(this, args);
            ProgressCommand?.Execute(args);
        }

        /// <summary>
        /// Refreshes every property that depends on the player's state before forwarding the
        /// change.
        /// </summary>
        private void OnMediaPlayerStateChanged(object sender, MediaPlayerStateChangedArgs args)
        {
            OnPropertyChanged(nameof(IsLoadingState));
            OnPropertyChanged(nameof(IsFailedState));
            OnPropertyChanged(nameof(IsPlayerState));
            OnPropertyChanged(nameof(IsPlaying));
            OnPropertyChanged(nameof(PlayPauseButtonSource));

            OnStateChanged?.Invoke(this, args);
            StateCommand?.Execute(args);
        }

        protected void OnPlayPauseButtonTapped(object sender, EventArgs e)
        {
            // A finished clip is rewound first. Because Finished is also in the play branch below,
            // the same tap restarts playback from the start.
            if (_mediaPlayer.State == MediaPlayerState.Finished)
            {
                _mediaPlayer.Seek(0);
            }

            // Taps made while NotReady, Buffering or Failed match neither branch and do nothing.
            if (_mediaPlayer.State == MediaPlayerState.Playing)
            {
                _mediaPlayer.Pause();
            }
            else if (_mediaPlayer.State == MediaPlayerState.Ready || _mediaPlayer.State == MediaPlayerState.Paused || _mediaPlayer.State == MediaPlayerState.Finished)
            {
                _mediaPlayer.Play();
            }
        }
    }
}
