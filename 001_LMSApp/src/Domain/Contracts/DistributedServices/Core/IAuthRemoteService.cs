/*
 * Contract that returns a SAML2 URL string for a given relay state, wrapped in an OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.Domain.Contracts.DistributedServices.Core
{
    public interface IAuthRemoteService
    {
        Task<OperationResult<string>> GetSAML2Url(
            string relayState,
            CancellationToken cancellationToken = default);
    }
}
