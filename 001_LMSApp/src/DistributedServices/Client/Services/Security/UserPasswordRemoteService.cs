/*
 * Covers the password endpoints under /security/user/password through the base class. GetPolicy
 * reads the policy a new password is measured against, and Change sends the old password, the new
 * password and the reminder together in one PUT. Neither method checks its input or keeps state.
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
    /// Reads the password policy and changes the current user's password.
    /// </summary>
    public class UserPasswordRemoteService : AbstractRemoteService, IUserPasswordRemoteService
    {
        public UserPasswordRemoteService(Lazy<IAppContext> appContext) : base(appContext)
        {
        }

        public Task<OperationResult<UserPasswordPolicyDTO>> GetPolicy(CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsNetUrl("/security/user/password/policy");

            return GetAsync<UserPasswordPolicyDTO>(url, cancellationToken: cancellationToken);
        }

        public Task<OperationResult<string>> Change(string oldPassword, string newPassword, string reminder, CancellationToken cancellationToken = default(CancellationToken))
        {
            // An empty answer means the password was changed; any text is the reason it was not.
            var url = BuildLmsNetUrl("/security/user/password");
            // The three values go into the body unchanged, so null or empty strings reach the
            // server as they are.
            var rawData = new
            {
                OldPassword = oldPassword,
                NewPassword = newPassword,
                Reminder = reminder
            };

            // Sent as PUT, not POST, on the password resource itself.
            return PutAsync<string>(url, rawData, cancellationToken: cancellationToken);
        }
    }
}
