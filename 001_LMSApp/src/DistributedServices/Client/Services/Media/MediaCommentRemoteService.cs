using LMS.App.Domain;
using LMS.App.Domain.Contracts.DistributedServices.Media;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.DTO;
using LMS.App.DTO.Media;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.DistributedServices.Client.Services.Media
{
    /// <summary>
    /// Lists a media's comments, adds or changes one, and likes or unlikes one.
    /// </summary>
    public class MediaCommentRemoteService : AbstractRemoteService, IMediaCommentRemoteService
    {
        public MediaCommentRemoteService(Lazy<IAppContext> appContext) : base(appContext)
        {
        }

        public Task<OperationResult<PagingDTO<MediaCommentDTO>>> GetAsync(long mediaId, int page = 0, int pageSize = 10, CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsNetUrl($"/media/{mediaId}/comment");
            var parameter = new { page, pageSize };

            return GetAsync<PagingDTO<MediaCommentDTO>>(url, parameter, cancellationToken: cancellationToken);
        }

        public Task<OperationResult<string>> Like(MediaCommentDTO comment, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The server toggles the like, so the same call likes and unlikes.
            var url = BuildLmsNetUrl($"/media/{comment.MediaId}/comment/{comment.CommentId}/like");

            return PostAsync<string>(url, cancellationToken: cancellationToken);
        }

        public Task<OperationResult<MediaCommentDTO>> SaveOrUpdate(MediaCommentDTO value, CancellationToken cancellationToken = default(CancellationToken))
        {
            // A comment with no id yet is created; any other is updated.
            if (value.CommentId == 0)
                return PostAsync<MediaCommentDTO>(BuildLmsNetUrl($"/media/{value.MediaId}/comment"), value, cancellationToken: cancellationToken);

            return PutAsync<MediaCommentDTO>(BuildLmsNetUrl($"/media/{value.MediaId}/comment/{value.CommentId}"), value, cancellationToken: cancellationToken);
        }
    }
}
