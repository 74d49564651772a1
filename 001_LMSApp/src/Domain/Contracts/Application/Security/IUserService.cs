/*
 * Contract for locally stored User records: get one, list all, save or update asynchronously,
 * delete one or all users of a platform id, and resolve or download an avatar.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using LMS.App.Domain.Entities.Security;

namespace LMS.App.Domain.Contracts.Application.Security
{
    public interface IUserService
    {
        User Get();

        IEnumerable<User> List();

        Task<OperationResult<User>> SaveOrUpdateAsync(User value);
  
        void Delete(User value);

        void DeleteAllFromPlatform(int platformId);

		string GetAvatarPath(User value);

		Task<OperationResult<KeyValuePair<string, string>>> DownloadAvatarAsync(User value);
    }
}
