/*
 * Sends one GET with no parameters to the LMS.Net main-segment endpoint and returns the segment id
 * in a SegmentDTO.
 */
using LMS.App.Domain;
using LMS.App.Domain.Contracts.DistributedServices.Core;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.DTO.Core;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.DistributedServices.Client.Services.Core
{
    /// <summary>
    /// Reads the platform's main segment, the one new medias are published to.
    /// </summary>
    public class SegmentRemoteService : AbstractRemoteService, ISegmentRemoteService
    {
        public SegmentRemoteService(Lazy<IAppContext> appContext) : base(appContext)
        {
        }

        public Task<OperationResult<SegmentDTO>> GetMainAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsNetUrl("/core/segment/main");

            // Only the URL makes up the request; the answer is read as a single SegmentDTO.
            return GetAsync<SegmentDTO>(url, cancellationToken: cancellationToken);
        }
    }
}
