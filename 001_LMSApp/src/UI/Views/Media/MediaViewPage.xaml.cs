/*
 * Shows one media item at a time inside the XAML grid `container`, building the view from the
 * ContentType of the bound MediaViewPageViewModel: an audio player, an external-content card, an
 * image, a video player or a web view. When a ContentType notification carries a value that
 * differs from the cached one, InitializeCurrentContent clears the player fields, removes the old
 * view, builds the new one with bindings to the same model properties, wraps it in a 280-high gray
 * ContentView and adds it at cell 0,0. On Android, video and web content subscribe to device
 * orientation changes: landscape hides the page chrome and expands the player, and portrait
 * restores the chrome after half a second. Leaving the page unsubscribes and pauses any player.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using FFImageLoading.Forms;
using LMS.App.UI.Components;
using LMS.App.UI.I18N;
using LMS.App.UI.ViewModels.Media;
using LMS.App.UI.Views.Base;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Views.Media
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MediaViewPage : BaseVMContentPage
    {
        private const double CONTENT_HEIGHT_PERCENT = 0.45;

        /// <summary>
        /// Typed copy of BindingContext, redone by an `as` cast on every context change; it is null
        /// when the context is some other type.
        /// </summary>
        private MediaViewPageViewModel _mediaBindingContext;
        /// <summary>
        /// Type of the view now built. It starts null, so the first ContentType notification that
        /// carries a value triggers a build.
        /// </summary>
        private MediaViewPageContentType? _currentContentType;
        /// <summary>
        /// View now inside `container`. After InitializeCurrentContent it holds the gray wrapper
        /// ContentView, not the inner player, and both DestroyCurrentContent and the orientation
        /// handler rely on that.
        /// </summary>
        private View _currentContent;

        /// <summary>
        /// Set only while the current type is Audio (and _videoPlayer only while it is Video).
        /// Otherwise each is null, so the `?.` calls in pause and seek reach at most the active
        /// player.
        /// </summary>
        protected AudioPlayer _audioPlayer;
        protected MediaPlayer _videoPlayer;

        public MediaViewPage()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // The cast has to run before any property notification is handled, because the handler
            // below reads ContentType through this field.
            _mediaBindingContext = BindingContext as MediaViewPageViewModel;
        }

        protected override void OnBindingContextPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnBindingContextPropertyChanged(sender, e);

            // nameof yields "ContentType". The second test rebuilds only on a real change, so
            // repeated notifications with the same value do not tear down a playing view.
            if (e.PropertyName == nameof(_mediaBindingContext.ContentType) && _currentContentType != _mediaBindingContext.ContentType)
            {
                _currentContentType = _mediaBindingContext.ContentType;
                InitializeCurrentContent();
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Subscribes again, because OnDisappearing removed the handler.
            TryWatchOrientationChanges();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Removing a handler that was never attached does nothing, so this runs even for
            // content types that never subscribed.
            CrossDeviceOrientation.Current.OrientationChanged -= OnDeviceOrientationChanged;

            // The players are paused, not released; the fields still point at them until the next
            // rebuild.
            _audioPlayer?.Pause();
            _videoPlayer?.Pause();
        }

        /// <summary>
        /// Video and web may rotate freely. Every other type is locked to portrait, and so is a
        /// null type before any content is built.
        /// </summary>
        protected override void UpdateOrientationLock()
        {
            if (_currentContentType == MediaViewPageContentType.Video ||
                _currentContentType == MediaViewPageContentType.Web)
            {
                CrossDeviceOrientation.Current.UnlockOrientation();
            }
            else
            {
                CrossDeviceOrientation.Current.LockOrientation(DeviceOrientations.Portrait);
            }
        }

        /// <summary>
        /// Forwards the position to whichever player exists; if the content is not audio or video,
        /// both fields are null and nothing happens.
        /// </summary>
        public void TrySeekPlayer(int time)
        {
            _audioPlayer?.Seek(time);
            _videoPlayer?.Seek(time);
        }

        protected void InitializeCurrentContent()
        {
            // The player fields are cleared first, so a type without a player leaves no stale
            // reference for TrySeekPlayer or OnDisappearing to act on.
            _audioPlayer = null;
            _videoPlayer = null;

            DestroyCurrentContent();

            // A null type, or a value no case matches, leaves _currentContent null after
            // DestroyCurrentContent, so the block below adds nothing.
            if (_currentContentType != null)
            {
                switch ((MediaViewPageContentType)_currentContentType)
                {
                    case MediaViewPageContentType.Audio:
                        _currentContent = InitializeAudioContent();

                        break;
                    case MediaViewPageContentType.External:
                        _currentContent = InitializeExternalContent();

                        break;
                    case MediaViewPageContentType.Image:
                        _currentContent = InitializeImageContent();

                        break;
                    case MediaViewPageContentType.Video:
                        _currentContent = InitializeVideoContent();

                        break;
                    case MediaViewPageContentType.Web:
                        _currentContent = InitializeWebContent();

                        break;
                }
            }

            if (_currentContent != null)
            {
                // The inner view fills the wrapper; the wrapper fixes the height at 280, pins it
                // to the top and adds 10 of padding on a light-gray background.
                _currentContent.HorizontalOptions = LayoutOptions.FillAndExpand;
                _currentContent.VerticalOptions = LayoutOptions.FillAndExpand;

                var contentContainer = new ContentView
                {
                    BackgroundColor = Color.FromHex("#EEEEEE"),
                    Content = _currentContent,
                    HeightRequest = 280,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    Padding = 10
                };

                // The field now points at the wrapper, so the next DestroyCurrentContent removes
                // the wrapper itself and the orientation handler can change its padding.
                _currentContent = contentContainer;

                container.Children.Add(_currentContent, 0, 0);
            }

            // The new type may be Video or Web while the page is already visible, so the
            // orientation subscription is checked again here.
            TryWatchOrientationChanges();
        }

        /// <summary>
        /// Builds the audio player. Source binds to ContentPath and cover to ThumbPath, and the
        /// progress and state commands are the same ones the video player uses; _audioPlayer keeps
        /// the instance for seek and pause.
        /// </summary>
        protected View InitializeAudioContent()
        {
            _audioPlayer = new AudioPlayer
            {
                BindingContext = _mediaBindingContext
            };

            _audioPlayer.SetBinding(AudioPlayer.SourceProperty, nameof(_mediaBindingContext.ContentPath));
            _audioPlayer.SetBinding(AudioPlayer.CoverProperty, nameof(_mediaBindingContext.ThumbPath));
            _audioPlayer.SetBinding(AudioPlayer.ProgressCommandProperty, nameof(_mediaBindingContext.AudioVideoPlayerProgressChanged));
            _audioPlayer.SetBinding(AudioPlayer.StateCommandProperty, nameof(_mediaBindingContext.AudioVideoPlayerStateChanged));

            return _audioPlayer;
        }

        /// <summary>
        /// Builds a vertical stack with the ThumbPath image above a button. The button shows the
        /// localized access text in upper case and runs OpenFileCommand.
        /// </summary>
        protected View InitializeExternalContent()
        {
            var externalContent = new StackLayout
            {
                BindingContext = _mediaBindingContext
            };

            var externalImage = new Components.Image
            {
                Aspect = Aspect.AspectFill,
                BindingContext = _mediaBindingContext,
                SvgWidthRequest = 50,
                SvgHeightRequest = 50,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            externalImage.SetBinding(Components.Image.SourceProperty, nameof(_mediaBindingContext.ThumbPath));

            var externalAccessButton = new Button
            {
                BindingContext = _mediaBindingContext,
                CornerRadius = 0,
                HeightRequest = 45,
                Text = Expressions.PageMediaViewAccessContent.ToUpper()
            };

            externalAccessButton.SetBinding(Button.CommandProperty, nameof(_mediaBindingContext.OpenFileCommand));

            externalContent.Children.Add(externalImage);
            externalContent.Children.Add(externalAccessButton);

            return externalContent;
        }

        /// <summary>
        /// Builds a CachedImage of ContentPath, fitted on black. The tap recognizer sits on the
        /// surrounding ContentView, so taps on the 10-unit padding also run ViewImageCommand.
        /// </summary>
        protected View InitializeImageContent()
        {
            var imageContent = new CachedImage
            {
                BindingContext = _mediaBindingContext,
                Aspect = Aspect.AspectFit
            };

            imageContent.SetBinding(CachedImage.SourceProperty, nameof(_mediaBindingContext.ContentPath));

            var imageGesture = new TapGestureRecognizer();

            imageGesture.SetBinding(TapGestureRecognizer.CommandProperty, nameof(_mediaBindingContext.ViewImageCommand));

            var imageContentView = new ContentView
            {
                BindingContext = _mediaBindingContext,
                BackgroundColor = Color.Black,
                Content = imageContent,
                Padding = 10
            };

            imageContentView.GestureRecognizers.Add(imageGesture);

            return imageContentView;
        }

        /// <summary>
        /// Builds the video player, fitted on black, with the same ContentPath source and shared
        /// progress and state commands as audio; _videoPlayer keeps it for seek and pause.
        /// </summary>
        protected View InitializeVideoContent()
        {
            _videoPlayer = new MediaPlayer
            {
                BindingContext = _mediaBindingContext,
                Aspect = MediaPlayerAspect.AspectFit,
                BackgroundColor = Color.Black
            };

            _videoPlayer.SetBinding(MediaPlayer.SourceProperty, nameof(_mediaBindingContext.ContentPath));
            _videoPlayer.SetBinding(MediaPlayer.ProgressCommandProperty, nameof(_mediaBindingContext.AudioVideoPlayerProgressChanged));
            _videoPlayer.SetBinding(MediaPlayer.StateCommandProperty, nameof(_mediaBindingContext.AudioVideoPlayerStateChanged));

            return _videoPlayer;
        }

        /// <summary>
        /// Builds a web view of PlayerUrl (not ContentPath), with its navigating and navigated
        /// commands bound to the model.
        /// </summary>
        protected View InitializeWebContent()
        {
            var webView = new Components.WebView
            {
                BindingContext = _mediaBindingContext,
                BackgroundColor = Color.Black,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            webView.SetBinding(Xamarin.Forms.WebView.SourceProperty, nameof(_mediaBindingContext.PlayerUrl));
            webView.SetBinding(Components.WebView.NavigatingCommandProperty, nameof(_mediaBindingContext.WebViewNavigatingCommand));
            webView.SetBinding(Components.WebView.NavigatedCommandProperty, nameof(_mediaBindingContext.WebViewNavigatedCommand));

            var loadingIndicator = new Components.ActivityIndicator
            {
                BindingContext = _mediaBindingContext,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            loadingIndicator.SetBinding(Components.ActivityIndicator.IsRunningProperty, nameof(_mediaBindingContext.IsWebViewNavigating));

            var webViewContent = new Grid
            {
                BindingContext = _mediaBindingContext
            };

            // Both children share cell 0,0. The indicator is added second, so it is drawn over the
            // web view and spins while IsWebViewNavigating is true.
            webViewContent.Children.Add(webView, 0, 0);
            webViewContent.Children.Add(loadingIndicator, 0, 0);

            return webViewContent;
        }

        /// <summary>
        /// Removes the current wrapper from `container` when there is one and then clears the
        /// field; if there is none, `container` is left untouched.
        /// </summary>
        protected void DestroyCurrentContent()
        {
            if (_currentContent != null)
            {
                container.Children.Remove(_currentContent);
            }

            _currentContent = null;
        }

        protected void TryWatchOrientationChanges()
        {
            // Only Android with Video or Web content watches rotation; every other combination
            // returns without touching the subscription.
            if (Device.RuntimePlatform != Device.Android ||
                (_currentContentType != MediaViewPageContentType.Video && _currentContentType != MediaViewPageContentType.Web))
            {
                return;
            }

            // Removing before adding keeps exactly one subscription. For example, OnAppearing
            // followed by a change to Video reaches this point twice, yet the handler stays
            // attached once.
            CrossDeviceOrientation.Current.OrientationChanged -= OnDeviceOrientationChanged;
            CrossDeviceOrientation.Current.OrientationChanged += OnDeviceOrientationChanged;
        }

        /// <summary>
        /// Both landscape directions switch to full view: the three page flags are cleared, the
        /// status bar is hidden through the model, the wrapper loses its padding and fills
        /// vertically, `container` fills the page and infoContainer is hidden.
        /// </summary>
        private void OnDeviceOrientationChanged(object sender, OrientationChangedEventArgs e)
        {
            if (e.Orientation == DeviceOrientations.Landscape ||
                e.Orientation == DeviceOrientations.LandscapeFlipped)
            {
                HasToolbar = false;
                HasOfflineMessage = false;
                HasDownloadProgressMessage = false;

                _mediaBindingContext?.UpdateStatusBarVisibility(false);

                if (_currentContent is ContentView contentContainer)
                {
                    contentContainer.Padding = 0;
                    contentContainer.VerticalOptions = LayoutOptions.FillAndExpand;
                }

                container.VerticalOptions = LayoutOptions.FillAndExpand;
                infoContainer.IsVisible = false;
            }
            else
            {
                // The three flags are turned back on only when AccessToken is null or whitespace.
                // With a token they keep their current value, which is false after a landscape
                // pass.
                if (String.IsNullOrWhiteSpace(_mediaBindingContext?.AccessToken))
                {
                    HasToolbar = true;
                    HasOfflineMessage = true;
                    HasDownloadProgressMessage = true;
                }

                _mediaBindingContext?.UpdateStatusBarVisibility(true);

                // The layout restore runs once, half a second after the status bar is shown again;
                // returning false stops the timer after that first tick.
                Device.StartTimer(TimeSpan.FromSeconds(0.5), () =>
                {
                    if (_currentContent is ContentView contentContainer)
                    {
                        contentContainer.Padding = 10;
                        contentContainer.VerticalOptions = LayoutOptions.Start;
                    }

                    container.VerticalOptions = LayoutOptions.StartAndExpand;
                    infoContainer.IsVisible = true;

                    return false;
                });
            }
        }
    }

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MediaViewVideoTourDialog : BasePopupPage
    {
        public MediaViewVideoTourDialog()
        {
            InitializeComponent();
        }
    }
}
