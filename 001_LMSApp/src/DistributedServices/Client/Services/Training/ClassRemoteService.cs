/*
 * Calls the LMS.Net training endpoints for a class: one reads a class by its legacy id, and the
 * other confirms attendance on a topic. Both go through the base class, so culture, cookies and
 * error mapping are applied.
 */
using LMS.App.Domain;
using LMS.App.Domain.Contracts.DistributedServices.Training;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.DTO;
using LMS.App.DTO.Training;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.DistributedServices.Client.Services.Training
{
    public class ClassRemoteService : AbstractRemoteService, IClassRemoteService
    {
        public ClassRemoteService(Lazy<IAppContext> appContext) : base(appContext)
        {
        }

        public Task<OperationResult<TrainingClassDTO>> GetAsync(
            long legacyClassId,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            // The id goes into the query string as classId, after the culture parameter, not into
            // the path.
            var url = BuildLmsNetUrl($"/training/class");
            var parameter = new { classId = legacyClassId };

            return GetAsync<TrainingClassDTO>(url, parameter, cancellationToken: cancellationToken);
        }

        public Task<OperationResult<APIOperationResultDTO>> ConfirmAttendance(long classId, long topicId, CancellationToken cancellationToken)
        {
            var url = BuildLmsNetUrl($"/training/class/{classId}/topic/{topicId}/attendance");
            // An empty object still becomes a {} JSON body on PATCH.
            var parameter = new { };

            return PatchAsync<APIOperationResultDTO>(url, parameter, cancellationToken: cancellationToken);
        }
    }
}
