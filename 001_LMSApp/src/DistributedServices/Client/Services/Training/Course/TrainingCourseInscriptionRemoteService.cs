/*
 * Enrolls and unenrolls the current user through endpoints built with BuildLmsAppUrl. Each request
 * body carries the legacy user id and a Data object naming the course (ActivityId) and,
 * optionally, the class (ActivityClassId). Each method awaits the POST, reads the reply as a
 * string dictionary and turns it into an OperationResult<bool>. Data is true only when the status
 * is Success and the reply's "error" entry equals "false" in any letter case. The user is read
 * from _appContext at call time, so the context must hold a user before either method runs.
 */
using LMS.App.Domain;
using LMS.App.Domain.Enum;
using LMS.App.Domain.Contracts.DistributedServices.Training.Course;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.DistributedServices.Client.Services.Training.Course
{
    /// <summary>
    /// Enrolls the current user in a course, or in one of its classes, or removes the enrollment.
    /// </summary>
    public class TrainingCourseInscriptionRemoteService : AbstractRemoteService, ITrainingCourseInscriptionRemoteService
    {
        public TrainingCourseInscriptionRemoteService(Lazy<IAppContext> appContext) : base(appContext)
        {
        }

        /// <summary>
        /// A null courseClassId is sent as a null ActivityClassId, and hasQueue is forwarded as
        /// HasQueue.
        /// </summary>
        public async Task<OperationResult<bool>> SaveAsync(long courseId, long? courseClassId = default(long?), bool hasQueue = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsAppUrl("/training/activityForStudents/saveRegistration");
            // _appContext.Value resolves the lazy context; its User must not be null, or this line
            // throws before any request is sent.
            var rawData = new
            {
                UserId = _appContext.Value.User.UserSystemLegacyId,
                Data = new
                {
                    ActivityId = courseId,
                    ActivityClassId = courseClassId,
                    HasQueue = hasQueue
                }
            };

            var response = await PostAsync<Dictionary<string, string>>(url, rawData, cancellationToken: cancellationToken);

            // Example: a Success reply of {"error": "False"} gives Success with true. A reply of
            // {"error": "true"}, one with no "error" key, or a null Data falls through to the line
            // below and comes back as Success with false.
            if (response.Status == OperationResultStatus.Success)
                if (response.Data != null && response.Data.TryGetValue("error", out string error) && error?.ToLower() == bool.FalseString.ToLower())
                    return new OperationResult<bool> { Status = OperationResultStatus.Success, Data = true };

            // Any other status passes through unchanged, with Data false.
            return new OperationResult<bool> { Status = response.Status, Data = false };
        }

        /// <summary>
        /// Same body as SaveAsync but without HasQueue, sent as a POST to deleteRegistration rather
        /// than as an HTTP DELETE.
        /// </summary>
        public async Task<OperationResult<bool>> DeleteAsync(long courseId, long? courseClassId = default(long?), CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsAppUrl("/training/activityForStudents/deleteRegistration");
            var rawData = new
            {
                UserId = _appContext.Value.User.UserSystemLegacyId,
                Data = new
                {
                    ActivityId = courseId,
                    ActivityClassId = courseClassId
                }
            };

            var response = await PostAsync<Dictionary<string, string>>(url, rawData, cancellationToken: cancellationToken);

            // Same rule as SaveAsync: only an "error" value of "false" counts as removed.
            if (response.Status == OperationResultStatus.Success)
                if (response.Data != null && response.Data.TryGetValue("error", out string error) && error?.ToLower() == bool.FalseString.ToLower())
                    return new OperationResult<bool> { Status = OperationResultStatus.Success, Data = true };

            return new OperationResult<bool> { Status = response.Status, Data = false };
        }
    }
}
