/*
 * Works with the items of one trail class through routes under
 * /training/trail/class/{classId}/item, built with BuildLmsNetUrl. The calls read an item's access
 * data, the latest item value, the reason an item is blocked, the item ids, paged item lists and
 * completion state. Two PATCH calls complete an informal item and update its access date. Each
 * method only builds a path, sometimes with a parameter object, and returns the base-class task
 * without awaiting it. The two PATCH routes also need the trail id, which comes before the class
 * in the path.
 */
using LMS.App.Domain;
using LMS.App.Domain.Contracts.DistributedServices.Training.Trail;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.DTO;
using LMS.App.DTO.Training.Trail;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.DistributedServices.Client.Services.Training.Trail
{
    /// <summary>
    /// Lists, opens and completes the items of a trail class.
    /// </summary>
    public class TrainingTrailItemRemoteService : AbstractRemoteService, ITrainingTrailItemRemoteService
    {
        public TrainingTrailItemRemoteService(Lazy<IAppContext> appContext) : base(appContext)
        {
        }

        /// <summary>
        /// activityId fills the item segment of the path, and the reply is read as
        /// TrainingTrailItemAccessDTO.
        /// </summary>
        public Task<OperationResult<TrainingTrailItemAccessDTO>> GetAsync(int classId, int activityId, CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsNetUrl($"/training/trail/class/{classId}/item/{activityId}");

            return GetAsync<TrainingTrailItemAccessDTO>(url, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Returns only the int the server gives for item/latest in this class, with no DTO around
        /// it.
        /// </summary>
        public Task<OperationResult<int>> GetLatestActvityAsync(int classId, CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsNetUrl($"/training/trail/class/{classId}/item/latest");

            return GetAsync<int>(url, cancellationToken: cancellationToken);
        }

        public Task<OperationResult<string>> GetUnauthorizedMessageAsync(int classId, int activityId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // A blank message means the item may be opened.
            var url = BuildLmsNetUrl($"/training/trail/class/{classId}/item/{activityId}/unauthorized");

            return GetAsync<string>(url, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// No paging parameters are sent here, unlike ListAsync, and the reply is a bare list of
        /// ints.
        /// </summary>
        public Task<OperationResult<IEnumerable<int>>> ListIdsAsync(int classId, CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsNetUrl($"/training/trail/class/{classId}/item/ids");

            return GetAsync<IEnumerable<int>>(url, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// The C# names differ from the sent names: trailStepId is sent as stepId and count as
        /// pageSize. Example: ListAsync(5, 2, 1, 20) sends stepId 2, page 1 and pageSize 20 to
        /// /training/trail/class/5/item. With the defaults it sends a null stepId, page 0 and
        /// pageSize 10.
        /// </summary>
        public Task<OperationResult<PagingDTO<TrainingTrailItemDTO>>> ListAsync(int classId, int? trailStepId = default(int?), int page = 0, int count = 10, CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsNetUrl($"/training/trail/class/{classId}/item");
            var parameter = new
            {
                stepId = trailStepId,
                page,
                pageSize = count
            };

            return GetAsync<PagingDTO<TrainingTrailItemDTO>>(url, parameter, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// trailItemId fills the same item segment of the path that activityId fills in GetAsync.
        /// </summary>
        public Task<OperationResult<bool>> IsCompletedAsync(int classId, int trailItemId, CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsNetUrl($"/training/trail/class/{classId}/item/{trailItemId}/completed");

            return GetAsync<bool>(url, cancellationToken: cancellationToken);
        }

        public Task<OperationResult<bool>> CompleteInformalItemAsync(int classId, int trailId, int trailItemId, CancellationToken cancellationToken = default(CancellationToken))
        {
            // The PATCH sends an empty JSON object "{}" as its body; the ids are named only in the
            // path.
            var url = BuildLmsNetUrl($"/training/trail/{trailId}/class/{classId}/item/{trailItemId}/complete");
            var parameter = new { };

            return PatchAsync<bool>(url, parameter, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Same empty-body PATCH as CompleteInformalItemAsync, but on the /access sub-path.
        /// </summary>
        public Task<OperationResult<bool>> UpdateAccessDateAsync(int classId, int trailId, int trailItemId, CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsNetUrl($"/training/trail/{trailId}/class/{classId}/item/{trailItemId}/access");
            var parameter = new { };

            return PatchAsync<bool>(url, parameter, cancellationToken: cancellationToken);
        }
    }
}
