/*
 * Chooses the active platform, saves it along with a cached logo file, and loads its remote
 * configurations into the app context. The Set entry points find a Platform by URL, passport or
 * name and merge in incoming values. All of them finish in SetAsync, which saves through
 * SaveOrUpdateAsync (downloading the logo when none is cached), swaps the context platform and
 * applies its colors. Logos live in the native download directory as logo-{passport}{extension},
 * so lookup and deletion search by passport. Delete removes the platform's media, menu items and
 * users before the platform record and its logo.
 */
using LMS.App.Application.Core.Adapters;
using LMS.App.Domain;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Media;
using LMS.App.Domain.Contracts.Application.Security;
using LMS.App.Domain.Contracts.DistributedServices.Configuration;
using LMS.App.Domain.Contracts.DistributedServices.Core;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.Infrastructure.Database;
using LMS.App.Domain.Contracts.UI;
using LMS.App.Domain.Contracts.UI.Native;
using LMS.App.Domain.Entities.Core;
using LMS.App.Domain.Enum;
using LMS.App.Domain.Identifiers.Configuration;
using LMS.App.DTO.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.Application.Core
{
    public class PlatformService : IPlatformService
    {
        /// <summary>
        /// The format slots are passport and extension: passport "abc" with ".png" gives
        /// logo-abc.png, and with ".*" gives the search pattern logo-abc.*.
        /// </summary>
        protected const string LOGO_PATTERN = "logo-{0}{1}";
        protected const string DEFAULT_LOGO_EXTENSION = ".png";

        protected readonly IRepository<Platform> _repository;
        /// <summary>
        /// Most collaborators are Lazy, so each one is created only on first use of Value; the
        /// colors service is taken directly.
        /// </summary>
        protected readonly Lazy<IConfigurationRemoteService> _configurationRemoteService;
        protected readonly Lazy<IConnectivityService> _connectivityService;
        protected readonly Lazy<IDownloadNativeService> _downloadNativeService;
        protected readonly Lazy<IDownloadService> _downloadService;
        protected readonly Lazy<IMediaService> _mediaService;
        protected readonly Lazy<IMenuItemService> _menuItemService;
        protected readonly IPlatformColorsService _platformColorsService;
        protected readonly Lazy<IPlatformRemoteService> _platformRemoteService;
        protected readonly Lazy<IUserService> _userService;
        protected readonly Lazy<IAppContext> _appContext;

        public PlatformService(IRepository<Platform> repository,
                               Lazy<IConfigurationRemoteService> configurationRemoteService,
                               Lazy<IConnectivityService> connectivityService,
                               Lazy<IDownloadNativeService> downloadNativeService,
                               Lazy<IDownloadService> downloadService,
                               Lazy<IMediaService> mediaService,
                               Lazy<IMenuItemService> menuItemService,
                               IPlatformColorsService platformColorsService,
                               Lazy<IPlatformRemoteService> platformRemoteService,
                               Lazy<IUserService> userService,
                               Lazy<IAppContext> appContext)
        {
            _repository = repository;
            _configurationRemoteService = configurationRemoteService;
            _connectivityService = connectivityService;
            _downloadNativeService = downloadNativeService;
            _downloadService = downloadService;
            _mediaService = mediaService;
            _menuItemService = menuItemService;
            _platformRemoteService = platformRemoteService;
            _platformColorsService = platformColorsService;
            _userService = userService;
            _appContext = appContext;
        }

        /// <summary>
        /// Returns the most recently saved platform, because SaveOrUpdateAsync stamps LastAccess on
        /// every save; null when none are stored.
        /// </summary>
        public Platform GetLatest()
        {
            return List()
                .OrderByDescending(x => x.LastAccess)
                .FirstOrDefault();
        }

        /// <summary>
        /// Loads the whole repository and then filters in memory; the defaults apply no filter, and
        /// the result is materialized into a list.
        /// </summary>
        public IEnumerable<Platform> List(string passport = "", IEnumerable<int> ids = null)
        {
            var result = _repository.List().AsEnumerable();

            result = ListApplyFilterPassport(result, passport);
            result = ListApplyFilterIds(result, ids);

            return result.ToList();
        }

        /// <summary>
        /// Dependent media, menu items and users are removed by platform Id before the platform
        /// record itself, and the logo file last, matched by passport.
        /// </summary>
        public void Delete(Platform value)
        {
            _mediaService.Value.DeleteAllFromPlatform(value.Id);
            _menuItemService.Value.DeleteAllFromPlatform(value.Id);
            _userService.Value.DeleteAllFromPlatform(value.Id);

            _repository.Delete(value);
            DeleteLogo(value);
        }

        public async Task<OperationResult<bool>> SetByUrlAsync(string platformUrl, CancellationToken cancellationToken = default)
        {
            // A blank URL fails at once with Error and makes no remote call.
            if (string.IsNullOrWhiteSpace(platformUrl))
            {
                return new OperationResult<bool>
                {
                    Status = OperationResultStatus.Error,
                    Data = default
                };
            }

            // Matching ignores case but otherwise needs the whole URL string to be equal.
            var existingPlatform = List().Where(x => x.Url.ToLower().Equals(platformUrl.ToLower())).FirstOrDefault();

            // The remote lookup runs when no local platform matches, or when the match's UrlLmsNet
            // contains the fixed host fragment; otherwise the stored platform is reactivated as it
            // is.
            if (existingPlatform == null || existingPlatform.UrlLmsNet.ToLower().Contains("lms-vendor.example"))
            {
                var result = await _platformRemoteService.Value.GetPlatformByUrlAsync(platformUrl, cancellationToken);

                // A remote success without data falls through and returns Success with Data false.
                if (result.Status == OperationResultStatus.Success && result.Data != null)
                {
                    return await SetByDTOAsync(result.Data, cancellationToken);
                }

                return new OperationResult<bool>
                {
                    Status = result.Status,
                    Data = default
                };
            }

            return await SetAsync(existingPlatform, cancellationToken);
        }

        public async Task<OperationResult<bool>> SetByDTOAsync(PlatformDTO value, CancellationToken cancellationToken = default)
        {
            // Matches on exact Passport: a known platform is updated in place and keeps its Id,
            // while an unknown one becomes a new entity.
            var existingPlatform = List().Where(x => x.Passport == value.Passport).FirstOrDefault();

            if (existingPlatform != null)
            {
                if (RemoveUrlProtocol(existingPlatform.LogoUrl) != RemoveUrlProtocol(value.LogoUrl))
                {
                    DeleteLogo(existingPlatform);
                }

                existingPlatform = existingPlatform.UpdatePropertiesFromDTO(value);
            }
            else
            {
                existingPlatform = value.ToDomain();
            }

            return await SetAsync(existingPlatform, cancellationToken);
        }

        public async Task<OperationResult<bool>> UpdateByContextAsync(ContextDTO value, CancellationToken cancellationToken = default)
        {
            // Matched by platform name; with no match nothing is saved and ErrorInvalidValue is
            // returned.
            var existingPlatform = List().FirstOrDefault(x => x.Name == value.PlatformName);

            if (existingPlatform == null)
            {
                return new OperationResult<bool>
                {
                    Status = OperationResultStatus.ErrorInvalidValue
                };
            }

            if (RemoveUrlProtocol(existingPlatform.LogoUrl) != RemoveUrlProtocol(value.Logo))
            {
                DeleteLogo(existingPlatform);
            }

            // The update changes the stored instance directly, so the return value is not needed.
            existingPlatform.UpdatePropertiesFromContextDTO(value);

            return await SetAsync(existingPlatform, cancellationToken);
        }

        public async Task<OperationResult<bool>> SetAsync(Platform value, CancellationToken cancellationToken = default)
        {
            // On failure saveResult.Data is null and value stays as passed in, but valueIsValid
            // then becomes false.
            var saveResult = await SaveOrUpdateAsync(value);

            if (saveResult.Status == OperationResultStatus.Success && saveResult.Data != null)
            {
                value = saveResult.Data;
            }

            // A record counts as stored only with Success and a positive Id; any failure,
            // including a failed logo download, ends as a plain Error result.
            var valueIsValid = saveResult.Status == OperationResultStatus.Success && value != null && value.Id > 0;

            if (valueIsValid)
            {
                var oldValue = _appContext.Value.Platform;

                _appContext.Value.Platform = value;

                // && binds tighter than ||, so configurations load when none exist yet, or when a
                // previous platform had a different passport; switching from no platform while
                // configurations already exist reloads nothing.
                if (_appContext.Value.Configurations == null || oldValue != null && oldValue.Passport != value.Passport)
                {
                    if (_connectivityService.Value.IsConnected())
                    {
                        var result = await ParseConfigurationsAsync(cancellationToken);

                        if (result.Status != OperationResultStatus.Success || !result.Data)
                        {
                            // On configuration failure the previous platform goes back into the
                            // context, although the new record has already been saved.
                            _appContext.Value.Platform = oldValue;
                            return new OperationResult<bool>
                            {
                                Status = result.Status,
                                Data = default
                            };
                        }
                    }
                    else
                    {
                        // When offline, ParseOfflineConfigurations stores a freshly built
                        // Configurations object in place of remote values.
                        ParseOfflineConfigurations();
                    }
                }

                // Colors are applied on every valid set, even when configurations were not
                // reloaded.
                _platformColorsService.Set(value.MainColor, value.SecondaryColor);
            }

            return new OperationResult<bool>
            {
                Status = valueIsValid ? OperationResultStatus.Success : OperationResultStatus.Error,
                Data = valueIsValid
            };
        }

        /// <summary>
        /// Clears only the platform and the colors; the Configurations in the context stay as they
        /// are.
        /// </summary>
        public void Unset()
        {
            _appContext.Value.Platform = default;
            _platformColorsService.Reset();
        }

        /// <summary>
        /// Returns the first file matching logo-{passport}.* in the download directory, or null
        /// when none exists, which SaveOrUpdateAsync takes as the signal to download.
        /// </summary>
        public string GetLogoPath(Platform value)
        {
            var directory = _downloadNativeService.Value.GetInternalDownloadDirectory();
            var pattern = string.Format(LOGO_PATTERN, value.Passport, ".*");

            return Directory
                .GetFiles(directory, pattern)
                .FirstOrDefault();
        }

        protected IEnumerable<Platform> ListApplyFilterPassport(IEnumerable<Platform> values, string filter)
        {
            if (string.IsNullOrWhiteSpace(filter))
            {
                return values;
            }

            // Case-sensitive substring match: filter "ab" keeps passports "abc" and "xab".
            return values.Where(x => x.Passport.Contains(filter));
        }

        protected IEnumerable<Platform> ListApplyFilterIds(IEnumerable<Platform> values, IEnumerable<int> filter)
        {
            // Null means no id filter, but an empty list matches nothing: ids [] returns an empty
            // result, while ids [2, 5] keeps only those two Ids.
            if (filter != null)
            {
                return filter.Any() ? values.Where(x => filter.Contains(x.Id)) : Enumerable.Empty<Platform>();
            }

            return values;
        }

        protected async Task<OperationResult<Platform>> SaveOrUpdateAsync(Platform value)
        {
            if (GetLogoPath(value) == null)
            {

                // A download failure, or a success with an empty Data.Value, stops the save and
                // passes the download status on without writing the record.
                var downloadResult = await DownloadLogoAsync(value);

                if (downloadResult.Status != OperationResultStatus.Success || string.IsNullOrWhiteSpace(downloadResult.Data.Value))
                {
                    return new OperationResult<Platform>
                    {
                        Status = downloadResult.Status
                    };
                }
            }

            // LastAccess is in UTC and is updated on every save; GetLatest sorts by it.
            value.LastAccess = DateTime.UtcNow;
            value = _repository.SaveOrUpdate(value);

            return new OperationResult<Platform>
            {
                Status = OperationResultStatus.Success,
                Data = value
            };
        }

        protected async Task<OperationResult<KeyValuePair<string, string>>> DownloadLogoAsync(Platform value)
        {
            // Only absolute URLs are downloaded; a relative or empty LogoUrl yields Error with no
            // request.
            if (Uri.TryCreate(value.LogoUrl, UriKind.Absolute, out Uri result))
            {
                var fileExtension = Path.GetExtension(result.AbsolutePath);

                if (string.IsNullOrEmpty(fileExtension))
                {
                    fileExtension = DEFAULT_LOGO_EXTENSION;
                }

                var fileName = string.Format(LOGO_PATTERN, value.Passport, fileExtension);

                return await _downloadService.Value.DownloadAsync(value.LogoUrl, fileName, true);
            }

            return new OperationResult<KeyValuePair<string, string>>
            {
                Status = OperationResultStatus.Error
            };
        }

        protected void DeleteLogo(Platform value)
        {
            var directory = _downloadNativeService.Value.GetInternalDownloadDirectory();
            var pattern = string.Format(LOGO_PATTERN, value.Passport, ".*");

            // Deletes files of any extension for that passport.
            var files = Directory.GetFiles(directory, pattern);

            foreach (var file in files)
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Three remote reads run in sequence: the legacy login field type, the notification widget
        /// flag and the QR scanner flag. The first read that fails returns its status with false,
        /// and the context's Configurations are replaced only when all three succeed.
        /// </summary>
        protected async Task<OperationResult<bool>> ParseConfigurationsAsync(CancellationToken cancellationToken = default)
        {
            var result = new Configurations();
            var legacyResult = await _configurationRemoteService.Value.GetLegacyAsync(new string[] { ConfigurationLegacyIdentifier.LoginFieldType }, cancellationToken);

            if (legacyResult.Status == OperationResultStatus.Success && legacyResult.Data != null)
            {
                result.LoginFieldType = legacyResult.Data[ConfigurationLegacyIdentifier.LoginFieldType];
            }
            else
            {
                return new OperationResult<bool>
                {
                    Status = legacyResult.Status,
                    Data = false
                };
            }

            var notificationsResult = await _configurationRemoteService.Value.GetAsync(
                new string[] { "NTFExibirWidgetCaixaDeNotificacoes" },
                ConfigurationIdentifier.Sections.NOTIFICATION,
                cancellationToken);

            if (notificationsResult.Status == OperationResultStatus.Success && notificationsResult.Data != null)
            {
                result.ShowNotificationWidget = Convert.ToBoolean(notificationsResult.Data["NTFExibirWidgetCaixaDeNotificacoes"]);
            }
            else
            {
                return new OperationResult<bool>
                {
                    Status = notificationsResult.Status,
                    Data = false
                };
            }

            var newResult = await _configurationRemoteService.Value.GetNewAsync(
                new string[] { "ExibirLeitorQRCodes" },
                "App",
                cancellationToken);

            if (newResult.Status == OperationResultStatus.Success && newResult.Data != null)
            {
                // The value is parsed as an integer before converting, so "1" gives true and "0"
                // gives false.
                result.QRCodeScannerActive = Convert.ToBoolean(int.Parse(newResult.Data
                    .Where(x => x.Configuration.Identifier == "ExibirLeitorQRCodes")
                    .FirstOrDefault().Value));
            }
            else
            {
                return new OperationResult<bool>
                {
                    Status = newResult.Status,
                    Data = false
                };
            }

            _appContext.Value.Configurations = result;

            return new OperationResult<bool>
            {
                Status = OperationResultStatus.Success,
                Data = true
            };
        }

        protected void ParseOfflineConfigurations()
        {
            // A new object is stored, replacing any configurations left from the previous
            // platform.
            var result = new Configurations();
            
            result.Clear();
            _appContext.Value.Configurations = result;
        }

        /// <summary>
        /// Removes every occurrence of the two schemes, not only a leading one; null or empty input
        /// is returned unchanged.
        /// </summary>
        private string RemoveUrlProtocol(string url)
        {
            if (!string.IsNullOrEmpty(url))
            {
                url = url.Replace("https://", "");
                url = url.Replace("http://", "");
            }

            return url;
        }
    }
}
