/*
 * Contract that fetches a page of CategoryDTO; filterbyMedias defaults to false and the call is
 * cancellable.
 */
using System.Threading;
using System.Threading.Tasks;
using LMS.App.DTO;
using LMS.App.DTO.Core;

namespace LMS.App.Domain.Contracts.DistributedServices.Core
{
    public interface ICategoryRemoteService
    {
        Task<OperationResult<PagingDTO<CategoryDTO>>> GetAsync(
            bool filterbyMedias = false,
            CancellationToken cancellationToken = default);
    }
}
