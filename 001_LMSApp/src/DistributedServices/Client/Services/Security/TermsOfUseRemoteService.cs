using LMS.App.Domain;
using LMS.App.Domain.Contracts.DistributedServices.Security;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.DTO.Security;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.DistributedServices.Client.Services.Security
{
    /// <summary>
    /// Reads the platform's terms of use, records the user's acceptance and checks whether the
    /// user has accepted them.
    /// </summary>
    public class TermsOfUseRemoteService : AbstractRemoteService, ITermsOfUseRemoteService
    {
        public TermsOfUseRemoteService(Lazy<IAppContext> appContext) : base(appContext)
        {
        }

        public Task<OperationResult<TermsOfUseDTO>> Get(CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsNetUrl("/security/termsofuse");

            return GetAsync<TermsOfUseDTO>(url, cancellationToken: cancellationToken);
        }

        public Task<OperationResult<string>> Accept(CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsNetUrl("/security/termsofuse/accept");

            return PostAsync<string>(url, cancellationToken: cancellationToken);
        }

        public Task<OperationResult<bool>> Check(CancellationToken cancellationToken = default(CancellationToken))
        {
            // True means the user has already accepted the terms.
            var url = BuildLmsNetUrl("/security/termsofuse/check");

            return GetAsync<bool>(url, cancellationToken: cancellationToken);
        }
    }
}
