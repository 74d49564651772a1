/*
 * Defines a cross-platform media player view whose playback is driven by whatever subscribes to
 * its request events and writes its read-only bindable properties. Play, Pause, Stop and Seek do
 * no work themselves; they only raise PlayRequested, PauseRequested, StopRequested or
 * SeekRequested. Status flows back the other way: when State, CurrentTime or TotalTime are set
 * through their bindable properties, property-changed callbacks build event args and notify both
 * the C# events and the bound StateCommand or ProgressCommand. The helper types turn a XAML string
 * into a MediaPlayerSource and carry the data of each notification.
 */
using System;
using System.Windows.Input;

using Xamarin.Forms;

namespace LMS.App.UI.Components
{
    public class MediaPlayer : View
    {
        /// <summary>
        /// Handler signatures for the three event families below: state changes, progress updates
        /// and control requests.
        /// </summary>
        public delegate void MediaPlayerStateHandler(object sender, MediaPlayerStateChangedArgs args);

        public delegate void MediaPlayerProgressHandler(object sender, MediaPlayerProgressChangedArgs args);

        public delegate void MediaPlayerRequestHandler(object sender, MediaPlayerRequestArgs args);

        public event MediaPlayerStateHandler OnStateChanged;

        public event MediaPlayerProgressHandler OnProgress;

        /// <summary>
        /// Raised by Play; like the other request events it has no effect when nothing subscribes.
        /// </summary>
        public event MediaPlayerRequestHandler PlayRequested;

        public event MediaPlayerRequestHandler PauseRequested;

        public event MediaPlayerRequestHandler StopRequested;

        public event MediaPlayerRequestHandler SeekRequested;

        /// <summary>
        /// Executed after OnStateChanged on every State change, with the
        /// MediaPlayerStateChangedArgs as its parameter; CanExecute is never consulted before
        /// Execute.
        /// </summary>
        public static readonly BindableProperty StateCommandProperty =
            BindableProperty.Create(
                nameof(StateCommand),
                typeof(ICommand),
                typeof(MediaPlayer),
                default(ICommand));

        public static readonly BindableProperty ProgressCommandProperty =
            BindableProperty.Create(
                nameof(ProgressCommand),
                typeof(ICommand),
                typeof(MediaPlayer),
                default(ICommand));

        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(
                nameof(Source),
                typeof(string),
                typeof(MediaPlayer),
                default(string));

        public static readonly BindableProperty AspectProperty =
            BindableProperty.Create(
                nameof(Aspect),
                typeof(MediaPlayerAspect),
                typeof(MediaPlayer),
                MediaPlayerAspect.AspectFit);

        /// <summary>
        /// Starts at NotReady; the propertyChanged callback runs only when the stored value
        /// actually changes, so writing the same state twice dispatches once.
        /// </summary>
        public static readonly BindableProperty StateProperty =
            BindableProperty.Create(
                nameof(State),
                typeof(MediaPlayerState),
                typeof(MediaPlayer),
                MediaPlayerState.NotReady,
                propertyChanged: OnStatePropertyChanged);

        public static readonly BindableProperty ControlsProperty =
            BindableProperty.Create(
                nameof(Controls),
                typeof(bool),
                typeof(MediaPlayer),
                true);

        /// <summary>
        /// CurrentTime and TotalTime share one callback, so updating both one after the other
        /// raises two separate progress notifications.
        /// </summary>
        public static readonly BindableProperty CurrentTimeProperty =
            BindableProperty.Create(
                nameof(CurrentTime),
                typeof(TimeSpan),
                typeof(MediaPlayer),
                TimeSpan.Zero,
                propertyChanged: OnProgressPropertyChanged);

        public static readonly BindableProperty TotalTimeProperty =
            BindableProperty.Create(
                nameof(TotalTime),
                typeof(TimeSpan),
                typeof(MediaPlayer),
                TimeSpan.Zero,
                propertyChanged: OnProgressPropertyChanged);

        //
        // Bindable properties
        //

        public ICommand StateCommand
        {
            get
            {
                return (ICommand)GetValue(StateCommandProperty);
            }
            set
            {
                if (object.Equals(this.StateCommand, value))
                {
                    return;
                }

                SetValue(StateCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand ProgressCommand
        {
            get
            {
                return (ICommand)GetValue(ProgressCommandProperty);
            }
            set
            {
                if (object.Equals(this.ProgressCommand, value))
                {
                    return;
                }

                SetValue(ProgressCommandProperty, value);
                OnPropertyChanged();
            }
        }

        [TypeConverter(typeof(MediaPlayerSourceConverter))]
        public string Source
        {
            get
            {
                return (string)GetValue(SourceProperty);
            }
            set
            {
                // Ordinal comparison, so paths that differ only in letter case count as different
                // sources.
                if (string.Equals(this.Source, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(SourceProperty, value);
                OnPropertyChanged();
            }
        }

        public MediaPlayerAspect Aspect
        {
            get
            {
                return (MediaPlayerAspect)GetValue(AspectProperty);
            }
            set
            {
                if (this.Aspect.Equals(value))
                {
                    return;
                }

                SetValue(AspectProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// No setter: State, CurrentTime and TotalTime change only through SetValue on their
        /// bindable properties, and that is what triggers the dispatch callbacks below.
        /// </summary>
        public MediaPlayerState State
        {
            get
            {
                return (MediaPlayerState)GetValue(StateProperty);
            }
        }

        public bool Controls
        {
            get
            {
                return (bool)GetValue(ControlsProperty);
            }
            set
            {
                if (this.Controls.Equals(value))
                {
                    return;
                }

                SetValue(ControlsProperty, value);
                OnPropertyChanged();
            }
        }

        public TimeSpan CurrentTime
        {
            get
            {
                return (TimeSpan)GetValue(CurrentTimeProperty);
            }
        }

        public TimeSpan TotalTime
        {
            get
            {
                return (TimeSpan)GetValue(TotalTimeProperty);
            }
        }

        //
        // Methods
        //

        public void Play()
        {
            PlayRequested?.Invoke(this, new MediaPlayerRequestArgs());
        }

        public void Pause()
        {
            PauseRequested?.Invoke(this, new MediaPlayerRequestArgs());
        }

        public void Stop()
        {
            StopRequested?.Invoke(this, new MediaPlayerRequestArgs());
        }

        /// <summary>
        /// Treats the integer as whole seconds, so Seek(90) requests a seek to 1 minute 30 seconds.
        /// </summary>
        public void Seek(int value)
        {
            Seek(TimeSpan.FromSeconds(value));
        }

        public void Seek(TimeSpan value)
        {
            // The target time travels in SeekValue; the other requests leave it at TimeSpan.Zero.
            SeekRequested?.Invoke(this, new MediaPlayerRequestArgs { SeekValue = value });
        }

        /// <summary>
        /// Static because bindable property callbacks receive the owner as a BindableObject; it
        /// casts back and forwards to the instance dispatcher.
        /// </summary>
        protected static void OnStatePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            ((MediaPlayer)bindable).DispatchStateChanged();
        }

        protected void DispatchStateChanged()
        {
            // Reads all three values at dispatch time, so state handlers also see the times
            // current at this moment.
            var args = new MediaPlayerStateChangedArgs
            {
                State = State,
                CurrentTime = CurrentTime,
                TotalTime = TotalTime
            };

            // The event fires before the command, and an exception thrown by a handler propagates
            // out and keeps the command from running.
            OnStateChanged?.Invoke(this, args);

            StateCommand?.Execute(args);
        }

        protected static void OnProgressPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            ((MediaPlayer)bindable).DispatchProgressChanged();
        }

        protected void DispatchProgressChanged()
        {
            var args = new MediaPlayerProgressChangedArgs
            {
                CurrentTime = CurrentTime,
                TotalTime = TotalTime
            };

            OnProgress?.Invoke(this, args);

            ProgressCommand?.Execute(args);
        }
    }

    /// <summary>
    /// Pairs a location string with how it is to be read; FromUri keeps the URI's OriginalString,
    /// so the text stays as written.
    /// </summary>
    public class MediaPlayerSource
    {
        public MediaPlayerSourceType Type { get; set; }

        public string Path { get; set; }

        public static MediaPlayerSource FromFile(string file)
        {
            return new MediaPlayerSource { Path = file, Type = MediaPlayerSourceType.File };
        }

        public static MediaPlayerSource FromResource(string name)
        {
            return new MediaPlayerSource { Path = name, Type = MediaPlayerSourceType.Resource };
        }

        public static MediaPlayerSource FromUri(Uri uri)
        {
            return new MediaPlayerSource { Path = uri.OriginalString, Type = MediaPlayerSourceType.Uri };
        }
    }

    public sealed class MediaPlayerSourceConverter : TypeConverter
    {
        /// <summary>
        /// Picks the source kind in order: null throws; an absolute URI with the file scheme
        /// becomes a File source holding the original string, and any other absolute URI becomes a
        /// Uri source; any other string becomes a File source if such a file exists on disk, else a
        /// Resource source. For example an http address gives Uri, while a bare name like intro.mp4
        /// with no such file gives Resource.
        /// </summary>
        public override object ConvertFromInvariantString(string value)
        {
            if (value == null)
            {
                throw new InvalidOperationException(string.Format("Cannot convert \"{0}\" into {1}", value, typeof(ImageSource)));
            }

            Uri uri;
            if (Uri.TryCreate(value, UriKind.Absolute, out uri))
            {
                return uri.Scheme == "file" ? MediaPlayerSource.FromFile(value) : MediaPlayerSource.FromUri(uri);
            }

            if (!System.IO.File.Exists(value))
            {
                return MediaPlayerSource.FromResource(value);
            }

            return MediaPlayerSource.FromFile(value);
        }
    }

    /// <summary>
    /// Extends the progress args, so state handlers also receive CurrentTime, TotalTime and
    /// Progress.
    /// </summary>
    public class MediaPlayerStateChangedArgs : MediaPlayerProgressChangedArgs
    {
        public MediaPlayerState State { get; set; }
    }

    public class MediaPlayerProgressChangedArgs
    {
        public TimeSpan CurrentTime { get; set; }

        public TimeSpan TotalTime { get; set; }

        public double Progress
        {
            get
            {
                // Fraction of the total played: 30 seconds into a 120 second item gives 30 / 120 =
                // 0.25.
                return this.CurrentTime.TotalSeconds / this.TotalTime.TotalSeconds;
            }
        }
    }

    public class MediaPlayerRequestArgs
    {
        /// <summary>
        /// Read only by SeekRequested handlers.
        /// </summary>
        public TimeSpan SeekValue { get; set; }
    }
}
