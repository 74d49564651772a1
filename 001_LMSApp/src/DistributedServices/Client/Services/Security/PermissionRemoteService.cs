using LMS.App.Domain;
using LMS.App.Domain.Contracts.DistributedServices.Security;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.DistributedServices.Client.Services.Security
{
    /// <summary>
    /// Asks whether the current user holds permissions.
    /// </summary>
    public class PermissionRemoteService : AbstractRemoteService, IPermissionRemoteService
    {
        public PermissionRemoteService(Lazy<IAppContext> appContext) : base(appContext)
        {
        }

        public Task<OperationResult<bool>> GetHasAsync(IEnumerable<string> identifiers, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The identifiers repeat the key in the query string; the answer is true only when the
            // user holds every one of them.
            var url = BuildLmsNetUrl("/security/permission");
            var parameter = new { identifiers };

            return GetAsync<bool>(url, parameter, cancellationToken: cancellationToken);
        }
    }
}
