/*
 * Contract for joining or leaving a course by id. The class id is optional on both calls, and
 * SaveAsync also takes a hasQueue flag, false by default.
 */
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.Domain.Contracts.DistributedServices.Training.Course
{
    public interface ITrainingCourseInscriptionRemoteService
    {
        Task<OperationResult<bool>> SaveAsync(
            long courseId,
            long? courseClassId = null,
            bool hasQueue = false,
            CancellationToken cancellationToken = default);

        Task<OperationResult<bool>> DeleteAsync(
            long courseId,
            long? courseClassId = null,
            CancellationToken cancellationToken = default);
    }
}
