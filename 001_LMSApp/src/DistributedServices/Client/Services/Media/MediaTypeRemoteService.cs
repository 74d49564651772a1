/*
 * Sends one GET to the LMS.Net media-type endpoint and returns the platform's media types.
 */
using LMS.App.Domain;
using LMS.App.Domain.Contracts.DistributedServices.Media;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.DTO;
using LMS.App.DTO.Media;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.DistributedServices.Client.Services.Media
{
    public class MediaTypeRemoteService : AbstractRemoteService, IMediaTypeRemoteService
    {
        public MediaTypeRemoteService(Lazy<IAppContext> appContext) : base(appContext)
        {
        }

        public Task<OperationResult<PagingDTO<MediaTypeBasicDTO>>> GetAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsNetUrl("/media/type");

            // The answer comes as a paged result, though no page or page size is sent.
            return GetAsync<PagingDTO<MediaTypeBasicDTO>>(url, cancellationToken: cancellationToken);
        }
    }
}
