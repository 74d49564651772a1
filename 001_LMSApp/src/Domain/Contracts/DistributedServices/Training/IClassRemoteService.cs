/*
 * Contract that fetches a TrainingClassDTO by legacy class id and confirms attendance for a class
 * and topic. ConfirmAttendance requires its cancellation token and returns an
 * APIOperationResultDTO.
 */
using System.Threading;
using System.Threading.Tasks;
using LMS.App.DTO;
using LMS.App.DTO.Training;

namespace LMS.App.Domain.Contracts.DistributedServices.Training
{
    public interface IClassRemoteService
    {
        Task<OperationResult<TrainingClassDTO>> GetAsync(
            long legacyClassId,
            CancellationToken cancellationToken = default);

        Task<OperationResult<APIOperationResultDTO>> ConfirmAttendance(
            long classId,
            long topicId,
            CancellationToken cancellationToken);
    }
}
