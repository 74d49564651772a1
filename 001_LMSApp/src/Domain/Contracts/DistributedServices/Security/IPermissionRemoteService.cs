/*
 * Contract that sends a set of permission identifiers and gets back one boolean answer wrapped in
 * an OperationResult.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.Domain.Contracts.DistributedServices.Security
{
    public interface IPermissionRemoteService
    {
        Task<OperationResult<bool>> GetHasAsync(
            IEnumerable<string> identifiers,
            CancellationToken cancellationToken = default);
    }
}
