/*
 * Contract for user account calls: change the password, send a new avatar from a stream, and
 * authenticate either by legacy login and password or by access token. Every method requires a
 * cancellation token. The token-based sign-in returns the raw HttpResponseMessage instead of a
 * parsed DTO.
 */
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using LMS.App.DTO.Core;

namespace LMS.App.Domain.Contracts.DistributedServices.Core
{
    public interface IUserRemoteService
    {
        Task<OperationResult<string>> ChangePasswordAsync(
            string currentPassword,
            string newPassword,
            CancellationToken cancellationToken);

        Task<OperationResult<bool>> ChangeAvatar(
            Stream stream,
            CancellationToken cancellationToken);

        Task<OperationResult<AuthLegacyResultDTO>> LegacyAuthenticateAsync(
            string login,
            string password,
            CancellationToken cancellationToken);

		Task<OperationResult<HttpResponseMessage>> AuthenticateAsync(
            string accessToken,
            CancellationToken cancellationToken);
    }
}
