/*
 * Contract that fetches the media types as a page of MediaTypeBasicDTO, with optional
 * cancellation.
 */
using System.Threading;
using System.Threading.Tasks;
using LMS.App.DTO;
using LMS.App.DTO.Media;

namespace LMS.App.Domain.Contracts.DistributedServices.Media
{
    public interface IMediaTypeRemoteService
    {
        Task<OperationResult<PagingDTO<MediaTypeBasicDTO>>> GetAsync(
            CancellationToken cancellationToken = default);
    }
}
