/*
 * Contract for joining or leaving a trail; both calls need the trail id and the trail class id and
 * return a boolean result.
 */
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.Domain.Contracts.DistributedServices.Training.Trail
{
    public interface ITrainingTrailInscriptionRemoteService
    {
        Task<OperationResult<bool>> SaveAsync(
            long trailId,
            long trailClassId,
            CancellationToken cancellationToken = default);

        Task<OperationResult<bool>> DeleteAsync(
			long trailId,
			long trailClassId,
			CancellationToken cancellationToken = default);
    }
}
