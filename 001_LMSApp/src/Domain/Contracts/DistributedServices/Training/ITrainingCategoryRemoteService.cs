/*
 * Contract that lists a page of TrainingCategoryDTO for a legacy user id and a TrainingType, with
 * optional cancellation.
 */
using System.Threading;
using System.Threading.Tasks;
using LMS.App.Domain.Enum.Training;
using LMS.App.DTO;
using LMS.App.DTO.Training;

namespace LMS.App.Domain.Contracts.DistributedServices.Training
{
    public interface ITrainingCategoryRemoteService
    {
        Task<OperationResult<PagingDTO<TrainingCategoryDTO>>> ListAsync(
            long legacyUserId,
            TrainingType trainingType,
            CancellationToken cancellationToken = default);
    }
}
