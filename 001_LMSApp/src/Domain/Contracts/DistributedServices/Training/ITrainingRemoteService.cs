/*
 * Contract that lists a page of TrainingDTO for a legacy user id and a TrainingType, optionally
 * filtered by text, category, status and progress status. Paging defaults to page 0 with 10 items.
 */
using System.Threading;
using System.Threading.Tasks;
using LMS.App.Domain.Enum.Training;
using LMS.App.DTO;
using LMS.App.DTO.Training;

namespace LMS.App.Domain.Contracts.DistributedServices.Training
{
    public interface ITrainingRemoteService
    {
        Task<OperationResult<PagingDTO<TrainingDTO>>> ListAsync(
            long legacyUserId,
            TrainingType type,
            string text = null,
            long? category = null,
            TrainingStatus? status = null,
            TrainingProgressStatus? progressStatus = null,
            int page = 0,
            int count = 10,
            CancellationToken cancellationToken = default);
    }
}
