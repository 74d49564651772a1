/*
 * Contract for Media entities. GetAsync and ListAsync return single entities or pages wrapped in
 * an OperationResult, and SaveOrUpdateAsync persists one entity. The remaining members delete
 * entries or report paths and download state for a given entity.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.Domain.Contracts.Application.Media
{
    public interface IMediaService
    {
        Task<OperationResult<Entities.Media.Media>> GetAsync(
            int id,
            string accessToken = "",
            CancellationToken cancellationToken = default);

        /// <summary>
        /// page starts at 0 and count at 10 by default; a null featured, downloaded, types or
        /// categories leaves that argument unset.
        /// </summary>
        Task<OperationResult<Paging<Entities.Media.Media>>> ListAsync(
            bool? featured = null,
            string name = "",
            IEnumerable<int> types = null,
            IEnumerable<int> categories = null,
            bool? downloaded = null,
            int page = 0,
            int count = 10,
            CancellationToken cancellationToken = default);

        Task<OperationResult<Entities.Media.Media>> SaveOrUpdateAsync(Entities.Media.Media value);

        void Delete(Entities.Media.Media value);

        void DeleteAll();

        void DeleteAllFromPlatform(int platformId);

        string GetThumbPath(Entities.Media.Media value);

        string GetMediaPath(Entities.Media.Media value);

        bool IsDownloading(Entities.Media.Media value);

        bool IsDownloaded(Entities.Media.Media value);
    }
}
