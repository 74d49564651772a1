/*
 * Contract that uploads a named file stream to Vimeo and returns a string result, with optional
 * cancellation.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.Domain.Contracts.DistributedServices.External
{
    public interface IVimeoRemoteService
    {
        Task<OperationResult<string>> Upload(
            string fileName,
            Stream fileStream,
            CancellationToken cancellationToken = default);
    }
}
