/*
 * Lists the media marked as downloaded whose files still exist on the device, sorted by name, and
 * totals their file sizes in bytes. Each navigation to the page runs InitializePageCommand, which
 * queries the media service, drops entries without a file on disk, and then sets Medias, HasMedias
 * and TotalMediaSize together. Selecting an item navigates to MediaViewPage with that item.
 * Deleting one item or all items asks for confirmation first; only on OK does it delete through
 * the media service and rerun the same load, so the list and total are rebuilt from scratch.
 */
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using LMS.App.Domain;
using LMS.App.Domain.Contracts.UI;
using LMS.App.UI.ViewModels.Base;
using LMS.App.UI.Views.Media;
using LMS.App.Infrastructure.MVVM;
using System;
using System.IO;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.Application.Notification;
using LMS.App.UI.I18N;
using LMS.App.Domain.Contracts.Application.Media;
using LMS.App.Domain.Entities.Media;


namespace LMS.App.UI.ViewModels.Core
{
    using Media = LMS.App.Domain.Entities.Media.Media;

    /// <summary>
    /// Keeps no list across loads: each load replaces Medias with a newly built list instead of
    /// editing the old one.
    /// </summary>
    public class DownloadManagerPageViewModel : BaseViewModel
    {
        #region Attributes

        /// <summary>
        /// Used for listing downloaded media, resolving each item's file path and deleting; it is
        /// set once in the constructor.
        /// </summary>
        protected readonly IMediaService _mediaService;
        #endregion Attributes


        #region Properties

        /// <summary>
        /// Each load assigns a new list instance, so the reference check in the setter always lets
        /// the change notification through.
        /// </summary>
        IList<DownloadManagerMediaItem> _Medias;
        public IList<DownloadManagerMediaItem> Medias
        {
            get { return _Medias; }
            set
            {
                if (Equals(_Medias, value))
                    return;
                _Medias = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Derived from Medias after each load; it is false only when no downloaded item has a file
        /// on disk.
        /// </summary>
        bool _HasMedias;
        public bool HasMedias
        {
            get { return _HasMedias; }
            set
            {
                if (_HasMedias == value)
                    return;

                _HasMedias = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Sum of the byte sizes in Medias, stored as a double; for example, files of 1,000 and
        /// 2,500 bytes give 3500.
        /// </summary>
        double _TotalMediaSize;
        public double TotalMediaSize
        {
            get { return _TotalMediaSize; }
            set
            {
                if (_TotalMediaSize == value)
                    return;

                _TotalMediaSize = value;
                OnPropertyChanged();
            }
        }

        #endregion Properties


        #region Constructors

        public DownloadManagerPageViewModel(Lazy<IConnectivityService> connectivityService, 
                                            IDialogService dialogService,
                                            Lazy<IDownloadService> downloadService, 
                                            IMediaService mediaService, 
                                            INavigationService navigationService,
                                            Lazy<INotificationSentService> notificationSentService,
                                            IPushNotificationService pushNotificationService,
                                            Lazy<IAppContext> appContext) : base(connectivityService, 
                                                                                 dialogService,
                                                                                 downloadService,
                                                                                 navigationService, 
                                                                                 notificationSentService,
                                                                                 pushNotificationService,
                                                                                 appContext)
        {
            _mediaService = mediaService;

            Medias = new List<DownloadManagerMediaItem>();
            // Starts as true next to an empty list, so it reports items as present until the first
            // load sets the real value.
            HasMedias = true;

            // Called here so that all four commands exist before OnNavigatedTo executes
            // InitializePageCommand.
            InitializeCommands();
        }

        #endregion Constructors


        #region Commands

        private DelegateCommand _InitializePageCommand;
        public DelegateCommand InitializePageCommand
        {
            get { return _InitializePageCommand; }
            protected set
            {
                if (Equals(_InitializePageCommand, value))
                    return;
                _InitializePageCommand = value;
                OnPropertyChanged();
            }
        }
        private DelegateCommand<Media> _SelectMediaCommand;
        public DelegateCommand<Media> SelectMediaCommand
        {
            get { return _SelectMediaCommand; }
            protected set
            {
                if (Equals(_SelectMediaCommand, value))
                    return;
                _SelectMediaCommand = value;
                OnPropertyChanged();
            }
        }
        private DelegateCommand _DeleteAllMediasCommand;
        public DelegateCommand DeleteAllMediasCommand
        {
            get { return _DeleteAllMediasCommand; }
            protected set
            {
                if (Equals(_DeleteAllMediasCommand, value))
                    return;
                _DeleteAllMediasCommand = value;
                OnPropertyChanged();
            }
        }
        private DelegateCommand<Media> _DeleteMediaCommand;
        public DelegateCommand<Media> DeleteMediaCommand
        {
            get { return _DeleteMediaCommand; }
            protected set
            {
                if (Equals(_DeleteMediaCommand, value))
                    return;
                _DeleteMediaCommand = value;
                OnPropertyChanged();
            }
        }

        #endregion Commands


        #region Public Methods

        /// <summary>
        /// Wires each command to its handler through the base class's CreateCommand; it is virtual
        /// so a subclass can supply a different set.
        /// </summary>
        protected virtual void InitializeCommands()
        {
            InitializePageCommand = CreateCommand(ExecuteInitializePageCommand);
            SelectMediaCommand = CreateCommand<Media>(ExecuteSelectMediaCommand);
            DeleteAllMediasCommand = CreateCommand(ExecuteDeleteAllMediasCommand);
            DeleteMediaCommand = CreateCommand<Media>(ExecuteDeleteMediaCommand);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Reloads on every navigation to this page, so the list and total reflect the files
            // present at that moment.
            InitializePageCommand.Execute();
        }

        #endregion Public Methods


        #region Protected Methods

        protected async Task ExecuteInitializePageCommand(CancellationToken cancellationToken)
        {
            // Every downloaded item is requested, up to the store's largest page, so all of them
            // are shown and summed.
            OperationResult<Paging<Media>> response = await _mediaService.ListAsync(featured: null,
                                                                                    name: string.Empty,
                                                                                    types: null,
                                                                                    categories: null,
                                                                                    downloaded: true,
                                                                                    page: 0,
                                                                                    count: int.MaxValue);

            // Sorting happens before filtering, and ConvertToMediaItem keeps the input order, so
            // the shown list stays in name order.
            Medias = ConvertToMediaItem(response.Data.Data.OrderBy(x => x.Name).ToList());
            // Computed from the filtered list, so records marked downloaded whose files are gone
            // do not count as items.
            HasMedias = Medias.Any();

            TotalMediaSize = Medias.Sum(x => x.Size);
        }

        protected async Task ExecuteSelectMediaCommand(Media value, CancellationToken cancellationToken)
        {
            var navParam = new NavigationParameters();
            // The entity is passed under the key "media" for the target page to read.
            navParam.Add("media", value);
            await _navigationService.NavigateAsync<MediaViewPage>(navParam);
        }

        protected async Task ExecuteDeleteAllMediasCommand(CancellationToken cancellationToken)
        {
            var dialog = await _dialogService.ConfirmAsync(Expressions.DialogGenericTitleWarning, Expressions.PageDownloadManagerMediasDeleteMulti);

            // Any status other than OK, such as Cancel, leaves the media and the list untouched.
            if (dialog.Status == Domain.Enum.UI.DialogResultStatus.OK)
            {
                _mediaService.DeleteAll();
                // Rerunning the load rebuilds Medias, HasMedias and TotalMediaSize after the
                // deletion.
                InitializePageCommand.Execute();
            }
        }

        protected async Task ExecuteDeleteMediaCommand(Media value, CancellationToken cancellationToken)
        {
            var dialog = await _dialogService.ConfirmAsync(Expressions.DialogGenericTitleWarning, Expressions.PageDownloadManagerMediasDeleteSingle);

            if (dialog.Status == Domain.Enum.UI.DialogResultStatus.OK)
            {
                // Only the chosen item is deleted, and the same reload follows.
                _mediaService.Delete(value);
                InitializePageCommand.Execute();
            }
        }

        #endregion Protected Methods


        #region Private Methods

        /// <summary>
        /// Builds one item per media whose resolved path is non-blank and points to an existing
        /// file, sized by FileInfo.Length in bytes at the moment of the check. Other entries are
        /// skipped without notice, so the result can be shorter than the input and is empty for
        /// empty input.
        /// </summary>
        protected IList<DownloadManagerMediaItem> ConvertToMediaItem(IList<Media> values)
        {
            var downloadManagerMediaItens = new List<DownloadManagerMediaItem>();
            foreach (var value in values)
            {
                var mediaFilePath = _mediaService.GetMediaPath(value);

                if (!string.IsNullOrWhiteSpace(mediaFilePath) && File.Exists(mediaFilePath))
                {
                    var mediaFileInfo = new FileInfo(mediaFilePath);

                    downloadManagerMediaItens.Add(new DownloadManagerMediaItem { Media = value, Size = mediaFileInfo.Length });
                }
            }
            return downloadManagerMediaItens;
        }

        #endregion Private Methods

    }

    /// <summary>
    /// Pairs a media entity with the byte length of its local file, as read during the last load.
    /// </summary>
    public class DownloadManagerMediaItem
    {
        #region Properties

        public Media Media { get; set; }
        public long Size { get; set; }
        #endregion Properties

    }
}
