using LMS.App.Domain;
using LMS.App.Domain.Contracts.DistributedServices.External;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.DistributedServices.Client.Services.External
{
    /// <summary>
    /// Sends a video to the video host through the platform's API, which answers with the video's
    /// page URL.
    /// </summary>
    public class VimeoRemoteService : AbstractRemoteService, IVimeoRemoteService
    {
        public VimeoRemoteService(Lazy<IAppContext> appContext) : base(appContext)
        {
        }

        public Task<OperationResult<string>> Upload(string fileName, Stream fileStream, CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsNetUrl("/media/vimeo");

            return UploadPostAsync<string>(url, fileStream, fileName, cancellationToken: cancellationToken);
        }
    }
}
