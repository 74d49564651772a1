/*
 * Contract for remote media calls: fetch one MediaDTO by id, list filtered pages of MediaBasicDTO,
 * create media with an optional file, and upload a video file for Vimeo.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using LMS.App.DTO;
using LMS.App.DTO.Media;

namespace LMS.App.Domain.Contracts.DistributedServices.Media
{
    public interface IMediaRemoteService
    {
        Task<OperationResult<MediaDTO>> GetAsync(
            int id,
            string accessToken = "",
            CancellationToken cancellationToken = default);

        /// <summary>
        /// This GetAsync overload differs by parameter list: it returns a page of basic DTOs
        /// instead of one full MediaDTO, with page 0 and size 10 by default.
        /// </summary>
        Task<OperationResult<PagingDTO<MediaBasicDTO>>> GetAsync(
            bool? featured = null,
            string name = "",
            IEnumerable<int> mediaTypes = null,
            IEnumerable<int> categories = null,
            int page = 0,
            int pageSize = 10,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// fileName defaults to empty and fileStream to null, so the signature allows creating
        /// media without a file.
        /// </summary>
        Task<OperationResult<MediaDTO>> Create(
            MediaDTO value,
            string fileName = "",
            Stream fileStream = null,
            CancellationToken cancellationToken = default);

        Task<OperationResult<string>> UploadVimeoVideo(
            string fileName,
            Stream fileStream,
            CancellationToken cancellationToken = default);
    }
}
