/*
 * Sends one GET with no parameters to the LMS.Net context endpoint and returns the whole session
 * context as a ContextDTO.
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
    /// Loads the signed-in user's context: the platform's look, the user and the menu.
    /// </summary>
    public class ContextRemoteService : AbstractRemoteService, IContextRemoteService
    {
        public ContextRemoteService(Lazy<IAppContext> appContext) : base(appContext)
        {
        }

        public Task<OperationResult<ContextDTO>> GetAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsNetUrl("/core/context");

            // No parameter object is passed, so the URL alone makes up the request.
            return GetAsync<ContextDTO>(url, cancellationToken: cancellationToken);
        }
    }
}
