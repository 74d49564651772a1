/*
 * Contract for managing the active Platform: read the latest, list stored ones, delete one, and
 * set or clear the active one. A platform can be set from a URL, a PlatformDTO, a Platform entity,
 * or updated from a ContextDTO. Each of these calls is asynchronous and cancellable, and reports
 * success as an OperationResult of bool.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using LMS.App.Domain.Entities.Core;
using LMS.App.DTO.Core;

namespace LMS.App.Domain.Contracts.Application.Core
{
    public interface IPlatformService
    {
        Platform GetLatest();

        /// <summary>
        /// Both filters are optional, with an empty passport and null ids as the defaults.
        /// </summary>
        IEnumerable<Platform> List(
            string passport = "",
            IEnumerable<int> ids = null);

        void Delete(Platform value);

        Task<OperationResult<bool>> SetByUrlAsync(
            string platformUrl,
            CancellationToken cancellationToken = default);

		Task<OperationResult<bool>> SetByDTOAsync(
            PlatformDTO value,
            CancellationToken cancellationToken = default);

		Task<OperationResult<bool>> UpdateByContextAsync(
            ContextDTO value,
            CancellationToken cancellationToken = default);

		Task<OperationResult<bool>> SetAsync(
            Platform value,
            CancellationToken cancellationToken = default);

		void Unset();

        string GetLogoPath(Platform value);
    }
}
