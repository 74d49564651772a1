/*
 * Maps media operations onto the LMS.Net /media endpoints through the base helpers: a GET by id, a
 * filtered and paged GET list, and a POST to create. Video uploads are passed to the video-host
 * remote service, so callers need only this one service for media work. Both ways of creating a
 * media post to the same URL; only the body's shape differs.
 */
using LMS.App.Domain;
using LMS.App.Domain.Contracts.DistributedServices.External;
using LMS.App.Domain.Contracts.DistributedServices.Media;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.DTO;
using LMS.App.DTO.Media;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.DistributedServices.Client.Services.Media
{
    /// <summary>
    /// Reads and lists medias and creates them, with or without a file.
    /// </summary>
    public class MediaRemoteService : AbstractRemoteService, IMediaRemoteService
    {
        /// <summary>
        /// Resolved only when UploadVimeoVideo is first called.
        /// </summary>
        protected readonly Lazy<IVimeoRemoteService> _vimeoRemoteService;

        public MediaRemoteService(Lazy<IAppContext> appContext, Lazy<IVimeoRemoteService> vimeoRemoteService) : base(appContext)
        {
            _vimeoRemoteService = vimeoRemoteService;
        }

        public Task<OperationResult<MediaDTO>> GetAsync(int id, string accessToken = "", CancellationToken cancellationToken = default(CancellationToken))
        {
            // The access token is sent only when there is one.
            var url = BuildLmsNetUrl($"/media/{id}");
            // A whitespace-only token counts as none; a null parameter object means no parameters
            // at all.
            var parameter = string.IsNullOrWhiteSpace(accessToken) ? null : new { accessToken };

            return GetAsync<MediaDTO>(url, parameter, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Each filter goes into the parameter object as given, even when null or empty; page
        /// defaults to 0 and page size to 10.
        /// </summary>
        public Task<OperationResult<PagingDTO<MediaBasicDTO>>> GetAsync(bool? featured = default(bool?), string name = "", IEnumerable<int> mediaTypes = null, IEnumerable<int> categories = null, int page = 0, int pageSize = 10, CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsNetUrl("/media");
            var parameter = new
            {
                featured,
                name,
                mediaTypes,
                categories,
                page,
                pageSize
            };

            return GetAsync<PagingDTO<MediaBasicDTO>>(url, parameter, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// fileName is used only with a stream; without one it is ignored.
        /// </summary>
        public Task<OperationResult<MediaDTO>> Create(MediaDTO value, string fileName = "", Stream fileStream = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsNetUrl("/media");

            // With a file, the media goes as JSON in the multipart part "entity" beside the file.
            if (fileStream != null)
                return UploadPostAsync<MediaDTO>(url, fileStream, fileName, "file", value, cancellationToken: cancellationToken);

            // Without a file, the media is the whole request body.
            return PostAsync<MediaDTO>(url, value, cancellationToken: cancellationToken);
        }

        public Task<OperationResult<string>> UploadVimeoVideo(string fileName, Stream fileStream, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Creates no media; the caller gets only the upload's result, and the stream is passed
            // on as given.
            return _vimeoRemoteService.Value.Upload(fileName, fileStream, cancellationToken);
        }
    }
}
