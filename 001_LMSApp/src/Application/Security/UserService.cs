using LMS.App.Domain;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Application.Security;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Contracts.Infrastructure.Database;
using LMS.App.Domain.Contracts.UI.Native;
using LMS.App.Domain.Entities.Security;
using LMS.App.Domain.Enum;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace LMS.App.Application.Security
{
    /// <summary>
    /// Stores the users of the current platform and keeps each one's avatar as a downloaded file.
    /// </summary>
    public class UserService : IUserService
    {
        /// <summary>
        /// Avatar files are named by platform id and local user id. Platform 1, user 3 and a ".jpg"
        /// avatar give "avatar-1-3.jpg"; a ".*" extension turns the name into a search pattern.
        /// </summary>
        protected const string AVATAR_PATTERN = "avatar-{0}-{1}{2}";
        protected const string DEFAULT_AVATAR_EXTENSION = ".png";

        protected readonly IRepository<User> _repository;
        protected readonly Lazy<IDownloadService> _downloadService;
        protected readonly Lazy<IDownloadNativeService> _downloadNativeService;
        protected readonly Lazy<IAppContext> _appContext;

        public UserService(IRepository<User> repository,
                           Lazy<IDownloadService> downloadService,
                           Lazy<IDownloadNativeService> downloadNativeService,
                           Lazy<IAppContext> appContext)
        {
            _repository = repository;
            _downloadService = downloadService;
            _downloadNativeService = downloadNativeService;
            _appContext = appContext;
        }

        /// <summary>
        /// The saved user of the current platform: a logged one first, then the latest login.
        /// </summary>
        public User Get()
        {
            return List()
                .OrderByDescending(x => x.IsLogged)
                .ThenByDescending(x => x.LastLogin)
                .FirstOrDefault();
        }

        public IEnumerable<User> List()
        {
            var platformId = _appContext.Value.Platform?.Id ?? 0;

            return _repository.List()
                .Where(x => x.PlatformId == platformId)
                .ToList();
        }

        /// <summary>
        /// Ties the user to the current platform and stamps LastLogin on a login. The avatar is
        /// downloaded when it has no file yet; a failed download does not fail the save.
        /// </summary>
        public async Task<OperationResult<User>> SaveOrUpdateAsync(User value)
        {
            value.PlatformId = _appContext.Value.Platform?.Id ?? value.PlatformId;
            value.Name = value.Name ?? string.Empty;
            value.Avatar = value.Avatar ?? string.Empty;

            if (value.IsLogged)
            {
                value.LastLogin = DateTime.UtcNow;
            }

            value = _repository.SaveOrUpdate(value);

            if (GetAvatarPath(value) == null && Uri.TryCreate(value.Avatar, UriKind.Absolute, out _))
            {
                try
                {
                    await DownloadAvatarAsync(value);
                }
                catch (Exception)
                {
                }
            }

            return new OperationResult<User>
            {
                Status = OperationResultStatus.Success,
                Data = value
            };
        }

        public void Delete(User value)
        {
            DeleteAvatar(value);
            _repository.Delete(value);
        }

        public void DeleteAllFromPlatform(int platformId)
        {
            foreach (var value in _repository.List().Where(x => x.PlatformId == platformId).ToList())
            {
                Delete(value);
            }
        }

        /// <summary>
        /// The downloaded avatar file with any extension, or null when there is none.
        /// </summary>
        public string GetAvatarPath(User value)
        {
            var directory = _downloadNativeService.Value.GetInternalDownloadDirectory();
            var pattern = string.Format(AVATAR_PATTERN, value.PlatformId, value.Id, ".*");

            return Directory
                .GetFiles(directory, pattern)
                .FirstOrDefault();
        }

        /// <summary>
        /// Replaces the avatar file. The extension comes from the URL path, ".png" when it has none.
        /// </summary>
        public async Task<OperationResult<KeyValuePair<string, string>>> DownloadAvatarAsync(User value)
        {
            DeleteAvatar(value);

            if (Uri.TryCreate(value.Avatar, UriKind.Absolute, out Uri result))
            {
                var fileExtension = Path.GetExtension(result.AbsolutePath);

                if (string.IsNullOrEmpty(fileExtension))
                {
                    fileExtension = DEFAULT_AVATAR_EXTENSION;
                }

                var fileName = string.Format(AVATAR_PATTERN, value.PlatformId, value.Id, fileExtension);

                return await _downloadService.Value.DownloadAsync(value.Avatar, fileName, true);
            }

            return new OperationResult<KeyValuePair<string, string>>
            {
                Status = OperationResultStatus.Error
            };
        }

        protected void DeleteAvatar(User value)
        {
            var directory = _downloadNativeService.Value.GetInternalDownloadDirectory();
            var pattern = string.Format(AVATAR_PATTERN, value.PlatformId, value.Id, ".*");

            foreach (var file in Directory.GetFiles(directory, pattern))
            {
                File.Delete(file);
            }
        }
    }
}
