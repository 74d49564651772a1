/*
 * Registers and removes the device's push token on /security/user/token through the base class.
 * Both calls use the same path and differ only in HTTP verb and body.
 */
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
    /// Registers the device's push token for the current user, or removes it.
    /// </summary>
    public class UserTokenRemoteService : AbstractRemoteService, IUserTokenRemoteService
    {
        public UserTokenRemoteService(Lazy<IAppContext> appContext) : base(appContext)
        {
        }

        /// <summary>
        /// Named like the base helper but with a different parameter list; the explicit type
        /// argument below makes the call resolve to the inherited PostAsync&lt;object&gt;, with the
        /// whole DTO as the body.
        /// </summary>
        public Task<OperationResult<object>> PostAsync(UserTokenDTO value, CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsNetUrl("/security/user/token");

            return PostAsync<object>(url, value, cancellationToken: cancellationToken);
        }

        public Task<OperationResult<object>> DeleteAsync(string token, CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsNetUrl("/security/user/token");
            // Removal sends only the token text, wrapped as { Token }, in the DELETE body.
            var rawData = new { Token = token };

            return DeleteAsync<object>(url, rawData, cancellationToken: cancellationToken);
        }
    }
}
