/*
 * Contract for signing a User in and out. The online and refresh sign-ins are asynchronous and
 * cancellable, the offline one is synchronous, and all three return an OperationResult carrying a
 * string. ParseCookiesForRequest maps a URL to one string name/value pair.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using LMS.App.Domain.Entities.Security;

namespace LMS.App.Domain.Contracts.Application.Core
{
    public interface IAuthenticationService
    {
        Task<OperationResult<string>> AuthenticateAsync(
            User user,
            CancellationToken cancellationToken = default);

        Task<OperationResult<string>> RefreshAuthenticateAsync(
            User user,
            CancellationToken cancellationToken = default);

		OperationResult<string> AuthenticateOffline(User user);

        Task LogoutAsync();

		KeyValuePair<string, string> ParseCookiesForRequest(string url);
    }
}
