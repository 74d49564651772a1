/*
 * Contract for the items inside a trail class, all addressed by int ids. Lookups fetch one item's
 * access DTO, the latest activity id, an unauthorized message, every item id, or a page of items.
 * Three boolean calls check whether an item is completed, complete an informal item, and update an
 * item's access date; the last two also need the trail id.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using LMS.App.DTO;
using LMS.App.DTO.Training.Trail;

namespace LMS.App.Domain.Contracts.DistributedServices.Training.Trail
{
    public interface ITrainingTrailItemRemoteService
    {
        Task<OperationResult<TrainingTrailItemAccessDTO>> GetAsync(
            int classId,
            int activityId,
            CancellationToken cancellationToken = default);
        
        Task<OperationResult<int>> GetLatestActvityAsync(
            int classId,
            CancellationToken cancellationToken = default);
        
        Task<OperationResult<string>> GetUnauthorizedMessageAsync(
            int classId,
            int activityId,
            CancellationToken cancellationToken = default);
        
        Task<OperationResult<IEnumerable<int>>> ListIdsAsync(
            int classId,
            CancellationToken cancellationToken = default);
        
        /// <summary>
        /// A null trailStepId leaves the step filter unset; page starts at 0 and count at 10 by
        /// default.
        /// </summary>
        Task<OperationResult<PagingDTO<TrainingTrailItemDTO>>> ListAsync(
            int classId,
            int? trailStepId = null,
            int page = 0,
            int count = 10,
            CancellationToken cancellationToken = default);

        Task<OperationResult<bool>> IsCompletedAsync(
            int classId,
            int trailItemId,
            CancellationToken cancellationToken = default);
        
        Task<OperationResult<bool>> CompleteInformalItemAsync(
            int classId,
            int trailId,
            int trailItemId,
            CancellationToken cancellationToken = default);
        
        Task<OperationResult<bool>> UpdateAccessDateAsync(
            int classId,
            int trailId,
            int trailItemId,
            CancellationToken cancellationToken = default);
    }
}
