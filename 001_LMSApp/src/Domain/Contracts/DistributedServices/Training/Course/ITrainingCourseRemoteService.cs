/*
 * Contract that fetches a TrainingCourseDTO for a course id and a class id, both required, with
 * optional cancellation.
 */
using System.Threading;
using System.Threading.Tasks;
using LMS.App.DTO.Training.Course;

namespace LMS.App.Domain.Contracts.DistributedServices.Training.Course
{
    public interface ITrainingCourseRemoteService
    {
        Task<OperationResult<TrainingCourseDTO>> GetAsync(
            long courseId,
            long classId,
            CancellationToken cancellationToken = default);
    }
}
