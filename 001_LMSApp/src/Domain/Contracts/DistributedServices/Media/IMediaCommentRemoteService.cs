/*
 * Contract for comments on one media item: fetch a page by media id (page 0 and size 10 by
 * default), like a comment, or save or update one. Like returns a string result, and SaveOrUpdate
 * returns a MediaCommentDTO.
 */
using System.Threading;
using System.Threading.Tasks;
using LMS.App.DTO;
using LMS.App.DTO.Media;

namespace LMS.App.Domain.Contracts.DistributedServices.Media
{
    public interface IMediaCommentRemoteService
    {
        Task<OperationResult<PagingDTO<MediaCommentDTO>>> GetAsync(
            long mediaId,
            int page = 0,
            int pageSize = 10,
            CancellationToken cancellationToken = default);

		Task<OperationResult<string>> Like(
            MediaCommentDTO comment,
            CancellationToken cancellationToken = default);

		Task<OperationResult<MediaCommentDTO>> SaveOrUpdate(
            MediaCommentDTO value,
            CancellationToken cancellationToken = default);
    }
}
