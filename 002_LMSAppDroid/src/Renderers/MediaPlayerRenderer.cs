/*
 * Plays video for a MediaPlayer element through an Android VideoView placed in a black
 * RelativeLayout, with a transparent full-size play button on top. Play, pause, stop and seek
 * requests raised by the element are carried out on the VideoView. The VideoView's prepared,
 * completion and error events, plus a 100 ms polling timer, write state, total time and current
 * time back through SetValueFromRenderer. OnElementChanged builds the native views first, because
 * the event wiring needs them, then moves subscriptions from the old element to the new one. The
 * timer keeps rescheduling while _timerMustBeRunning is true, and clearing that flag ends it at
 * the next tick.
 */
using Android.Content;
using Android.Net;
using Android.Views;
using Android.Widget;
using LMS.App.UI.Components;
using System;
using System.ComponentModel;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using RelativeLayout = Android.Widget.RelativeLayout;

namespace LMS.App.Droid.Renderers
{
    public class MediaPlayerRenderer : ViewRenderer<MediaPlayer, RelativeLayout>
    {
        protected VideoView _player;
        /// <summary>
        /// Kept so that UpdateVideoAspect can change the VideoView's positioning rules in place.
        /// </summary>
        protected RelativeLayout.LayoutParams _playerLayoutParams;
        protected MediaController _mediaController;
        /// <summary>
        /// Return value of each timer tick; false makes Device.StartTimer stop rescheduling.
        /// </summary>
        protected bool _timerMustBeRunning;

        public MediaPlayerRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<MediaPlayer> e)
        {
            base.OnElementChanged(e);

            // Must run before the wiring below, which uses _player.
            BuildNativeControlIfNotExists();

            if (e.OldElement != null)
            {
                e.OldElement.PlayRequested -= OnElementPlayRequested;
                e.OldElement.PauseRequested -= OnElementPauseRequested;
                e.OldElement.StopRequested -= OnElementStopRequested;
                e.OldElement.SeekRequested -= OnElementSeekRequested;

                _player.Completion -= OnPlayerCompletion;
                _player.Error -= OnPlayerError;
                _player.Prepared -= OnPlayerPrepared;

                _timerMustBeRunning = false;
            }

            if (e.NewElement != null)
            {
                e.NewElement.PlayRequested += OnElementPlayRequested;
                e.NewElement.PauseRequested += OnElementPauseRequested;
                e.NewElement.StopRequested += OnElementStopRequested;
                e.NewElement.SeekRequested += OnElementSeekRequested;

                _player.Completion += OnPlayerCompletion;
                _player.Error += OnPlayerError;
                _player.Prepared += OnPlayerPrepared;

                _timerMustBeRunning = true;
                // A new 100 ms timer starts for each attached element.
                Device.StartTimer(TimeSpan.FromMilliseconds(100), OnDeviceTimerCompleted);

                // Source, aspect and controls are applied once here; after that, only the matching
                // property change reapplies each one.
                TryUpdateVideoVideoSource();
                UpdateVideoAspect();
                UpdateControlsStatus();
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == MediaPlayer.SourceProperty.PropertyName)
            {
                TryUpdateVideoVideoSource();
            }

            if (e.PropertyName == MediaPlayer.AspectProperty.PropertyName)
            {
                UpdateVideoAspect();
            }

            if (e.PropertyName == MediaPlayer.ControlsProperty.PropertyName)
            {
                UpdateControlsStatus();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (Element != null)
            {
                Element.PlayRequested -= OnElementPlayRequested;
                Element.PauseRequested -= OnElementPauseRequested;
                Element.StopRequested -= OnElementStopRequested;
                Element.SeekRequested -= OnElementSeekRequested;
            }

            if (_player != null)
            {
                _player.Completion -= OnPlayerCompletion;
                _player.Error -= OnPlayerError;
                _player.Prepared -= OnPlayerPrepared;
            }

            // Cleared after unsubscribing so the next timer tick returns false and the timer ends.
            _timerMustBeRunning = false;

            base.Dispose(disposing);
        }

        protected void BuildNativeControlIfNotExists()
        {
            if (Control == null)
            {
                _playerLayoutParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

                _player = new VideoView(Context)
                {
                    LayoutParameters = _playerLayoutParams
                };

                // The button fills the whole player area, so a tap anywhere starts playback the
                // first time.
                var playButton = new Android.Widget.ImageButton(Context)
                {
                    LayoutParameters = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
                };

                playButton.SetBackgroundColor(Android.Graphics.Color.Transparent);
                playButton.SetImageDrawable(Context.GetDrawable(Resource.Drawable.comp_media_player_play_button));
                playButton.Click += OnPlayButtonClick;

                var playerControl = new RelativeLayout(Context);
                playerControl.SetBackgroundColor(Android.Graphics.Color.Black);

                playerControl.AddView(_player);
                playerControl.AddView(playButton);

                SetNativeControl(playerControl);
            }
        }

        private void OnPlayButtonClick(object sender, EventArgs e)
        {
            // Duration stays non-positive until the video is prepared, so a tap before then does
            // not start playback.
            if (_player.Duration > 0 && !_player.IsPlaying)
            {
                _player.Start();
            }

            // The button is hidden even when playback did not start, and nothing in this class
            // shows it again.
            if (sender != null && sender.GetType().IsSubclassOf(typeof(Android.Views.View)))
            {
                ((Android.Views.View)sender).Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Like the other request handlers, this acts only once the player has a positive duration,
        /// and it reports the new state to the element only when the action was taken.
        /// </summary>
        protected void OnElementPlayRequested(object sender, MediaPlayerRequestArgs e)
        {
            if (_player.Duration > 0 && !_player.IsPlaying)
            {
                _player.Start();
                Element.SetValueFromRenderer(MediaPlayer.StateProperty, MediaPlayerState.Playing);
            }
        }

        protected void OnElementPauseRequested(object sender, MediaPlayerRequestArgs e)
        {
            if (_player.Duration > 0 && _player.IsPlaying)
            {
                _player.Pause();
                Element.SetValueFromRenderer(MediaPlayer.StateProperty, MediaPlayerState.Paused);
            }
        }

        protected void OnElementStopRequested(object sender, MediaPlayerRequestArgs e)
        {
            if (_player.Duration > 0)
            {
                // Stop is a pause plus a rewind to the start, and it is reported as Paused rather
                // than Stopped.
                _player.Pause();
                _player.SeekTo(0);
                Element.SetValueFromRenderer(MediaPlayer.StateProperty, MediaPlayerState.Paused);
            }
        }

        protected void OnElementSeekRequested(object sender, MediaPlayerRequestArgs e)
        {
            if (_player.Duration > 0)
            {
                // Seconds are clamped between 0 and the whole-second duration, rounded, then
                // turned back to milliseconds. With a 95,500 ms video, a 120 s request seeks to
                // 95,000 and a 10.6 s request seeks to 11,000. Negative values seek to 0.
                _player.SeekTo(Convert.ToInt32(Math.Max(0, Math.Min(e.SeekValue.TotalSeconds, _player.Duration / 1000))) * 1000);
            }
        }

        private void OnPlayerCompletion(object sender, EventArgs e)
        {
            // Setting Finished before the rewind keeps the timer from turning the state into
            // Paused.
            Element.SetValueFromRenderer(MediaPlayer.StateProperty, MediaPlayerState.Finished);
            _player.SeekTo(0);
        }

        private void OnPlayerError(object sender, Android.Media.MediaPlayer.ErrorEventArgs e)
        {
            Element.SetValueFromRenderer(MediaPlayer.StateProperty, MediaPlayerState.Failed);
        }

        protected void OnPlayerPrepared(object sender, EventArgs e)
        {
            // Total time comes from the prepared player's duration in milliseconds. Because the
            // player is not playing, the timer replaces this Stopped state with Paused at its next
            // tick.
            Element.SetValueFromRenderer(MediaPlayer.StateProperty, MediaPlayerState.Stopped);
            Element.SetValueFromRenderer(MediaPlayer.TotalTimeProperty, TimeSpan.FromMilliseconds(_player.Duration));
        }

        protected bool OnDeviceTimerCompleted()
        {
            if (Element != null && _player != null)
            {
                // Polling picks up state changes made outside the request handlers, such as taps
                // on the system media controller.
                if (_player.IsPlaying && Element.State != MediaPlayerState.Playing){
                    Element.SetValueFromRenderer(MediaPlayer.StateProperty, MediaPlayerState.Playing);
                }

                if (!_player.IsPlaying && Element.State != MediaPlayerState.Paused && Element.State != MediaPlayerState.Finished)
                {
                    Element.SetValueFromRenderer(MediaPlayer.StateProperty, MediaPlayerState.Paused);
                }

                // CurrentTime is pushed only when it differs from the player's position, so
                // bindings are not updated every 100 ms while paused.
                if (Element.CurrentTime.TotalMilliseconds != _player.CurrentPosition)
                {
                    Element.SetValueFromRenderer(MediaPlayer.CurrentTimeProperty, TimeSpan.FromMilliseconds(_player.CurrentPosition));
                }
            }

            return _timerMustBeRunning;
        }

        protected void TryUpdateVideoVideoSource()
        {
            // Source is a string that MediaPlayerSourceConverter parses into a type and a path; a
            // blank or null source leaves the current video loaded.
            if (Element.Source != null && !string.IsNullOrWhiteSpace(Element.Source))
            {
                var source = (MediaPlayerSource)new MediaPlayerSourceConverter().ConvertFromInvariantString(Element.Source);
                switch (source.Type)
                {
                    case MediaPlayerSourceType.Uri:
                        _player.SetVideoURI(Android.Net.Uri.Parse(source.Path));
                        break;
                    case MediaPlayerSourceType.File:
                        _player.SetVideoPath(source.Path);
                        break;
                    case MediaPlayerSourceType.Resource:
                        string location = "android.resource://" + Context.PackageName + "/raw/" + Path.GetFileNameWithoutExtension(source.Path).ToLowerInvariant();
                        _player.SetVideoURI(Android.Net.Uri.Parse(location));
                        break;
                }
            }
        }

        protected void UpdateVideoAspect()
        {
            if (_playerLayoutParams != null)
            {
                // All five rules are removed first so switching aspects never leaves an earlier
                // rule in place. Any aspect other than the two below leaves no rule, so the view
                // sits at the layout's top-left.
                _playerLayoutParams.RemoveRule(LayoutRules.AlignParentTop);
                _playerLayoutParams.RemoveRule(LayoutRules.AlignParentBottom);
                _playerLayoutParams.RemoveRule(LayoutRules.AlignParentLeft);
                _playerLayoutParams.RemoveRule(LayoutRules.AlignParentRight);
                _playerLayoutParams.RemoveRule(LayoutRules.CenterInParent);

                switch (Element.Aspect)
                {
                    case MediaPlayerAspect.AspectFit:
                        _playerLayoutParams.AddRule(LayoutRules.CenterInParent);
                        break;
                    case MediaPlayerAspect.Fill:
                        _playerLayoutParams.AddRule(LayoutRules.AlignParentTop);
                        _playerLayoutParams.AddRule(LayoutRules.AlignParentBottom);
                        _playerLayoutParams.AddRule(LayoutRules.AlignParentLeft);
                        _playerLayoutParams.AddRule(LayoutRules.AlignParentRight);
                        break;
                }
            }
        }

        protected void UpdateControlsStatus()
        {
            if (Element.Controls)
            {
                // A new MediaController is created on every change to true and tied to the player.
                _mediaController = new MediaController(Context);
                _mediaController.SetMediaPlayer(_player);
            }
            else
            {
                // Passing null to SetMediaController removes the on-screen controls.
                _mediaController?.SetMediaPlayer(null);
                _mediaController = null;
            }

            if (_player != null)
            {
                _player.SetMediaController(_mediaController);
            }
        }
    }
}
