/*
 * Contract that fetches the main SegmentDTO, wrapped in an OperationResult, with optional
 * cancellation.
 */
using System.Threading;
using System.Threading.Tasks;
using LMS.App.DTO.Core;

namespace LMS.App.Domain.Contracts.DistributedServices.Core
{
    public interface ISegmentRemoteService
    {
        Task<OperationResult<SegmentDTO>> GetMainAsync(
            CancellationToken cancellationToken = default);
    }
}
