/*
 * Loads a course for a class from the getActivity endpoint built with BuildLmsAppUrl. Like the
 * enrollment calls, it posts the legacy user id and a Data object with both ids. The reply is
 * typed straight as TrainingCourseDTO by the base PostAsync, with no "error" key check.
 */
using LMS.App.Domain;
using LMS.App.Domain.Contracts.DistributedServices.Training.Course;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.DTO.Training.Course;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.DistributedServices.Client.Services.Training.Course
{
    /// <summary>
    /// Loads a course, with its topics and prerequisites, for a class, by their legacy ids.
    /// </summary>
    public class TrainingCourseRemoteService : AbstractRemoteService, ITrainingCourseRemoteService
    {
        public TrainingCourseRemoteService(Lazy<IAppContext> appContext) : base(appContext)
        {
        }

        /// <summary>
        /// This read is sent as a POST because the ids travel in the body, not in the path. Both
        /// ids are required here, while enrollment takes the class as optional.
        /// </summary>
        public Task<OperationResult<TrainingCourseDTO>> GetAsync(long courseId, long classId, CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsAppUrl("/training/activityForStudents/getActivity");
            var rawData = new
            {
                UserId = _appContext.Value.User.UserSystemLegacyId,
                Data = new
                {
                    ActivityId = courseId,
                    ActivityClassId = classId
                }
            };

            return PostAsync<TrainingCourseDTO>(url, rawData, cancellationToken: cancellationToken);
        }
    }
}
