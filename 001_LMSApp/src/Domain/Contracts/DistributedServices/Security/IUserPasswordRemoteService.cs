/*
 * Contract that fetches the password policy DTO and changes a password; Change takes the old and
 * new passwords plus a reminder string.
 */
using System.Threading;
using System.Threading.Tasks;
using LMS.App.DTO.Security;

namespace LMS.App.Domain.Contracts.DistributedServices.Security
{
    public interface IUserPasswordRemoteService
    {
        Task<OperationResult<UserPasswordPolicyDTO>> GetPolicy(
            CancellationToken cancellationToken = default);

        Task<OperationResult<string>> Change(
            string oldPassword,
            string newPassword,
            string reminder,
            CancellationToken cancellationToken = default);
    }
}
