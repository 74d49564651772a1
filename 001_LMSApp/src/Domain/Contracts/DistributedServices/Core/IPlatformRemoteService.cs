/*
 * Contract that resolves a PlatformDTO from a platform URL; unlike most sibling contracts, its
 * cancellation token is required.
 */
using System.Threading;
using System.Threading.Tasks;
using LMS.App.DTO.Core;

namespace LMS.App.Domain.Contracts.DistributedServices.Core
{
    public interface IPlatformRemoteService
    {
        Task<OperationResult<PlatformDTO>> GetPlatformByUrlAsync(
            string platformUrl,
            CancellationToken cancellationToken);
    }
}
