using LMS.App.Application.Core.Adapters;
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
    /// Reads a platform's parameters from the URL it is given, before any platform is current.
    /// </summary>
    public class PlatformRemoteService : AbstractRemoteService, IPlatformRemoteService
    {
        public PlatformRemoteService(Lazy<IAppContext> appContext) : base(appContext)
        {
        }

        public async Task<OperationResult<PlatformDTO>> GetPlatformByUrlAsync(string platformUrl, CancellationToken cancellationToken)
        {
            // No platform is set yet, so neither URL builder can be used; the LMS API address is
            // built from the URL given.
            var url = Flurl.Url.Combine(platformUrl, "app/api", "/core/platform/getParameters");

            var response = await GetAsync<LegacyParametersDTO>(url, cancellationToken: cancellationToken);

            return new OperationResult<PlatformDTO> { Status = response.Status, Data = response.Data.ToPlatformDTO() };
        }
    }
}
