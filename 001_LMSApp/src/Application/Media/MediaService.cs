/*
 * Serves media for the current platform and user, choosing between the remote media service and
 * the local repository plus files in the internal download directory. When online, listing goes to
 * the remote service unless only downloaded items are requested. Remote results are merged with
 * matching local rows, which are refreshed and saved again, while unmatched items are returned
 * without being stored. Saving downloads the thumbnail and media file in parallel when no file
 * exists for them yet, and persists the row only when every started download succeeds; otherwise
 * it deletes the partial files. Files are named from the platform passport, user id and media id,
 * and lookups and deletions match those names with a wildcard extension.
 */
using LMS.App.Application.Media.Adapters;
using LMS.App.Domain;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Helper;
using LMS.App.Domain.Contracts.Application.Media;
using LMS.App.Domain.Contracts.DistributedServices.Media;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.Infrastructure.Database;
using LMS.App.Domain.Contracts.UI.Native;
using LMS.App.Domain.Entities.Media;
using LMS.App.Domain.Enum;
using LMS.App.Infrastructure.Helper.Linq;
using LMS.App.DTO.Media;
using MediaEntities = LMS.App.Domain.Entities.Media;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.Application.Media
{
    public class MediaService : IMediaService
    {
        /// <summary>
        /// Placeholders are platform passport, user id, media id and extension including its dot.
        /// Passport "p", user 7, media 42 and ".jpg" give "media-thumb-p-7-42.jpg", and extension
        /// ".*" gives the search pattern used with Directory.GetFiles.
        /// </summary>
        protected const string THUMB_PATTERN = "media-thumb-{0}-{1}-{2}{3}";
        protected const string DEFAULT_THUMB_EXTENSION = ".png";
        /// <summary>
        /// Same layout as the thumb pattern without the "thumb-" part, so the thumb and media files
        /// of one item are told apart.
        /// </summary>
        protected const string MEDIA_PATTERN = "media-{0}-{1}-{2}{3}";

        protected readonly IRepository<MediaEntities.Media> _repository;
        /// <summary>
        /// Dependencies other than the repository are Lazy, so each one is resolved on its first
        /// .Value use.
        /// </summary>
        protected readonly Lazy<IConnectivityService> _connectivityService;
        protected readonly Lazy<IDownloadNativeService> _downloadNativeService;
        protected readonly Lazy<IDownloadService> _downloadService;
        protected readonly Lazy<IMediaRemoteService> _mediaRemoteService;
        protected readonly Lazy<IPlatformService> _platformService;
        protected readonly Lazy<IUrlService> _urlService;
        protected readonly Lazy<IAppContext> _appContext;

        public MediaService(IRepository<MediaEntities.Media> repository,
            Lazy<IConnectivityService> connectivityService,
            Lazy<IDownloadNativeService> downloadNativeService,
            Lazy<IDownloadService> downloadService,
            Lazy<IMediaRemoteService> mediaRemoteService,
            Lazy<IPlatformService> platformService,
            Lazy<IUrlService> urlService,
            Lazy<IAppContext> appContext)
        {
            _repository = repository;
            _connectivityService = connectivityService;
            _downloadNativeService = downloadNativeService;
            _downloadService = downloadService;
            _mediaRemoteService = mediaRemoteService;
            _platformService = platformService;
            _urlService = urlService;
            _appContext = appContext;
        }

        /// <summary>
        /// When online, the remote record is fetched first, and a failure or missing data is
        /// returned as its status with no data. The local row with this id, if any, is then
        /// overwritten in memory with the remote values but not saved; offline it stays as it is,
        /// because the update ignores a null source. Without a local row, the remote DTO is mapped
        /// for the current platform and user. Offline with no local row, the result is Success with
        /// null Data.
        /// </summary>
        public async Task<OperationResult<MediaEntities.Media>> GetAsync(int id, string accessToken = "", CancellationToken cancellationToken = default)
        {
            MediaDTO value = null;

            if (_connectivityService.Value.IsConnected())
            {
                var result = await _mediaRemoteService.Value.GetAsync(id,
                    accessToken,
                    cancellationToken);

                if (result.Status != OperationResultStatus.Success || result.Data == null)
                    return new OperationResult<MediaEntities.Media>
                    {
                        Status = result.Status
                    };

                value = result.Data;
            }

            var response = new OperationResult<MediaEntities.Media>
            {
                Status = OperationResultStatus.Success,
                Data = ListFromDB(ids: new List<int> { id }).Data
                    .FirstOrDefault()?.UpdatePropertiesFromDTO(value) ??
                        value?.ToDomain(_appContext.Value.Platform.Id, _appContext.Value.User.Id)
            };

            return response;
        }

        /// <summary>
        /// With no valid platform or user id, an empty page is returned as a success.
        /// </summary>
        public async Task<OperationResult<Paging<MediaEntities.Media>>> ListAsync(bool? featured = null,
            string name = "",
            IEnumerable<int> types = null,
            IEnumerable<int> categories = null,
            bool? downloaded = null,
            int page = 0,
            int count = 10, CancellationToken cancellationToken = default)
        {
            // Check if there is an platform.
            if (_appContext.Value.Platform.Id <= 0 ||
                _appContext.Value.User.Id <= 0)
                return new OperationResult<Paging<MediaEntities.Media>>
                {
                    Status = OperationResultStatus.Success,
                    Data = new Paging<MediaEntities.Media>
                    {
                        Count = 0,
                        Data = Enumerable.Empty<MediaEntities.Media>()
                    }
                };

            // If downloaded is null or false and the device is connected, the request goes to the
            // API. If downloaded is true, or the device is offline, the local store is read, so an
            // offline request with downloaded false still lists local rows.
            if (downloaded == null || !downloaded.Value)
                if (_connectivityService.Value.IsConnected())
                    return await ListFromAPI(featured, name, types, categories, page, count, cancellationToken);

            // Null ids means no id filter is applied.
            var result = ListFromDB(featured, name, null, types, categories, page, count);

            return new OperationResult<Paging<MediaEntities.Media>>
            {
                Status = OperationResultStatus.Success,
                Data = result
            };
        }

        /// <summary>
        /// The media must belong to the current platform and user; otherwise GetThumbPath or
        /// GetMediaPath throws ArgumentException before any download starts.
        /// </summary>
        public async Task<OperationResult<MediaEntities.Media>> SaveOrUpdateAsync(MediaEntities.Media value)
        {
            // A thumbnail is fetched only when the entity has an image path and no file matching
            // its thumb pattern exists yet. The media file is fetched whenever no file matching
            // its pattern exists.
            var downloadThumb = !string.IsNullOrWhiteSpace(value.ImagePath) &&
                                GetThumbPath(value) == null;

            var thumbTask = downloadThumb ?
                DownloadThumbAsync(value) : null;

            var mediaDownloadPath = GetMediaPath(value);

            var downloadMedia = mediaDownloadPath == null;

            var mediaTask = downloadMedia ?
                DownloadMediaFileAsync(value) : null;

            // The list holds zero, one or two tasks, so each result is found by its task's
            // position; with only the media task, that task sits at index 0.
            var tasks = new List<Task<OperationResult<KeyValuePair<string, string>>>>();

            if (thumbTask != null)
                tasks.Add(thumbTask);

            if (mediaTask != null)
                tasks.Add(mediaTask);

            // Both downloads run concurrently. With no task, WhenAll on the empty list completes
            // at once and the row is saved directly.
            var results = await Task.WhenAll(tasks);

            if (thumbTask != null)
            {
                var thumbResult = results[tasks.IndexOf(thumbTask)];

                // A failed or empty thumbnail download removes the thumb and any media file
                // downloaded in parallel by this call, so nothing half-stored is left behind and
                // the row is not saved.
                if (thumbResult.Status != OperationResultStatus.Success || string.IsNullOrWhiteSpace(thumbResult.Data.Value))
                {
                    DeleteThumb(value);
                    if (mediaTask != null)
                        DeleteMediaFile(value);

                    return new OperationResult<MediaEntities.Media>
                    {
                        Status = thumbResult.Status
                    };
                }
            }

            if (mediaTask != null)
            {
                var mediaResult = results[tasks.IndexOf(mediaTask)];

                // A media failure also removes the thumb, even one that existed before this call,
                // and returns the failing status without saving.
                if (mediaResult.Status != OperationResultStatus.Success || string.IsNullOrWhiteSpace(mediaResult.Data.Value))
                {
                    DeleteThumb(value);
                    DeleteMediaFile(value);

                    return new OperationResult<MediaEntities.Media>
                    {
                        Status = mediaResult.Status
                    };
                }
            }

            // Reached only when every started download succeeded with a non-blank value.
            value = _repository.SaveOrUpdate(value);

            return new OperationResult<MediaEntities.Media>
            {
                Status = OperationResultStatus.Success,
                Data = value
            };
        }

        /// <summary>
        /// The row is removed first, then the thumb and media files, each by exact name through the
        /// download service and by wildcard in the directory.
        /// </summary>
        public void Delete(MediaEntities.Media value)
        {
            _repository.Delete(value);

            // Delete thumb.
            DeleteThumb(value);

            // Delete media.
            DeleteMediaFile(value);
        }

        public void DeleteAll()
        {
            // Only rows of the current platform and user are deleted. ToList materialises the
            // selection before any row is removed.
            var values = _repository.List().Where(x => x.PlatformId == _appContext.Value.Platform.Id && x.UserId == _appContext.Value.User.Id).ToList();

            foreach (var value in values)
                Delete(value);
        }

        public void DeleteAllFromPlatform(int platformId)
        {
            // Delete all from platform.
            // No need to load data from: _mediaRemoteService.
            var values = _repository.List().Where(x => x.PlatformId == platformId);

            foreach (var value in values)
                Delete(value);
        }

        /// <summary>
        /// Returns the first file in the internal download directory whose name matches the thumb
        /// pattern with any extension, or null when none exists. Throws ArgumentException for media
        /// of another platform or user.
        /// </summary>
        public string GetThumbPath(MediaEntities.Media value)
        {
            if (value.PlatformId != _appContext.Value.Platform.Id ||
                value.UserId != _appContext.Value.User.Id)
                throw new ArgumentException("Cannot parse thumb path for media.");

            var directory = _downloadNativeService.Value.GetInternalDownloadDirectory();
            var searchPattern = BuildThumbFileName(value, ".*");
            return Directory.GetFiles(directory, searchPattern)
                .FirstOrDefault();
        }

        /// <summary>
        /// Same lookup and ownership check as GetThumbPath, using the media file pattern.
        /// </summary>
        public string GetMediaPath(MediaEntities.Media value)
        {
            if (value.PlatformId != _appContext.Value.Platform.Id ||
               value.UserId != _appContext.Value.User.Id)
                throw new ArgumentException("Cannot parse media path.");

            var directory = _downloadNativeService.Value.GetInternalDownloadDirectory();
            var searchPattern = BuildMediaFileName(value, ".*");
            return Directory.GetFiles(directory, searchPattern)
                .FirstOrDefault();
        }

        /// <summary>
        /// Both checks go to the download service, keyed by the media file name with its real
        /// extension; a null media gives false.
        /// </summary>
        public bool IsDownloading(MediaEntities.Media value)
        {
            return value != null && _downloadService.Value.IsDownloading(BuildMediaFileName(value));
        }

        public bool IsDownloaded(MediaEntities.Media value)
        {
            return value != null && _downloadService.Value.IsDownloaded(BuildMediaFileName(value));
        }

        protected async Task<OperationResult<Paging<MediaEntities.Media>>> ListFromAPI(bool? featured = null,
            string name = "",
            IEnumerable<int> types = null,
            IEnumerable<int> categories = null,
            int page = 0,
            int count = 10, CancellationToken cancellationToken = default)
        {
            // Fetches one page from the remote service; on failure or null data, only its status
            // is returned.
            var apiResult = await _mediaRemoteService.Value.GetAsync(featured,
                name,
                types,
                categories,
                page,
                count, cancellationToken);

            if (apiResult.Status != OperationResultStatus.Success || apiResult.Data == null)
                return new OperationResult<Paging<MediaEntities.Media>>
                {
                    Status = apiResult.Status
                };

            // Loads local rows for all ids on the page. Count is int.MaxValue because ListFromDB
            // would otherwise cut the matches down to its default page of 10.
            var foundLocal = ListFromDB(ids: apiResult.Data.Data.Select(x => x.MediaId).ToList(), count: int.MaxValue);

            // Items are processed concurrently, and Task.WhenAll returns them in the remote order.
            var medias = await Task.WhenAll(apiResult.Data.Data
                .Select(async x =>
                {
                    var local = foundLocal.Data.Where(y => y.MediaId == x.MediaId).FirstOrDefault();

                    if (local != null)
                    {
                        // A changed image path removes the stored thumb, so SaveOrUpdateAsync
                        // finds none and downloads the new one.
                        if (x.ImagePath != local.ImagePath)
                        {
                            // Delete thumb if is outdated.
                            DeleteThumb(local);
                        }

                        // The local row takes the remote values and is saved again, which also
                        // downloads any missing thumb or media file. Remote items without a local
                        // row are returned mapped but are not stored.
                        local = local.UpdatePropertiesFromDTO(x);

                        await SaveOrUpdateAsync(local);

                        return local;
                    }

                    return x.ToDomain(_appContext.Value.Platform.Id, _appContext.Value.User.Id);
                }));

            // Count is the remote total, not the number of items on this page.
            return new OperationResult<Paging<MediaEntities.Media>>
            {
                Status = apiResult.Status,
                Data = new Paging<MediaEntities.Media>
                {
                    Count = apiResult.Data.Count,
                    Data = medias
                }
            };
        }

        protected Paging<MediaEntities.Media> ListFromDB(bool? featured = null,
            string name = "",
            IEnumerable<int> ids = null,
            IEnumerable<int> types = null,
            IEnumerable<int> categories = null,
            int page = 0,
            int count = 10)
        {
            // The null-conditional lets a missing platform or user pass this check, since a null
            // id compared with <= 0 is false.
            if (_appContext.Value.Platform?.Id <= 0 ||
                _appContext.Value.User?.Id <= 0)
                return new Paging<MediaEntities.Media>
                {
                    Count = 0,
                    Data = Enumerable.Empty<MediaEntities.Media>()
                };


            // Featured or category-filtered requests always return an empty page from the local
            // store.
            if ((featured != null && featured.Value) ||
                (categories != null && categories.Any()))
                return new Paging<MediaEntities.Media>
                {
                    Count = 0,
                    Data = Enumerable.Empty<MediaEntities.Media>()
                };

            var rawData = _repository.List()
                .Where(x => x.PlatformId == _appContext.Value.Platform.Id &&
                    x.UserId == _appContext.Value.User.Id);

            // The remaining filters compose as LINQ to Objects over the listed rows.
            var values = rawData.AsEnumerable();
            values = ListFromDBApplyFilterName(values, name);
            values = ListFromDBApplyFilterMediaIds(values, ids);
            values = ListFromDBApplyFilterTypeIds(values, types);

            // Count is the filtered total before paging; Data holds only the requested page,
            // materialised with ToList.
            return new Paging<MediaEntities.Media>
            {
                Count = values.Count(),
                Data = values.Paginate(page, count).ToList()
            };
        }

        #region ListFromDB Adapters

        #region Applies

        /// <summary>
        /// Case-sensitive substring match on Name; a blank filter keeps all rows.
        /// </summary>
        protected IEnumerable<MediaEntities.Media> ListFromDBApplyFilterName(IEnumerable<MediaEntities.Media> values, string filter)
        {
            if (string.IsNullOrWhiteSpace(filter))
                return values;

            return values.Where(x => x.Name.Contains(filter));
        }

        /// <summary>
        /// Null means no id filter, while an empty list yields no rows: ids [] returns an empty
        /// page, but ids null returns every row.
        /// </summary>
        protected IEnumerable<MediaEntities.Media> ListFromDBApplyFilterMediaIds(IEnumerable<MediaEntities.Media> values, IEnumerable<int> filter)
        {
            if (filter != null)
                values = filter.Any() ? values.Where(x => filter.Contains(x.MediaId)) :
                    Enumerable.Empty<MediaEntities.Media>();

            return values;
        }

        /// <summary>
        /// Same null-versus-empty rule, applied to type ids.
        /// </summary>
        protected IEnumerable<MediaEntities.Media> ListFromDBApplyFilterTypeIds(IEnumerable<MediaEntities.Media> values, IEnumerable<int> filter)
        {
            if (filter != null)
                values = filter.Any() ? values.Where(x => filter.Contains(x.TypeId)) :
                    Enumerable.Empty<MediaEntities.Media>();

            return values;
        }

        #endregion

        #endregion

        /// <summary>
        /// Without a search pattern, the extension comes from ImagePath with any query string cut
        /// off: a path ending in "img.jpg?v=2" gives ".jpg". The ".png" default applies only when
        /// ImagePath is null, because Path.GetExtension returns an empty string for a path with no
        /// extension.
        /// </summary>
        protected string BuildThumbFileName(MediaEntities.Media value, string searchPattern = "")
        {
            if (string.IsNullOrWhiteSpace(searchPattern))
            {
                var extension = Path.GetExtension(value.ImagePath)?.Split('?').FirstOrDefault() ??
                DEFAULT_THUMB_EXTENSION;

                searchPattern = extension;
            }

            // The current platform's passport is used when it is set and the media belongs to that
            // platform. Otherwise it is looked up by the media's platform id, and a platform that
            // is not found leaves the passport null, which formats as empty.
            var platformPassport = _appContext.Value.Platform?.Passport;
            if (string.IsNullOrWhiteSpace(platformPassport) || _appContext.Value.Platform?.Id != value.PlatformId)
                platformPassport = _platformService.Value.List("", new List<int> { value.PlatformId })?.FirstOrDefault()?.Passport;

            return string.Format(THUMB_PATTERN,
                platformPassport,
                value.UserId,
                value.MediaId,
                searchPattern);
        }

        protected async Task<OperationResult<KeyValuePair<string, string>>> DownloadThumbAsync(MediaEntities.Media value)
        {
            // Downloads from ThumbUrl under the built thumb file name, whose extension comes from
            // ImagePath.
            var output = await _downloadService.Value.DownloadAsync(value.ThumbUrl,
                BuildThumbFileName(value),
                false);

            return output;
        }

        /// <summary>
        /// Deletes the exact current name through the download service, then every directory file
        /// matching the thumb pattern with any extension, so thumbs stored under an older extension
        /// are removed too.
        /// </summary>
        protected void DeleteThumb(MediaEntities.Media value)
        {
            _downloadService.Value.DeleteFile(BuildThumbFileName(value));

            var directory = _downloadNativeService.Value.GetInternalDownloadDirectory();
            var searchPattern = BuildThumbFileName(value, ".*");
            var files = Directory.GetFiles(directory, searchPattern);

            foreach (var file in files)
                File.Delete(file);
        }

        protected string BuildMediaFileName(MediaEntities.Media value, string searchPattern = "")
        {
            if (string.IsNullOrWhiteSpace(searchPattern))
            {
                // Embedded Vimeo paths are named with ".mp4". Other paths keep their own
                // extension, which is empty when the path has none.
                var extension = _urlService.Value.IsVimeoEmbeddedVideo(value.MediaPath) ?
                    ".mp4" : Path.GetExtension(value.MediaPath);

                searchPattern = extension;
            }

            var platformPassport = _appContext.Value.Platform?.Passport;
            if (string.IsNullOrWhiteSpace(platformPassport) || _appContext.Value.Platform?.Id != value.PlatformId)
                platformPassport = _platformService.Value.List("", new List<int> { value.PlatformId })?.FirstOrDefault()?.Passport;

            return string.Format(MEDIA_PATTERN,
                platformPassport,
                value.UserId,
                value.MediaId,
                searchPattern);
        }

        protected async Task<OperationResult<KeyValuePair<string, string>>> DownloadMediaFileAsync(MediaEntities.Media value)
        {
            // Downloads from DownloadUrl, while the file name's extension comes from MediaPath.
            var output = await _downloadService.Value.DownloadAsync(value.DownloadUrl,
                BuildMediaFileName(value),
                false);

            return output;
        }

        /// <summary>
        /// Mirrors DeleteThumb for the media file: exact name first, then every wildcard match in
        /// the internal download directory.
        /// </summary>
        protected void DeleteMediaFile(MediaEntities.Media value)
        {
            _downloadService.Value.DeleteFile(BuildMediaFileName(value));

            var directory = _downloadNativeService.Value.GetInternalDownloadDirectory();
            var searchPattern = BuildMediaFileName(value, ".*");
            var files = Directory.GetFiles(directory, searchPattern);

            foreach (var file in files)
                File.Delete(file);
        }
    }
}
