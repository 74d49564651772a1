/*
 * Contract that reads the maximum-viewed PlaybackStatsDTO for a media id and saves or updates one;
 * saving can optionally take an access token.
 */
using System.Threading;
using System.Threading.Tasks;
using LMS.App.DTO.Media;

namespace LMS.App.Domain.Contracts.DistributedServices.Media
{
    public interface IPlaybackStatsRemoteService
    {
        Task<OperationResult<PlaybackStatsDTO>> GetMaximumViewedAsync(
            long mediaId,
            CancellationToken cancellationToken = default);

        Task<OperationResult<PlaybackStatsDTO>> SaveOrUpdateAsync(
            PlaybackStatsDTO value,
            string accessToken = "",
            CancellationToken cancellationToken = default);
    }
}
