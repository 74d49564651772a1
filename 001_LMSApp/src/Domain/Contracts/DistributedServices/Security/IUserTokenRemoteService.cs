/*
 * Contract that posts a UserTokenDTO or deletes a token by its string value; both return an
 * OperationResult of object and allow optional cancellation.
 */
using System.Threading;
using System.Threading.Tasks;
using LMS.App.DTO.Security;

namespace LMS.App.Domain.Contracts.DistributedServices.Security
{
    public interface IUserTokenRemoteService
    {
        Task<OperationResult<object>> PostAsync(
            UserTokenDTO value,
            CancellationToken cancellationToken = default);
		
	    Task<OperationResult<object>> DeleteAsync(
            string token,
            CancellationToken cancellationToken = default);
    }
}
