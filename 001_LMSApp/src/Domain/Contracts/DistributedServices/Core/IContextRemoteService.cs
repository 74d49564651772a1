/*
 * Contract that fetches a single ContextDTO, wrapped in an OperationResult, with optional
 * cancellation.
 */
using System.Threading;
using System.Threading.Tasks;
using LMS.App.DTO.Core;

namespace LMS.App.Domain.Contracts.DistributedServices.Core
{
    public interface IContextRemoteService
    {
        Task<OperationResult<ContextDTO>> GetAsync(
            CancellationToken cancellationToken = default);
    }
}
