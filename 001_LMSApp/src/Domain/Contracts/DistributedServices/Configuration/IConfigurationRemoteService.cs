/*
 * Contract with three ways to fetch remote configuration values for a set of identifiers. GetAsync
 * is scoped by section and GetLegacyAsync takes no scope; both return a string dictionary.
 * GetNewAsync is scoped by group and returns ConfigurationValueDTO items instead.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using LMS.App.DTO.Configuration;

namespace LMS.App.Domain.Contracts.DistributedServices.Configuration
{
    public interface IConfigurationRemoteService
    {
        Task<OperationResult<Dictionary<string, string>>> GetAsync(
            string[] identifiers,
            string section,
            CancellationToken cancellationToken = default);

        Task<OperationResult<IEnumerable<ConfigurationValueDTO>>> GetNewAsync(
            string[] identifiers,
            string group,
            CancellationToken cancellationToken = default);

        Task<OperationResult<Dictionary<string, string>>> GetLegacyAsync(
            string[] identifiers,
            CancellationToken cancellationToken = default);
    }
}
