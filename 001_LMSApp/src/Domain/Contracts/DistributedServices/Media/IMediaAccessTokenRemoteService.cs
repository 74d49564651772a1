/*
 * Contract that exchanges a string value for a MediaAccessTokenDTO, wrapped in an OperationResult,
 * with optional cancellation.
 */
using System.Threading;
using System.Threading.Tasks;
using LMS.App.DTO.Media;

namespace LMS.App.Domain.Contracts.DistributedServices.Media
{
    public interface IMediaAccessTokenRemoteService
    {
        Task<OperationResult<MediaAccessTokenDTO>> GetMediaAccessToken(
            string value,
            CancellationToken cancellationToken = default);
    }
}
