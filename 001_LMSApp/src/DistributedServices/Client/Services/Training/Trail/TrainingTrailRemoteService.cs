/*
 * Reads a trail class and its progress through routes under /training/trail/class/{classId}, and
 * turns a link hash into the ids it stands for through /training/trail/hash. Each method builds
 * the path, adds the hash as a parameter where needed, and returns the base-class task without
 * awaiting it. No state is kept.
 */
using LMS.App.Domain;
using LMS.App.Domain.Contracts.DistributedServices.Training.Trail;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.DTO.Training.Trail;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.DistributedServices.Client.Services.Training.Trail
{
    /// <summary>
    /// Loads a trail class and its progress, and decodes the hashes that link to trails and
    /// courses.
    /// </summary>
    public class TrainingTrailRemoteService : AbstractRemoteService, ITrainingTrailRemoteService
    {
        public TrainingTrailRemoteService(Lazy<IAppContext> appContext) : base(appContext)
        {
        }

        public Task<OperationResult<IDictionary<string, int>>> ParseHashValues(string hash, CancellationToken cancellationToken = default(CancellationToken))
        {
            // A trail hash gives classId and activityId; a course hash gives legacyCourseId and
            // legacyClassId.
            var url = BuildLmsNetUrl("/training/trail/hash");
            // The hash is the only parameter and is passed unchanged. The keys in the reply depend
            // on the kind of hash, so callers must check which keys are present before reading
            // them.
            var parameter = new { hash };

            return GetAsync<IDictionary<string, int>>(url, parameter, cancellationToken: cancellationToken);
        }

        public Task<OperationResult<TrainingTrailDTO>> GetAsync(int classId, CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsNetUrl($"/training/trail/class/{classId}");

            return GetAsync<TrainingTrailDTO>(url, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Progress comes back as a bare int for the class.
        /// </summary>
        public Task<OperationResult<int>> GetProgressAsync(int classId, CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsNetUrl($"/training/trail/class/{classId}/progress");

            return GetAsync<int>(url, cancellationToken: cancellationToken);
        }
    }
}
