/*
 * Contract for trail-level calls by class id: fetch the TrainingTrailDTO or an int progress value.
 * It also parses a hash string into a string-to-int dictionary; every result is wrapped in an
 * OperationResult.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using LMS.App.DTO.Training.Trail;

namespace LMS.App.Domain.Contracts.DistributedServices.Training.Trail
{
    public interface ITrainingTrailRemoteService
    {
        Task<OperationResult<IDictionary<string, int>>> ParseHashValues(
            string hash,
            CancellationToken cancellationToken = default);
        
        Task<OperationResult<TrainingTrailDTO>> GetAsync(
            int classId,
            CancellationToken cancellationToken = default);

        Task<OperationResult<int>> GetProgressAsync(
            int classId,
            CancellationToken cancellationToken = default);
    }
}
