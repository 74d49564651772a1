/*
 * Lets the user name, describe and categorize an image or video file picked earlier, then create
 * it as a media item on the server. Navigation supplies the file and its type. On arrival the page
 * starts loading the main segment and the category list and shows a banner: the image itself, or a
 * placeholder for video. SaveAndSendMediaCommand is enabled only while Name is non-empty. For
 * videos it first reads a configuration value that decides whether the file goes through
 * UploadVimeoVideo before Create, or is sent directly with Create. Success shows an alert and goes
 * back; any failure shows an error and keeps the page open.
 */
using LMS.App.Domain;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.Domain.Contracts.DistributedServices.Configuration;
using LMS.App.Domain.Contracts.DistributedServices.Core;
using LMS.App.Domain.Contracts.DistributedServices.Media;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.UI;
using LMS.App.Domain.Identifiers.Configuration;
using LMS.App.DTO;
using LMS.App.DTO.Core;
using LMS.App.DTO.Media;
using LMS.App.UI.I18N;
using LMS.App.Infrastructure.MVVM;
using LMS.App.UI.ViewModels.Base;
using LMS.App.UI.ViewModels.Enums;
using Plugin.Media.Abstractions;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using LMS.App.Application.Core.Adapters;
using LMS.App.Application.Media.Adapters;
using LMS.App.Domain.Enum;

namespace LMS.App.UI.ViewModels.Media
{
    public partial class MediaCreatePageViewModel : BaseViewModel
    {
        protected readonly ICategoryRemoteService _categoryRemoteService;
        protected readonly Lazy<IMediaRemoteService> _mediaRemoteService;
        protected readonly Lazy<ISegmentRemoteService> _segmentRemoteService;
        protected readonly Lazy<IConfigurationRemoteService> _configurationRemoteService;
        protected readonly IMessageService _messageService;

        /// <summary>
        /// The type and file come from navigation and are read again on save.
        /// </summary>
        private MediaType _type;
        private MediaFile _file;
        /// <summary>
        /// The segment every new media item is attached to; it is filled asynchronously after
        /// navigation.
        /// </summary>
        private SegmentDTO _mainSegment;

        private ImageSource _topBannerImage;
        private bool _hasCategories;
        private IEnumerable<CategoryDTO> _categories;
        private string _name;
        private SimpleDataDTO _category;
        private string _description;

        public ImageSource TopBannerImage { get => _topBannerImage; set => SetProperty(ref _topBannerImage, value); }
        public bool HasCategories { get => _hasCategories; set => SetProperty(ref _hasCategories, value); }
        public IEnumerable<CategoryDTO> Categories { get => _categories; set => SetProperty(ref _categories, value); }
        public string Name { get => _name; set => SetProperty(ref _name, value); }
        public SimpleDataDTO Category { get => _category; set => SetProperty(ref _category, value); }
        public string Description { get => _description; set => SetProperty(ref _description, value); }

        public MediaCreatePageViewModel(
            ICategoryRemoteService categoryRemoteService,
            Lazy<IConnectivityService> connectivityService,
            IDialogService dialogService,
            Lazy<IDownloadService> downloadService,
            Lazy<IMediaRemoteService> mediaRemoteService,
            Lazy<ISegmentRemoteService> segmentRemoteService,
            Lazy<IConfigurationRemoteService> configurationRemoteService,
            IMessageService messageService,
            INavigationService navigationService,
            Lazy<INotificationSentService> notificationSentService,
            IPushNotificationService pushNotificationService,
            Lazy<IAppContext> appContext)
            : base(connectivityService, dialogService, downloadService, navigationService, notificationSentService, pushNotificationService, appContext)
        {
            _categoryRemoteService = categoryRemoteService;
            _mediaRemoteService = mediaRemoteService;
            _segmentRemoteService = segmentRemoteService;
            _configurationRemoteService = configurationRemoteService;
            _messageService = messageService;

            InitializeCommands();
        }
    }

    public partial class MediaCreatePageViewModel
    {
        private DelegateCommand _saveAndSendMediaCommand;
        public DelegateCommand SaveAndSendMediaCommand { get => _saveAndSendMediaCommand; private set => SetProperty(ref _saveAndSendMediaCommand, value); }

        protected virtual void InitializeCommands()
        {
            // ObservesProperty re-evaluates CanExecute whenever Name changes, so clearing the name
            // disables saving again.
            SaveAndSendMediaCommand = CreateCommand(CreateMediaAndUploadData, () => !string.IsNullOrEmpty(Name))
                .ObservesProperty(() => Name);
        }
    }

    public partial class MediaCreatePageViewModel
    {
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            // A dialog opened over this page (it carries "completionTask") leaves the page in use,
            // so the file is kept for a retry. The page may have been opened without a file.
            if (!parameters.ContainsKey("completionTask"))
                _file?.Dispose();
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Both parameters are required; without them nothing is loaded and the page keeps its
            // earlier state.
            if (!parameters.ContainsKey("type") || !parameters.ContainsKey("file")) return;

            _type = parameters.GetValue<MediaType>("type");
            _file = parameters.GetValue<MediaFile>("file");

            // The call is not awaited, so the segment request runs alongside the category load
            // below.
            GetMainSegment();

            // For images the stream factory reopens the file each time the banner needs it; videos
            // use a bundled placeholder image.
            TopBannerImage = _type == MediaType.Image ? ImageSource.FromStream(() => _file.GetStream()) : ImageSource.FromFile("media_create_placeholder_video.jpg");
            await ParseAvailableCategories();
        }

        private async Task ParseAvailableCategories()
        {
            // Starts empty so a failed request still leaves a sortable list and HasCategories ends
            // up false.
            Categories = new List<CategoryDTO>();

            var categoriesResponse = await _categoryRemoteService.GetAsync(false);
            if (categoriesResponse.Status == OperationResultStatus.Success)
            {
                Categories = categoriesResponse.Data.Data ?? new List<CategoryDTO>();
            }
            else
            {
                await _messageService.ValidateOperationStatusAndShowMessage(categoriesResponse.Status);
            }

            // Categories are sorted by name for the picker, and HasCategories tells the view
            // whether to offer a choice.
            Categories = Categories.OrderBy(x => x.Name).ToList();
            HasCategories = Categories.Any();
        }

        protected async Task CreateMediaAndUploadData(CancellationToken cancellationToken)
        {
            try
            {
                var fileName = Path.GetFileName(_file.Path);
                // The stream stays open until Create has finished, because the direct path sends
                // it as the file body.
                using (var fileStream = _file.GetStream())
                {
                    var isVimeoVideo = false;
                    if (_type == MediaType.Video)
                    {
                        // Only videos query this setting; images always go through Create with the
                        // file stream.
                        var configurationResponse = await _configurationRemoteService.Value.GetAsync(new[] { "DestinoVideosUpload" }, ConfigurationIdentifier.Sections.MEDIA, cancellationToken);
                        if (configurationResponse.Status == OperationResultStatus.Success && configurationResponse.Data != null)
                        {
                            // The separate upload path is used only when the setting parses to 2.
                            // A failed request or any other number sends the file directly. A
                            // non-numeric value throws and ends in the catch block.
                            isVimeoVideo = int.Parse(configurationResponse.Data["DestinoVideosUpload"]) == 2;
                        }
                    }

                    // A null response means no separate upload took place, and the next check
                    // treats that the same as success.
                    var uploadResponse = isVimeoVideo ? await _mediaRemoteService.Value.UploadVimeoVideo(fileName, fileStream, cancellationToken) : null;
                    if (uploadResponse == null || uploadResponse.Status == OperationResultStatus.Success)
                    {
                        // A blank description is stored as an empty string. MediaPath is set only
                        // from the separate upload's result. No chosen category gives an empty
                        // category list, and the item always goes to the single main segment.
                        var mediaDTO = new MediaDTO()
                        {
                            Name = Name,
                            Description = !string.IsNullOrWhiteSpace(Description) ? Description : "",
                            MediaPath = isVimeoVideo ? uploadResponse.Data : null,
                            AllowDownload = true,
                            VisibleOnMedias = true,
                            Categories = (Category != null ? new List<int> { Category.Id } : new List<int>()).ToSimpleData(),
                            Type = _type.ToTypeDTO(),
                            Segments = new List<DTO.SimpleDataDTO>()
                            {
                                new DTO.SimpleDataDTO()
                                {
                                    Id = _mainSegment.SegmentId
                                }
                            }
                        };

                        // After a separate upload the name and stream are passed as null, so the
                        // file is not sent a second time.
                        var mediaCreateResponse = await _mediaRemoteService.Value.Create(mediaDTO, isVimeoVideo ? null : fileName, isVimeoVideo ? null : fileStream, cancellationToken);
                        if (mediaCreateResponse.Status == OperationResultStatus.Success)
                        {
                            await _dialogService.AlertAsync("", Expressions.MediaCreatePageSuccess, Expressions.Ok);
                            // Going back happens only after the success alert is dismissed.
                            await _navigationService.GoBackAsync();
                        }
                        else
                        {
                            await _messageService.ValidateOperationStatusAndShowMessage(mediaCreateResponse.Status, Expressions.GenericError, Expressions.MediaCreatePageError);
                        }
                    }
                    else
                    {
                        // The separate upload failed, so no media record is created.
                        await _messageService.ValidateOperationStatusAndShowMessage(uploadResponse.Status, Expressions.GenericError, Expressions.MediaCreatePageError);
                    }
                }
            }
            catch(Exception)
            {
                // Any exception, such as a parse, stream or network error, is shown as a generic
                // error and not rethrown, so the command completes and the user can retry.
                await _dialogService.AlertAsync(Expressions.GenericError, Expressions.MediaCreatePageError, Expressions.Ok);
            }
        }

        private async void GetMainSegment()
        {
            // On success the segment is stored for the next save; on failure a message is shown
            // and _mainSegment keeps its previous value.
            var mainSegmentResponse = await _segmentRemoteService.Value.GetMainAsync();
            if (mainSegmentResponse.Status == OperationResultStatus.Success)
            {
                _mainSegment = mainSegmentResponse.Data;
            }
            else
            {
                await _messageService.ValidateOperationStatusAndShowMessage(mainSegmentResponse.Status);
            }
        }
    }
}
