using LMS.App.Domain;
using LMS.App.Domain.Contracts.DistributedServices.Core;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.DTO.Core;
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.DistributedServices.Client.Services.Core
{
    /// <summary>
    /// Signs the user in, in two steps (the LMS login, then the LMS.Net session), and changes the
    /// user's password and avatar.
    /// </summary>
    public class UserRemoteService : AbstractRemoteService, IUserRemoteService
    {
        public UserRemoteService(Lazy<IAppContext> appContext) : base(appContext)
        {
        }

        public Task<OperationResult<string>> ChangePasswordAsync(string currentPassword, string newPassword, CancellationToken cancellationToken)
        {
            var url = BuildLmsNetUrl("/core/user/password");
            var rawData = new
            {
                CurrentPassword = currentPassword,
                NewPassword = newPassword
            };

            return PutAsync<string>(url, rawData, cancellationToken: cancellationToken);
        }

        public Task<OperationResult<bool>> ChangeAvatar(Stream stream, CancellationToken cancellationToken)
        {
            var url = BuildLmsNetUrl("/core/user/avatar");

            return UploadPostAsync<bool>(url, stream, "avatar.png", cancellationToken: cancellationToken);
        }

        public Task<OperationResult<AuthLegacyResultDTO>> LegacyAuthenticateAsync(string login, string password, CancellationToken cancellationToken)
        {
            var url = BuildLmsAppUrl("/core/login/authenticate");
            var rawData = new
            {
                Login = login,
                Password = password
            };

            return PostAsync<AuthLegacyResultDTO>(url, rawData, cancellationToken: cancellationToken);
        }

        public Task<OperationResult<HttpResponseMessage>> AuthenticateAsync(string accessToken, CancellationToken cancellationToken)
        {
            // The session is opened on the LMS.Net site rather than its API, so the URL is built
            // from UrlLmsNet. Redirects are not followed, so the cookies of the answer that sets
            // them are the ones stored.
            var url = Flurl.Url.Combine(_appContext.Value.Platform.UrlLmsNet, _appContext.Value.Platform.Alias, "/auth/login");
            var parameter = new { accessToken };

            return GetAsync<HttpResponseMessage>(url, parameter, allowAutoRedirect: false, cancellationToken: cancellationToken);
        }
    }
}
