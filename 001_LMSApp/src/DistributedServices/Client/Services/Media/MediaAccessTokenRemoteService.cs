/*
 * Sends the token to the LMS.Net access-token endpoint in one GET and returns what it grants as a
 * MediaAccessTokenDTO.
 */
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
    /// Reads what a media access token grants: the media, the class and the progress to reach.
    /// </summary>
    public class MediaAccessTokenRemoteService : AbstractRemoteService, IMediaAccessTokenRemoteService
    {
        public MediaAccessTokenRemoteService(Lazy<IAppContext> appContext) : base(appContext)
        {
        }

        public Task<OperationResult<MediaAccessTokenDTO>> GetMediaAccessToken(string value, CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsNetUrl("/media/accesstoken");
            // The token travels under the parameter name value, the name of the method's argument.
            var parameter = new { value };

            return GetAsync<MediaAccessTokenDTO>(url, parameter, cancellationToken: cancellationToken);
        }
    }
}
