/*
 * Drives a single media detail page. On first navigation it reads a media id and an optional
 * access token, loads the comment switches from remote configuration, fetches the media record and
 * then the token's data. ParseMediaDataAndBuildScreen turns the shared Media instance into bound
 * display state: paths, player URL, content type, availability, category, view and rating texts. A
 * two-tab menu (info, comments) gates comment loading, which pages five at a time and merges by
 * id. For audio and video, player events advance a furthest-watched mark, block forward seeks past
 * it unless the token's progress rule is met, and save playback stats, sending the access token
 * once its required percentage is reached.
 */
using LMS.App.Domain;
using LMS.App.Domain.Contracts.Application.App;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Helper;
using LMS.App.Domain.Contracts.Application.Media;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.Domain.Contracts.DistributedServices.Configuration;
using LMS.App.Domain.Contracts.DistributedServices.Media;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.UI;
using LMS.App.Domain.Contracts.UI.Native;
using LMS.App.Domain.Entities.Media;
using LMS.App.Domain.Enum;
using LMS.App.Domain.Identifiers.Configuration;
using LMS.App.DTO;
using LMS.App.DTO.Media;
using LMS.App.Infrastructure.MVVM;
using LMS.App.UI.Components;
using LMS.App.UI.ViewModels.Base;
using LMS.App.UI.Views;
using LMS.App.UI.Views.Helper;
using LMS.App.UI.Views.Media;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Application = Xamarin.Forms.Application;
using MediaViewExpressions = LMS.App.UI.I18N.Expressions;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using LMS.App.UI.Helpers;
using System.Web;
using LMS.App.Domain.Enum.Core;
using LMS.App.Application.Core.Adapters;
using LMS.App.Domain.Enum.UI;

namespace LMS.App.UI.ViewModels.Media
{
    /// <summary>
    /// Navigation, dialogs, app context, connectivity (IsConnected), IsWaiting and _pageInstance
    /// come from BaseViewModel. Every command is created once, from the constructor, through the
    /// virtual InitializeCommands.
    /// </summary>
    public class MediaViewPageViewModel : BaseViewModel
    {
        #region Protected Properties

        /// <summary>
        /// The Lazy&lt;T&gt; wrappers create their service only when Value is first read, so
        /// services used only on some paths are not built for every page.
        /// </summary>
        protected readonly Lazy<IConfigurationRemoteService> _configurationRemoteService;
        protected readonly Domain.Contracts.UI.Native.IFileNativeService _fileNativeService;
        protected readonly Lazy<IMediaAccessTokenRemoteService> _mediaAccessTokenRemoteService;
        protected readonly IMediaCommentRemoteService _mediaCommentRemoteService;
        protected readonly IMediaService _mediaService;
        protected readonly IMessageService _messageService;
        protected readonly Lazy<IPlaybackStatsRemoteService> _playbackStatsRemoteService;
        protected readonly Lazy<IStatusBarNativeService> _statusBarNativeService;
        protected readonly ITourService _tourService;
        protected readonly Lazy<IUrlService> _urlService;

        #endregion

        #region Public Properties

        /// <summary>
        /// Set from the "media" or "mediaId" navigation parameter; the page loads only when it is
        /// above zero, and comment calls use it as their key.
        /// </summary>
        private int _mediaId;
        public int MediaId
        {
            get { return _mediaId; }
            set
            {
                if (_mediaId == value)
                    return;

                _mediaId = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Empty rather than null when no token was passed. When non-empty, its data is fetched
        /// after the media loads, and it is sent with playback stats once the progress rule is met.
        /// </summary>
        private string _accessToken;
        public string AccessToken
        {
            get { return _accessToken; }
            set
            {
                if (string.Equals(_accessToken, value, StringComparison.Ordinal))
                    return;

                _accessToken = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Null when no token was passed or its lookup failed; null makes CanSeekForward true and
        /// stops the token from ever being sent. Completed is flipped locally after a save that
        /// carried the token.
        /// </summary>
        private MediaAccessTokenDTO _accessTokenData;
        public MediaAccessTokenDTO AccessTokenData
        {
            get { return _accessTokenData; }
            set
            {
                if (object.Equals(_accessTokenData, value))
                    return;

                _accessTokenData = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// OnNavigatedTo uses null here to tell a first visit from a return to the page. Most Parse
        /// methods dereference it, so they may run only after it has been set.
        /// </summary>
        private Domain.Entities.Media.Media _media;
        public Domain.Entities.Media.Media Media
        {
            get { return _media; }
            set
            {
                if (object.Equals(_media, value))
                    return;

                _media = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Local file path when downloaded, otherwise Media.ViewUrl; IsDownloaded is derived by
        /// comparing it with ViewUrl, and the image viewer receives it.
        /// </summary>
        private string _contentPath;
        public string ContentPath
        {
            get { return _contentPath; }
            set
            {
                if (string.Equals(_contentPath, value, StringComparison.Ordinal))
                    return;

                _contentPath = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Written by ParsePlayerUrl during a screen build, and overwritten again by
        /// ConvertDownloadToPlayerUrl whenever the open-file command runs for media that is not
        /// downloaded.
        /// </summary>
        private string _playerUrl;
        public string PlayerUrl
        {
            get { return _playerUrl; }
            set
            {
                if (string.Equals(_playerUrl, value, StringComparison.Ordinal))
                    return;

                _playerUrl = value;
                OnPropertyChanged();
            }
        }

        private string _thumbPath;
        public string ThumbPath
        {
            get { return _thumbPath; }
            set
            {
                if (string.Equals(_thumbPath, value, StringComparison.Ordinal))
                    return;

                _thumbPath = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Null until ParseContentType first runs. The tour, orientation unlock and tracking all
        /// check it, so it must be set before they run.
        /// </summary>
        private MediaViewPageContentType? _contentType;
        public MediaViewPageContentType? ContentType
        {
            get { return _contentType; }
            set
            {
                if (_contentType == value)
                    return;

                _contentType = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Starts true in the constructor, so the page reads as loading until the first Navigated
        /// event clears it.
        /// </summary>
        private bool _isWebViewNavigating;
        public bool IsWebViewNavigating
        {
            get { return _isWebViewNavigating; }
            set
            {
                if (_isWebViewNavigating == value)
                    return;

                _isWebViewNavigating = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Always built with two entries: index 0 is the info tab and index 1 the comments tab.
        /// ExecuteTabMenuCommand and ExecuteCreateCommentCommand both address the comments tab by
        /// index 1.
        /// </summary>
        private ObservableCollection<MediaViewPageMenuButton> _mediaViewPageMenuButtons;
        public ObservableCollection<MediaViewPageMenuButton> MediaViewPageMenuButtons
        {
            get { return _mediaViewPageMenuButtons; }
            set
            {
                if (object.Equals(_mediaViewPageMenuButtons, value))
                    return;

                _mediaViewPageMenuButtons = value;
                OnPropertyChanged();
            }
        }

        private bool _allowDownload;
        public bool AllowDownload
        {
            get { return _allowDownload; }
            set
            {
                if (_allowDownload == value)
                    return;

                _allowDownload = value;
                OnPropertyChanged();
            }
        }

        private bool _isDownloading;
        public bool IsDownloading
        {
            get { return _isDownloading; }
            set
            {
                if (_isDownloading == value)
                    return;

                _isDownloading = value;
                OnPropertyChanged();
            }
        }

        private bool _isDownloaded;
        public bool IsDownloaded
        {
            get { return _isDownloaded; }
            set
            {
                if (_isDownloaded == value)
                    return;

                _isDownloaded = value;
                OnPropertyChanged();
            }
        }

        private string _avavailabilityText;
        public string AvavailabilityText
        {
            get { return _avavailabilityText; }
            set
            {
                if (string.Equals(_avavailabilityText, value, StringComparison.Ordinal))
                    return;

                _avavailabilityText = value;
                OnPropertyChanged();
            }
        }

        private string _categoriesText;
        public string CategoriesText
        {
            get { return _categoriesText; }
            set
            {
                if (string.Equals(_categoriesText, value, StringComparison.Ordinal))
                    return;

                _categoriesText = value;
                OnPropertyChanged();
            }
        }

        private string _viewsText;
        public string ViewsText
        {
            get { return _viewsText; }
            set
            {
                if (string.Equals(_viewsText, value, StringComparison.Ordinal))
                    return;

                _viewsText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Holds star tokens, not plain text; ParseRatingText rebuilds it from scratch from
        /// Media.Rating.
        /// </summary>
        private string _ratingText;
        public string RatingText
        {
            get { return _ratingText; }
            set
            {
                if (string.Equals(_ratingText, value, StringComparison.Ordinal))
                    return;

                _ratingText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Read from the "HabilitaComentarios" configuration key; false whenever the configuration
        /// call fails or returns nothing.
        /// </summary>
        private bool _commentsActive;
        public bool CommentsActive
        {
            get { return _commentsActive; }
            set
            {
                if (_commentsActive == value)
                    return;

                _commentsActive = value;
                OnPropertyChanged();
            }
        }

        private bool _commentsLikesActive;
        public bool CommentsLikesActive
        {
            get { return _commentsLikesActive; }
            set
            {
                if (_commentsLikesActive == value)
                    return;

                _commentsLikesActive = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Null until the first load or comment post; ExecuteGetCommentsCommand keeps it as a
        /// materialized list ordered newest first, and posted comments are put in front.
        /// </summary>
        private IEnumerable<MediaCommentDTO> _comments;
        public IEnumerable<MediaCommentDTO> Comments
        {
            get { return _comments; }
            set
            {
                if (object.Equals(_comments, value))
                    return;

                _comments = value;
                OnPropertyChanged();
            }
        }

        private bool _hasComments;
        public bool HasComments
        {
            get { return _hasComments; }
            set
            {
                if (_hasComments == value)
                    return;

                _hasComments = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True while fewer comments are loaded than Media.CommentsCount reports, e.g. 10 loaded of
        /// 12.
        /// </summary>
        private bool _hasMoreComments;
        public bool HasMoreComments
        {
            get { return _hasMoreComments; }
            set
            {
                if (_hasMoreComments == value)
                    return;

                _hasMoreComments = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Constructors
        
        /// <summary>
        /// InitializeCommands is virtual and called here, so a subclass override runs before the
        /// subclass constructor body has assigned its own fields.
        /// </summary>
        public MediaViewPageViewModel(Lazy<IConfigurationRemoteService> configurationRemoteService, Lazy<IConnectivityService> connectivityService, Domain.Contracts.UI.IDialogService dialogService, Lazy<IDownloadService> downloadService, Domain.Contracts.UI.Native.IFileNativeService fileNativeService, Lazy<IMediaAccessTokenRemoteService> mediaAccessTokenRemoteService, IMediaCommentRemoteService mediaCommentRemoteService, IMediaService mediaService, Domain.Contracts.UI.IMessageService messageService, INavigationService navigationService, Lazy<INotificationSentService> notificationSentService, Lazy<IPlaybackStatsRemoteService> playbackStatsRemoteService, IPushNotificationService pushNotificationService, Lazy<IStatusBarNativeService> statusBarNativeService, ITourService tourService, Lazy<IUrlService> urlService, Lazy<IAppContext> appContext) : base(connectivityService, dialogService, downloadService, navigationService, notificationSentService, pushNotificationService, appContext)
        {
            _configurationRemoteService = configurationRemoteService;
            _fileNativeService = fileNativeService;
            _mediaAccessTokenRemoteService = mediaAccessTokenRemoteService;
            _mediaCommentRemoteService = mediaCommentRemoteService;
            _mediaService = mediaService;
            _messageService = messageService;
            _playbackStatsRemoteService = playbackStatsRemoteService;
            _statusBarNativeService = statusBarNativeService;
            _tourService = tourService;
            _urlService = urlService;
            IsWebViewNavigating = true;

            InitializeCommands();
        }

        #endregion

        #region Public Commands

        /// <summary>
        /// Command setters are protected so a subclass can swap commands inside an
        /// InitializeCommands override; each setter raises a change only when the instance differs.
        /// </summary>
        private DelegateCommand _initializePageCommand;
        public DelegateCommand InitializePageCommand
        {
            get { return _initializePageCommand; }
            protected set
            {
                if (object.Equals(_initializePageCommand, value))
                    return;

                _initializePageCommand = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand _viewImageCommand;
        public DelegateCommand ViewImageCommand
        {
            get { return _viewImageCommand; }
            protected set
            {
                if (object.Equals(_viewImageCommand, value))
                    return;

                _viewImageCommand = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand _openFileCommand;
        public DelegateCommand OpenFileCommand
        {
            get { return _openFileCommand; }
            protected set
            {
                if (object.Equals(_openFileCommand, value))
                    return;

                _openFileCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Unlike the other commands, the two web view commands have private setters, so subclasses
        /// cannot replace them.
        /// </summary>
        private DelegateCommand<WebViewNavigatingInfo> _webViewNavigatingCommand;
        public DelegateCommand<WebViewNavigatingInfo> WebViewNavigatingCommand
        {
            get { return _webViewNavigatingCommand; }
            private set
            {
                if (object.Equals(_webViewNavigatingCommand, value))
                    return;

                _webViewNavigatingCommand = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand<WebViewNavigatedInfo> _webViewNavigatedCommand;
        public DelegateCommand<WebViewNavigatedInfo> WebViewNavigatedCommand
        {
            get { return _webViewNavigatedCommand; }
            private set
            {
                if (object.Equals(_webViewNavigatedCommand, value))
                    return;

                _webViewNavigatedCommand = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand<MediaViewPageMenuButton> _tabMenuCommand;
        public DelegateCommand<MediaViewPageMenuButton> TabMenuCommand
        {
            get { return _tabMenuCommand; }
            protected set
            {
                if (object.Equals(_tabMenuCommand, value))
                    return;

                _tabMenuCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Takes object rather than bool: ExecuteDownloadCommand acts only on a boxed true, so
        /// null, false or any non-bool argument does nothing.
        /// </summary>
        private DelegateCommand<object> _downloadCommand;
        public DelegateCommand<object> DownloadCommand
        {
            get { return _downloadCommand; }
            protected set
            {
                if (object.Equals(_downloadCommand, value))
                    return;

                _downloadCommand = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand _getCommentsCommand;
        public DelegateCommand GetCommentsCommand
        {
            get { return _getCommentsCommand; }
            protected set
            {
                if (object.Equals(_getCommentsCommand, value))
                    return;

                _getCommentsCommand = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand _createCommentCommand;
        public DelegateCommand CreateCommentCommand
        {
            get { return _createCommentCommand; }
            protected set
            {
                if (object.Equals(_createCommentCommand, value))
                    return;

                _createCommentCommand = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand<MediaCommentDTO> _likeCommentCommand;
        public DelegateCommand<MediaCommentDTO> LikeCommentCommand
        {
            get { return _likeCommentCommand; }
            protected set
            {
                if (object.Equals(_likeCommentCommand, value))
                    return;

                _likeCommentCommand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Both player commands feed the same tracking path, TryUpdateMaxVideoViewedTimeAsync, with
        /// times rounded to whole seconds.
        /// </summary>
        private DelegateCommand<MediaPlayerStateChangedArgs> _audioVideoPlayerStateChanged;
        public DelegateCommand<MediaPlayerStateChangedArgs> AudioVideoPlayerStateChanged
        {
            get { return _audioVideoPlayerStateChanged; }
            protected set
            {
                if (object.Equals(_audioVideoPlayerStateChanged, value))
                    return;

                _audioVideoPlayerStateChanged = value;
                OnPropertyChanged();
            }
        }

        private DelegateCommand<MediaPlayerProgressChangedArgs> _audioVideoPlayerProgressChanged;
        public DelegateCommand<MediaPlayerProgressChangedArgs> AudioVideoPlayerProgressChanged
        {
            get { return _audioVideoPlayerProgressChanged; }
            protected set
            {
                if (object.Equals(_audioVideoPlayerProgressChanged, value))
                    return;

                _audioVideoPlayerProgressChanged = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region Commands Actions

        /// <summary>
        /// Each command wraps the Execute method of the same name through the base class's
        /// CreateCommand; handlers with a CancellationToken parameter use the overloads that accept
        /// one.
        /// </summary>
        protected virtual void InitializeCommands()
        {
            InitializePageCommand = CreateCommand(ExecuteInitializePageCommand);
            ViewImageCommand = CreateCommand(ExecuteViewImageCommandAsync);
            OpenFileCommand = CreateCommand(ExecuteOpenFileCommand);
            WebViewNavigatingCommand = CreateCommand<WebViewNavigatingInfo>(ExecuteWebViewNavigatingCommand);
            WebViewNavigatedCommand = CreateCommand<WebViewNavigatedInfo>(ExecuteWebViewNavigatedCommand);
            TabMenuCommand = CreateCommand<MediaViewPageMenuButton>(ExecuteTabMenuCommand);
            DownloadCommand = CreateCommand<object>(ExecuteDownloadCommand);
            GetCommentsCommand = CreateCommand(ExecuteGetCommentsCommand);
            CreateCommentCommand = CreateCommand(ExecuteCreateCommentCommand);
            LikeCommentCommand = CreateCommand<MediaCommentDTO>(ExecuteLikeCommentCommand);
            AudioVideoPlayerStateChanged = CreateCommand<MediaPlayerStateChangedArgs>(ExecuteAudioVideoPlayerStateChanged);
            AudioVideoPlayerProgressChanged = CreateCommand<MediaPlayerProgressChangedArgs>(ExecuteAudioVideoPlayerProgressChanged);
        }

        /// <summary>
        /// Makes the status bar visible on leaving, since the public UpdateStatusBarVisibility can
        /// hide it while this page is shown.
        /// </summary>
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            UpdateStatusBarVisibility(true);
        }

        /// <summary>
        /// On the first arrival Media is null, so the id and token are read and the page is loaded.
        /// On a return, such as coming back from the image viewer, Media is already set and only
        /// the orientation unlock runs again. If neither parameter gives an id above zero, nothing
        /// is loaded.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (Media == null)
            {
                if (parameters["media"] != null)
                {
                    // The "media" parameter must be a Media entity and takes priority over
                    // "mediaId"; only its id is kept, and the full record is fetched again by the
                    // page command.
                    MediaId = ((Domain.Entities.Media.Media)parameters["media"]).MediaId;
                }
                else if (parameters["mediaId"] != null)
                {
                    // This is an unboxing cast, so "mediaId" must arrive as a boxed int.
                    MediaId = (int)parameters["mediaId"];
                }

                // Defaults to an empty string so later IsNullOrWhiteSpace checks and service calls
                // never receive null.
                AccessToken = parameters["accessToken"] != null ? parameters["accessToken"].ToString() : string.Empty;

                if (MediaId > 0)
                {
                    InitializePageCommand.Execute();
                }
            }
            else
            {
                TryUnlockOrientation();
            }
        }

        /// <summary>
        /// Offline support is decided by whether the passed media is already stored locally. It is
        /// checked only before the first load, while Media is still null.
        /// </summary>
        protected override void InitializeOfflineParameters(INavigationParameters parameters)
        {
            base.InitializeOfflineParameters(parameters);
            if (Media == null && parameters["media"] != null)
            {
                _currentPageSupportsOffline = _mediaService.IsDownloaded((Domain.Entities.Media.Media)parameters["media"]);
            }
            _offlinePageType = typeof(MediaPage);
        }

        /// <summary>
        /// Runs in this order: comment settings, media record, screen build, Android video tour,
        /// orientation unlock, tab menu, first tab selected, and last the token data. Until the
        /// token data arrives, AccessTokenData is null, so the seek and token rules treat the media
        /// as unrestricted.
        /// </summary>
        protected async Task ExecuteInitializePageCommand(CancellationToken cancellationToken)
        {
            var commentConfigList = new[] {
                "HabilitaComentarios",
                "HabilitaCurtirComentario"
            };

            var configCommentResult = await _configurationRemoteService.Value.GetAsync(commentConfigList, ConfigurationIdentifier.Sections.MEDIA, cancellationToken);

            // Both switches fall back to false unless the call succeeds with a non-empty result;
            // each value is passed through Convert.ToBoolean.
            if (configCommentResult.Status == OperationResultStatus.Success && configCommentResult.Data?.Any() == true)
            {
                CommentsActive = Convert.ToBoolean(configCommentResult.Data["HabilitaComentarios"]);
                CommentsLikesActive = Convert.ToBoolean(configCommentResult.Data["HabilitaCurtirComentario"]);
            }
            else
            {
                CommentsActive = false;
                CommentsLikesActive = false;
            }

            // The media fetch gets default instead of cancellationToken, so cancelling the command
            // does not cancel this call.
            var apiResult = await _mediaService.GetAsync(MediaId, AccessToken, default);
            if (apiResult.Status == OperationResultStatus.Success)
            {
                // A successful call with a null payload keeps the Media already held.
                Media = apiResult.Data ?? Media;
                await ParseMediaDataAndBuildScreen();
                await TryShowVideoTourAsync();
                TryUnlockOrientation();
                BuildMediaViewPageMenuButtons();
                // Selecting the first button runs the tab logic to mark the info tab as selected;
                // comments are not loaded here because that needs the button at index 1.
                TabMenuCommand.Execute(MediaViewPageMenuButtons.First());
            }
            else
            {
                await _messageService.ValidateOperationStatusAndShowMessage(apiResult.Status);
            }


            // Token data is looked up only when a token was passed; a failed lookup shows a status
            // message and leaves AccessTokenData unchanged.
            if (!string.IsNullOrWhiteSpace(AccessToken))
            {
                var apiResultAccessTokenData = await _mediaAccessTokenRemoteService.Value.GetMediaAccessToken(AccessToken);
                if (apiResultAccessTokenData.Status == OperationResultStatus.Success && apiResultAccessTokenData.Data != null)
                {
                    AccessTokenData = apiResultAccessTokenData.Data;
                }
                else
                {
                    await _messageService.ValidateOperationStatusAndShowMessage(apiResultAccessTokenData.Status);
                }
            }
        }
        /// <summary>
        /// Passes ContentPath, so a downloaded image opens from its local file and any other image
        /// opens from its ViewUrl.
        /// </summary>
        protected async Task ExecuteViewImageCommandAsync(CancellationToken cancellationToken)
        {
            var parameters = new NavigationParameters();
            parameters.Add("image", ContentPath);

            await _navigationService.NavigateAsync<ImageViewDialog>(parameters);
        }

        /// <summary>
        /// Picks one of three routes. A downloaded file is opened by the device, with an alert if
        /// no app supports it. A ViewUrl on one of the platform hosts is opened in the in-app web
        /// view. A ViewUrl on any other host is handed to the system through Device.OpenUri.
        /// </summary>
        protected async void ExecuteOpenFileCommand()
        {
            if (_mediaService.IsDownloaded(Media))
            {
                var mediaPath = _mediaService.GetMediaPath(Media);
                if (!_fileNativeService.OpenOnDevice(mediaPath))
                {
                    await _dialogService.AlertAsync(MediaViewExpressions.GenericError, MediaViewExpressions.PageMediaViewAlertFileNotSupported, MediaViewExpressions.Ok);
                }
            }
            else
            {
                if (!IsExternalContent(Media.ViewUrl))
                {
                    // ConvertDownloadToPlayerUrl returns an empty string when ViewUrl is not a
                    // download link, and then the raw ViewUrl is used. It also writes PlayerUrl in
                    // both cases. The chosen URL is encoded because it is embedded inside another
                    // query string, where its own ? and & would otherwise split into separate
                    // parameters.
                    var url = WebUtility.UrlEncode(!string.IsNullOrEmpty(ConvertDownloadToPlayerUrl(Media.ViewUrl)) ? ConvertDownloadToPlayerUrl(Media.ViewUrl) : Media.ViewUrl);
                    var parameters = new NavigationParameters($"url={url}&ForceBackButton=true");
                    await _navigationService.NavigateAsync<WebViewPage>(parameters);
                }
                else
                {
                    Device.OpenUri(new Uri(Media.ViewUrl));
                }
            }
        }

        /// <summary>
        /// This handler and the Navigated one below only toggle the loading flag; the navigation
        /// info is not read.
        /// </summary>
        protected void ExecuteWebViewNavigatingCommand(WebViewNavigatingInfo info)
        {
            IsWebViewNavigating = true;
        }

        protected void ExecuteWebViewNavigatedCommand(WebViewNavigatedInfo info)
        {
            IsWebViewNavigating = false;
        }

        /// <summary>
        /// Buttons marked inaccessible, such as the comments tab while offline, are ignored.
        /// Otherwise every button is cleared and the chosen one selected, so exactly one stays
        /// selected.
        /// </summary>
        protected void ExecuteTabMenuCommand(MediaViewPageMenuButton value)
        {
            if (!value.IsAccessible)
                return;

            foreach (var menuButton in MediaViewPageMenuButtons)
            {
                menuButton.IsSelected = false;
            }
            value.IsSelected = true;

            if (MediaViewPageMenuButtons.ToList()[1].IsSelected)
            {
                // Only the first visit to the comments tab triggers a load, when nothing is loaded
                // yet; later pages are requested through GetCommentsCommand.
                if (Comments == null || Comments?.Count() == 0)
                {
                    GetCommentsCommand.Execute();
                }
            }
        }

        /// <summary>
        /// Has three branches. If storage permission is refused, an alert is shown. If the media is
        /// neither downloading nor downloaded, a download starts. Otherwise, while downloading or
        /// when downloaded, a delete is offered. The screen is rebuilt afterwards in every branch.
        /// </summary>
        protected async Task ExecuteDownloadCommand(object changedByUser, CancellationToken cancellationToken)
        {
            if (changedByUser == null || !(changedByUser is bool) || !(bool)changedByUser)
                return;

            if (!await PermissionHelper.CheckAndRequestPermissions(Permission.Storage))
            {
                await _dialogService.AlertAsync(MediaViewExpressions.GenericError, MediaViewExpressions.CorePermissionStorageNeeded, MediaViewExpressions.Ok);
            }
            else if (!_mediaService.IsDownloading(Media) && !_mediaService.IsDownloaded(Media))
            {
                IsWaiting = false;
                IsDownloading = true;
                var result = await _mediaService.SaveOrUpdateAsync(Media);
                if (result.Status == OperationResultStatus.Success)
                {
                    Media = result.Data;
                }
                else if (result.Status == OperationResultStatus.DownloadAllowedOnlyOnWifi)
                {
                    // A download refused because only Wi-Fi is allowed gets its own message; any
                    // other failure status leaves Media as it was without a message.
                    await _messageService.RequestAllowedOnlyOnWifi();
                }
            }
            else
            {
                var result = await _dialogService.ConfirmAsync(MediaViewExpressions.DialogGenericTitleWarning, MediaViewExpressions.PageMediaViewAlertDeleteWarning);
                if (result.Status == DialogResultStatus.OK)
                {
                    _mediaService.Delete(Media);
                    // After a confirmed delete, only the Id property is reset; MediaId is left
                    // unchanged.
                    Media.Id = 0;
                }
            }

            // Refreshes ContentPath, IsDownloaded and IsDownloading. It also re-runs
            // TryInitializeTrackingAsync, which resets the furthest-watched values and reloads
            // them from the server.
            await ParseMediaDataAndBuildScreen();
        }

        /// <summary>
        /// Loads the next page of five comments. It stops once the number loaded equals
        /// CommentsCount. The page number is derived from how many comments are already loaded.
        /// Example: 7 loaded gives floor(7/5) = 1. Comments posted here push the server's pages
        /// down, so that page repeats some loaded comments, and those are not added twice.
        /// </summary>
        protected async Task ExecuteGetCommentsCommand(CancellationToken cancellationToken)
        {
            // Replaces null with an empty list so the counts below work on the first call.
            Comments = Comments ?? new List<MediaCommentDTO>();
            // Returns with no request when the loaded count already equals CommentsCount; with
            // zero comments on the media and none loaded, no call is made and HasComments is left
            // unchanged.
            if (Comments.Count() == Media.CommentsCount)
                return;

            var pageSize = 5;
            // Pages are zero-based: 0 loaded asks for page 0, 10 loaded for page 2, and a
            // CommentsCount of 0 always asks for page 0.
            var pageNumber = Media.CommentsCount > 0 ? Convert.ToInt32(Math.Floor(((double)Comments.Count()) / ((double)pageSize))) : 0;
            var apiResult = await _mediaCommentRemoteService.GetAsync(MediaId, pageNumber, pageSize);
            if (apiResult.Status == OperationResultStatus.Success)
            {
                // A null page payload counts as empty. Incoming items whose CommentId is already
                // loaded are dropped, the rest are appended, and the whole list is sorted by
                // CreatedOn, newest first. ToList fixes the result so later Count and Any calls do
                // not re-run the query.
                Comments = Comments.Concat((apiResult.Data.Data ?? new List<MediaCommentDTO>()).Where(x => !Comments.Any(y => y.CommentId == x.CommentId))).OrderByDescending(x => x.CreatedOn).ToList();
                HasComments = Comments.Any();
                HasMoreComments = Comments.Count() < Media.CommentsCount;
            }
            else
            {
                await _messageService.ValidateOperationStatusAndShowMessage(apiResult.Status);
            }
        }

        /// <summary>
        /// A blank or cancelled prompt does nothing. On success the saved comment returned by the
        /// server is put in front, CommentsCount grows by one and the comments tab label is
        /// rebuilt, so a later equality check in ExecuteGetCommentsCommand still compares matching
        /// totals.
        /// </summary>
        protected async Task ExecuteCreateCommentCommand(CancellationToken cancellationToken)
        {
            var comment = await _dialogService.PromptAreaAsync(MediaViewExpressions.PageMediaViewCommentDialogTitle.ToUpper(), string.Empty, MediaViewExpressions.PageMediaViewCommentDialogText);
            if (comment.Status == DialogResultStatus.OK && !string.IsNullOrWhiteSpace(comment.Data))
            {
                var commentDto = new MediaCommentDTO
                {
                    MediaId = MediaId,
                    Text = comment.Data,
                    CreatedOn = DateTime.UtcNow,
                    Author = _appContext.Value.User.ToDTO()
                };

                var apiResult = await _mediaCommentRemoteService.SaveOrUpdate(commentDto);
                if (apiResult.Status == OperationResultStatus.Success)
                {
                    Comments = new List<MediaCommentDTO>() { apiResult.Data }.Concat(Comments);
                    HasComments = true;
                    Media.CommentsCount++;
                    // Uses the singular wording only when the count is exactly 1; for example, 0
                    // and 2 both use the plural format.
                    MediaViewPageMenuButtons[1].Text = string.Format(Media.CommentsCount == 1 ? MediaViewExpressions.PageMediaViewCommentCountSingle : MediaViewExpressions.PageMediaViewCommentCountMulti, Media.CommentsCount);
                }
                else
                {
                    await _messageService.ValidateOperationStatusAndShowMessage(apiResult.Status);
                }
            }
        }

        /// <summary>
        /// The same Like call is made whatever the current state. CurrentUserLiked is flipped
        /// locally only after the server reports success, so a failure leaves the shown state as it
        /// was.
        /// </summary>
        protected async Task ExecuteLikeCommentCommand(MediaCommentDTO value, CancellationToken cancellationToken)
        {
            var apiResult = await _mediaCommentRemoteService.Like(value, cancellationToken);
            if (apiResult.Status == OperationResultStatus.Success)
            {
                value.CurrentUserLiked = !value.CurrentUserLiked;
            }
            else
            {
                await _messageService.ValidateOperationStatusAndShowMessage(apiResult.Status);
            }
        }

        public void UpdateStatusBarVisibility(bool visible)
        {
            _statusBarNativeService.Value.UpdateVisibility(visible);
        }

        /// <summary>
        /// Local paths win over remote URLs for content and thumbnail. AllowDownload also needs a
        /// live connection. ContentType is set before TryInitializeTrackingAsync because tracking
        /// starts only for audio and video.
        /// </summary>
        protected async Task ParseMediaDataAndBuildScreen()
        {
            ContentPath = _mediaService.GetMediaPath(Media) ?? Media.ViewUrl;
            ThumbPath = _mediaService.GetThumbPath(Media) ?? Media.ThumbUrl;
            AllowDownload = IsConnected && Media.AllowDownload;
            IsDownloading = _mediaService.IsDownloading(Media);
            // When GetMediaPath returns null, ContentPath falls back to ViewUrl, so the comparison
            // makes IsDownloaded false.
            IsDownloaded = ContentPath != Media.ViewUrl;
            ParsePlayerUrl(Media.PlayerUrl);
            ParseContentType();
            await TryInitializeTrackingAsync();
            ParseAvavailabilityText();
            ParseCategoriesText();
            ParseViewsText();
            ParseRatingText();
        }

        /// <summary>
        /// A URL that is not absolute becomes about:blank. Skins other than Atena use the URL as
        /// given. For Atena, the media id is taken from the path and the token from the query.
        /// Example: a path of /x/y/media/view/player/42 with ?accessToken=t gives Platform.Url
        /// followed by skin/atena/media/player/42/t. Without a token the URL ends in 42/. No
        /// separator is inserted after Platform.Url.
        /// </summary>
        private void ParsePlayerUrl(string url)
        {
            if (Uri.TryCreate(url, UriKind.Absolute, out var uri))
            {
                if (_appContext.Value.Skin == LMSSkin.Atena)
                {
                    // Regex gets the media id 
                    Regex regex = new Regex(@"\/[a-zA-Z0-9-]+\/[a-zA-Z0-9-]+\/media\/view\/player\/([0-9]+)");
                    var match = regex.Match(uri.AbsolutePath);

                    if (match.Success)
                    {
                        var query = uri.Query;
                        var queryParams = HttpUtility.ParseQueryString(query);

                        var mediaId = match.Groups[1].Value;
                        var accessToken = queryParams.AllKeys.Contains("accessToken") ? queryParams["accessToken"] : string.Empty;

                        // A path that does not match the pattern falls through to about:blank
                        // instead of keeping the original URL.
                        PlayerUrl = _appContext.Value.Platform.Url + $"skin/atena/media/player/{mediaId}/{accessToken}";
                    }
                    else
                    {
                        PlayerUrl = "about:blank";
                    }
                }
                else
                {
                    PlayerUrl = url;
                }

            }
            else
            {
                PlayerUrl = "about:blank";
            }
        }

        /// <summary>
        /// Recognises download links whose path contains /segment/segment/media/download and
        /// rewrites them to the modal player on UrlLmsNet. Example: a query of
        /// ?mediaId=9&amp;AuthorizationToken=k gives UrlLmsNet, then Alias, then
        /// /media/view/modal/9?accessToken=k&amp;noBackground=true&amp;noCloseIcon=true. PlayerUrl
        /// is set as a side effect, and is cleared to an empty string when there is no match.
        /// </summary>
        private string ConvertDownloadToPlayerUrl(string url)
        {
            if (Uri.TryCreate(url, UriKind.Absolute, out var uri))
            {
                var regex = new Regex(@"\/[a-zA-Z0-9-]+\/[a-zA-Z0-9-]+\/media\/download");
                var match = regex.Match(uri.AbsolutePath);

                if (match.Success)
                {
                    var query = uri.Query;
                    var queryParams = HttpUtility.ParseQueryString(query);

                    var mediaId = queryParams.AllKeys.Contains("mediaId") ? queryParams["mediaId"] : string.Empty;
                    // A non-empty accessToken takes priority over AuthorizationToken; an
                    // accessToken present but empty falls through to AuthorizationToken, and with
                    // neither the token part is empty.
                    string accessToken = queryParams.AllKeys.Contains("accessToken") && !String.IsNullOrEmpty(queryParams["accessToken"]) ? queryParams["accessToken"] :
                                         queryParams.AllKeys.Contains("AuthorizationToken") ? queryParams["AuthorizationToken"] : string.Empty;

                    PlayerUrl = $"{_appContext.Value.Platform.UrlLmsNet}{_appContext.Value.Platform.Alias}/media/view/modal/{mediaId}?accessToken={accessToken}&noBackground=true&noCloseIcon=true";

                    return PlayerUrl;
                }
            }
            // Clears PlayerUrl and returns the empty string in the same expression, which tells
            // the caller to use the raw URL.
            return PlayerUrl = "";
        }

        /// <summary>
        /// TypeName is compared exactly, so case and accents must match. Audio and image are tested
        /// first; an audio item with a YouTube MediaPath therefore stays Audio. The video types
        /// become Video when a local file exists and Web otherwise. Anything else is External.
        /// </summary>
        private void ParseContentType()
        {
            if (Media.TypeName == "Áudio")
            {
                ContentType = MediaViewPageContentType.Audio;
            }
            else if(Media.TypeName == "Imagem")
            {
                ContentType = MediaViewPageContentType.Image;
            }
            else if (Media.TypeName == "Vídeo Incorporado (YouTube/Vimeo)" || Media.TypeName == "Vídeo" || _urlService.Value.IsSambaVideosEmbeddedVideo(Media.MediaPath) || _urlService.Value.IsVimeoEmbeddedVideo(Media.MediaPath) || _urlService.Value.IsYouTubeEmbeddedVideo(Media.MediaPath))
            {
                ContentType = _mediaService.GetMediaPath(Media) != null ? MediaViewPageContentType.Video : MediaViewPageContentType.Web;
            }
            else
            {
                ContentType = MediaViewPageContentType.External;
            }
        }

        /// <summary>
        /// The comments label is built from CommentsCount at build time;
        /// ExecuteCreateCommentCommand rewrites it in place when a comment is added.
        /// </summary>
        private void BuildMediaViewPageMenuButtons()
        {
            MediaViewPageMenuButtons = new ObservableCollection<MediaViewPageMenuButton>()
            {
                new MediaViewPageMenuButton() { Text = MediaViewExpressions.PageMediaViewMenuInfo },
                new MediaViewPageMenuButton() { Text = string.Format(Media.CommentsCount == 1 ? MediaViewExpressions.PageMediaViewCommentCountSingle : MediaViewExpressions.PageMediaViewCommentCountMulti, Media.CommentsCount) }
            };
            UpdateMenuItemAccessState();
        }

        /// <summary>
        /// While offline, only the info button stays accessible. It is found by comparing its text
        /// with the info label, so both must use the same string.
        /// </summary>
        protected void UpdateMenuItemAccessState()
        {
            foreach (var menuButton in MediaViewPageMenuButtons)
            {
                menuButton.IsAccessible = IsConnected || menuButton.Text == MediaViewExpressions.PageMediaViewMenuInfo;
            }
        }

        /// <summary>
        /// Picks one of four wordings from which dates are present; dates use the current culture's
        /// short date format.
        /// </summary>
        private void ParseAvavailabilityText()
        {
            if (Media.InitialDate.HasValue && Media.FinalDate.HasValue)
            {
                AvavailabilityText = string.Format(MediaViewExpressions.PageMediaViewAvavailabilitySinceUntil, Media.InitialDate.Value.ToShortDateString(), Media.FinalDate.Value.ToShortDateString());
            }
            else if (Media.InitialDate.HasValue)
            {
                AvavailabilityText = string.Format(MediaViewExpressions.PageMediaViewAvavailabilitySince, Media.InitialDate.Value.ToShortDateString());
            }
            else if (Media.FinalDate.HasValue)
            {
                AvavailabilityText = string.Format(MediaViewExpressions.PageMediaViewAvavailabilityUntil, Media.FinalDate.Value.ToShortDateString());
            }
            else
            {
                AvavailabilityText = MediaViewExpressions.PageMediaViewAvavailabilityAlways;
            }
        }

        private void ParseCategoriesText()
        {
            CategoriesText = !string.IsNullOrWhiteSpace(Media.Categories) ? string.Format(MediaViewExpressions.PageMediaViewCategory, Media.Categories)
                                                                          : MediaViewExpressions.PageMediaViewCategoryEmpty;
        }

        /// <summary>
        /// Only a count of exactly 1 gets the singular wording; 0 uses the plural format with the
        /// number.
        /// </summary>
        private void ParseViewsText()
        {
            ViewsText = Media.ViewCount == 1 ? MediaViewExpressions.PageMediaViewViewCountSingle : string.Format(MediaViewExpressions.PageMediaViewViewCountMulti, Media.ViewCount);
        }

        /// <summary>
        /// Emits one full star per whole unit of Rating, one half star for any fractional part,
        /// then empty stars up to five. Examples: 3.5 gives three full, one half, one empty; 4.0
        /// gives four full and one empty; 3.1 also gets a half star.
        /// </summary>
        private void ParseRatingText()
        {
            RatingText = "";

            var integer = Math.Truncate(Media.Rating);
            for (int i = 0; i < integer; i++)
            {
                RatingText += "[[fa-star]]";
            }

            bool hasfraction = (Media.Rating - integer) > 0;
            if (hasfraction)
            {
                RatingText += "[[fa-star-half-o]]";
            }

            var diff = 5 - integer - (hasfraction ? 1 : 0);
            for (int i = 0; i < diff; i++)
            {
                RatingText += "[[fa-star-o]]";
            }
        }

        /// <summary>
        /// Shown only on Android, only for Video or Web content, and only while the tour service
        /// reports the tour as not yet viewed.
        /// </summary>
        private async Task TryShowVideoTourAsync()
        {
            if (Device.RuntimePlatform != Device.Android)
                return;

            if (ContentType != MediaViewPageContentType.Video && ContentType != MediaViewPageContentType.Web)
                return;

            if (!_tourService.HasViewed(typeof(MediaViewVideoTourDialog).Name))
            {
                await _navigationService.NavigateAsync<MediaViewVideoTourDialog>();
            }
        }

        /// <summary>
        /// Called on the first load and again on every return to the page. The orientation is
        /// unlocked for Video or Web content on Android only, and nothing here locks it again.
        /// </summary>
        private void TryUnlockOrientation()
        {
            if (Device.RuntimePlatform != Device.Android)
                return;

            if (ContentType != MediaViewPageContentType.Video && ContentType != MediaViewPageContentType.Web)
                return;

            CrossDeviceOrientation.Current.UnlockOrientation();
        }

        /// <summary>
        /// True only when the URL and both platform URLs parse and the URL's host differs, ignoring
        /// case, from both platform hosts. If any of them fails to parse, the result is false, and
        /// the media is opened in the in-app web view.
        /// </summary>
        private bool IsExternalContent(string url)
        {
            return Uri.TryCreate(url, UriKind.Absolute, out Uri storageUri) && Uri.TryCreate(_appContext.Value.Platform.Url, UriKind.Absolute, out Uri platformUri) && storageUri.Host.ToLower() != platformUri.Host.ToLower() && Uri.TryCreate(_appContext.Value.Platform.UrlLmsNet, UriKind.Absolute, out Uri platformUriLmsNet) && storageUri.Host.ToLower() != platformUriLmsNet.Host.ToLower();
        }

        #endregion

        #region Tracking

        /// <summary>
        /// True only after TryInitializeTrackingAsync has run for audio or video; every tracking
        /// step does nothing while it is false.
        /// </summary>
        protected bool _videoTrackingInitialized;
        /// <summary>
        /// Last time, in seconds, known to be stored on the server, either loaded at start or
        /// raised before a save.
        /// </summary>
        protected int _maxVideoRecordedTime;
        protected int _maxVideoRecordedPercentage;
        /// <summary>
        /// Furthest second reached by continuous playback; forward jumps do not move it.
        /// </summary>
        protected int _maxVideoViewedTime;
        /// <summary>
        /// Duration reported by the most recent accepted player event; percentages are computed
        /// against it.
        /// </summary>
        protected int _videoTotalTime;
        /// <summary>
        /// Used to skip repeated events for the same second. TryInitializeTrackingAsync does not
        /// reset it.
        /// </summary>
        protected int _lastCurrentTimeReceived;
        /// <summary>
        /// Last record sent or returned. Its PlaybackStatsId and CreatedOn are carried into every
        /// later save, so the same server record is updated.
        /// </summary>
        protected PlaybackStatsDTO _videoTrackingRecordData;

        /// <summary>
        /// Failed states are ignored, and so is a total time of zero, which means the duration is
        /// not known yet. Seconds are rounded to whole numbers by Convert.ToInt32.
        /// </summary>
        protected async Task ExecuteAudioVideoPlayerStateChanged(MediaPlayerStateChangedArgs value, CancellationToken cancellationToken)
        {
            if (value.State == MediaPlayerState.Failed)
                return;

            var currentTime = Convert.ToInt32(value.CurrentTime.TotalSeconds);
            var totalTime = Convert.ToInt32(value.TotalTime.TotalSeconds);

            if (totalTime > 0)
            {
                await TryUpdateMaxVideoViewedTimeAsync(currentTime, totalTime);
            }
        }

        protected async Task ExecuteAudioVideoPlayerProgressChanged(MediaPlayerProgressChangedArgs value, CancellationToken cancellationToken)
        {
            var currentTime = Convert.ToInt32(value.CurrentTime.TotalSeconds);
            var totalTime = Convert.ToInt32(value.TotalTime.TotalSeconds);

            if (totalTime > 0)
            {
                await TryUpdateMaxVideoViewedTimeAsync(currentTime, totalTime);
            }
        }

        /// <summary>
        /// The flag is cleared first, so media that is neither audio nor video leaves tracking off.
        /// The maxima are zeroed and then reloaded from the server.
        /// </summary>
        protected async Task TryInitializeTrackingAsync()
        {
            _videoTrackingInitialized = false;

            if (ContentType != MediaViewPageContentType.Audio && ContentType != MediaViewPageContentType.Video)
                return;

            _videoTrackingInitialized = true;
            _maxVideoRecordedTime = 0;
            _maxVideoRecordedPercentage = 0;
            _maxVideoViewedTime = 0;

            await ParseMaxVideoRecordedTimeAsync();
        }

        protected async Task ParseMaxVideoRecordedTimeAsync()
        {
            var apiResult = await _playbackStatsRemoteService.Value.GetMaximumViewedAsync(Media.MediaId);
            if (apiResult.Status == OperationResultStatus.Success && apiResult.Data != null)
            {
                _maxVideoRecordedTime = apiResult.Data.Time;
                _maxVideoRecordedPercentage = apiResult.Data.Percentage;
                // Because the viewed mark was just reset to zero, this normally copies the server
                // time, resuming from the point already recorded.
                _maxVideoViewedTime = Math.Max(_maxVideoViewedTime, apiResult.Data.Time);
            }
        }

        /// <summary>
        /// An event is continuous playback when its time is at most one second past the furthest
        /// mark. Example: with 30 watched, an event at 31 moves the mark to 31 and attempts a save.
        /// An event at 50 is a jump; if CanSeekForward is false, the player is sent back to 30 and
        /// a long toast is shown. If it is true, nothing changes and no save is made. An earlier
        /// time such as 10 keeps the mark at 30 but still attempts a save.
        /// </summary>
        protected async Task TryUpdateMaxVideoViewedTimeAsync(int currentTime, int duration)
        {
            if (!_videoTrackingInitialized || _lastCurrentTimeReceived == currentTime)
                return;

            _lastCurrentTimeReceived = currentTime;

            if (_maxVideoViewedTime + 1 >= currentTime)
            {
                _maxVideoViewedTime = Math.Max(_maxVideoViewedTime, currentTime);
                _videoTotalTime = duration;

                await TryRecordCurrentTrackingAsync();
            }
            else if (!CanSeekForward())
            {
                // Only a MediaViewPage can seek its player; with any other page instance, only the
                // toast is shown.
                if (_pageInstance is MediaViewPage mediaPage)
                {
                    mediaPage.TrySeekPlayer(_maxVideoViewedTime);
                }

                _dialogService.LongToast("Não foi possível posicionar a reprodução do vídeo no ponto desejado, pois você ainda não visualizou todo o conteúdo necessário até o instante solicitado.");
            }
        }

        /// <summary>
        /// Forward seeking is allowed when there is no token data, the token is completed, it has
        /// no minimum, or the recorded percentage has reached the minimum. Example: with
        /// MinProgress 80, a recorded 75 blocks seeking and 80 allows it.
        /// </summary>
        protected bool CanSeekForward()
        {
            return AccessTokenData == null || AccessTokenData.Completed || AccessTokenData.MinProgress == 0 || _maxVideoRecordedPercentage >= AccessTokenData.MinProgress;
        }

        protected async Task TryRecordCurrentTrackingAsync()
        {
            if (!_videoTrackingInitialized)
                return;

            // Once 100% has been recorded there is nothing left to raise, so no more saves are
            // sent, unless the access token still has to be submitted.
            if (_maxVideoRecordedPercentage == 100 && (AccessTokenData == null || AccessTokenData.Completed))
                return;

            // Saves when 100 percent is recorded, when watching has passed the recorded time by
            // more than 5 seconds, or when it is within 2 seconds of the end and the end is not
            // yet recorded. Example: with 10 recorded, 16 watched saves and 15 does not. The
            // percentage uses Math.Round, which rounds halves to even: 45 of 120 seconds is 37.5,
            // which gives 38.
            if (_maxVideoRecordedPercentage == 100 || _maxVideoViewedTime > _maxVideoRecordedTime + 5 || (_maxVideoViewedTime > _videoTotalTime - 2 && _maxVideoRecordedTime < _videoTotalTime))
            {
                _maxVideoRecordedTime = _maxVideoViewedTime;
                _maxVideoRecordedPercentage = Math.Min(Convert.ToInt32(Math.Round((_maxVideoViewedTime / Convert.ToDouble(_videoTotalTime)) * 100)), 100);

                // The recorded time was just set to the watched time, so this snaps near-complete
                // playback to the end. Example: 119 of 120 seconds is recorded as 120 seconds and
                // 100 percent.
                if (_maxVideoViewedTime > _videoTotalTime - 2 && _maxVideoRecordedTime < _videoTotalTime)
                {
                    _maxVideoRecordedTime = _videoTotalTime;
                    _maxVideoRecordedPercentage = 100;
                }

                _videoTrackingRecordData = new PlaybackStatsDTO
                {
                    PlaybackStatsId = _videoTrackingRecordData?.PlaybackStatsId ?? 0,
                    MediaId = Media.MediaId,
                    User = _appContext.Value.User.ToDTO(),
                    Time = _maxVideoRecordedTime,
                    Percentage = _maxVideoRecordedPercentage,
                    CreatedOn = _videoTrackingRecordData?.CreatedOn ?? DateTime.UtcNow
                };

                bool shouldSendToken = false;

                // The token is sent only once the recorded percentage reaches MinProgress and the
                // token is not yet completed.
                if (AccessTokenData != null && !AccessTokenData.Completed && _maxVideoRecordedPercentage >= AccessTokenData.MinProgress)
                {
                    shouldSendToken = true;
                }

                // IsWaiting is cleared for the save and set back to true after the call returns,
                // whatever its status.
                IsWaiting = false;

                var accessTokenToSend = shouldSendToken ? AccessToken : string.Empty;
                // Logs only whether a token is sent, never its value.
                Console.WriteLine("accessTokenToSend: " + (string.IsNullOrEmpty(accessTokenToSend) ? "none" : "***"));

                var apiResult = await _playbackStatsRemoteService.Value.SaveOrUpdateAsync(_videoTrackingRecordData, accessTokenToSend);
                // On success the server's record replaces the local one, so later saves carry its
                // id; the token is then marked completed, so later saves omit it. On failure the
                // raised recorded values stay, and the next save waits for another 5 seconds of
                // progress.
                if (apiResult.Status == OperationResultStatus.Success && apiResult.Data != null)
                {
                    _videoTrackingRecordData = apiResult.Data;

                    if (shouldSendToken)
                    {
                        AccessTokenData.Completed = true;
                    }
                }

                IsWaiting = true;
            }
        }

        #endregion
    }
}
