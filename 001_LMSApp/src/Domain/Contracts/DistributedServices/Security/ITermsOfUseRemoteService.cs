/*
 * Terms-of-use contract: Get fetches a TermsOfUseDTO, Accept returns a string result, and Check
 * returns a boolean.
 */
using System.Threading;
using System.Threading.Tasks;
using LMS.App.DTO.Security;

namespace LMS.App.Domain.Contracts.DistributedServices.Security
{
	public interface ITermsOfUseRemoteService
	{
		Task<OperationResult<TermsOfUseDTO>> Get(CancellationToken cancellationToken = default);

		Task<OperationResult<string>> Accept(CancellationToken cancellationToken = default);

		Task<OperationResult<bool>> Check(CancellationToken cancellationToken = default);
	}
}
