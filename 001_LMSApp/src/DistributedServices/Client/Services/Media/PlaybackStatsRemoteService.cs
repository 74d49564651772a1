using LMS.App.Domain;
using LMS.App.Domain.Contracts.DistributedServices.Media;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.DTO.Media;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.DistributedServices.Client.Services.Media
{
    /// <summary>
    /// Reads the furthest point the user has watched of a media and records new ones.
    /// </summary>
    public class PlaybackStatsRemoteService : AbstractRemoteService, IPlaybackStatsRemoteService
    {
        public PlaybackStatsRemoteService(Lazy<IAppContext> appContext) : base(appContext)
        {
        }

        public Task<OperationResult<PlaybackStatsDTO>> GetMaximumViewedAsync(long mediaId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // A user who never watched the media gets no record: Data is null.
            var url = BuildLmsNetUrl($"/media/{mediaId}/playbackstats/maximum");

            return GetAsync<PlaybackStatsDTO>(url, cancellationToken: cancellationToken);
        }

        public Task<OperationResult<PlaybackStatsDTO>> SaveOrUpdateAsync(PlaybackStatsDTO value, string accessToken = "", CancellationToken cancellationToken = default(CancellationToken))
        {
            // A record with no id yet is created; any other is updated. The body is the record, so
            // the access token, when there is one, goes in the query string.
            var url = value.PlaybackStatsId == 0
                ? BuildLmsNetUrl($"/media/{value.MediaId}/playbackstats")
                : BuildLmsNetUrl($"/media/{value.MediaId}/playbackstats/{value.PlaybackStatsId}");

            if (!string.IsNullOrWhiteSpace(accessToken))
                url += "?accessToken=" + Uri.EscapeDataString(accessToken);

            if (value.PlaybackStatsId == 0)
                return PostAsync<PlaybackStatsDTO>(url, value, cancellationToken: cancellationToken);

            return PutAsync<PlaybackStatsDTO>(url, value, cancellationToken: cancellationToken);
        }
    }
}
