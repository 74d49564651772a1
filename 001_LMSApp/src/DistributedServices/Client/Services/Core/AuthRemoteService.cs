using LMS.App.Domain;
using LMS.App.Domain.Contracts.DistributedServices.Core;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.DistributedServices.Client.Services.Core
{
    /// <summary>
    /// Asks the platform for its SAML2 sign-in URL; an empty answer means the platform does not
    /// use SAML2.
    /// </summary>
    public class AuthRemoteService : AbstractRemoteService, IAuthRemoteService
    {
        public AuthRemoteService(Lazy<IAppContext> appContext) : base(appContext)
        {
        }

        public Task<OperationResult<string>> GetSAML2Url(string relayState, CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsNetUrl("/core/auth/saml2");
            var parameter = new { relayState };

            return GetAsync<string>(url, parameter, cancellationToken: cancellationToken);
        }
    }
}
