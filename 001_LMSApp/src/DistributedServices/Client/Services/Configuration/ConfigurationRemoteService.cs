/*
 * Builds the requests for three configuration endpoints and hands them to the base class's
 * GetAsync and PostAsync, which wrap the answer in an OperationResult. The section and group reads
 * are GETs to the LMS.Net API, each taking the identifiers plus a section or a group. The legacy
 * read is a POST to the LMS API, with the identifiers nested under Data beside the user id.
 * Section and legacy reads return a string-to-string dictionary; group reads return
 * ConfigurationValueDTOs.
 */
using LMS.App.Domain;
using LMS.App.Domain.Contracts.DistributedServices.Configuration;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.DTO.Configuration;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.DistributedServices.Client.Services.Configuration
{
    /// <summary>
    /// Reads platform configurations: by section and by group from the LMS.Net API, and the legacy
    /// ones from the LMS API.
    /// </summary>
    public class ConfigurationRemoteService : AbstractRemoteService, IConfigurationRemoteService
    {
        /// <summary>
        /// The app context goes to the base class, whose _appContext is read here for the legacy
        /// user id.
        /// </summary>
        public ConfigurationRemoteService(Lazy<IAppContext> appContext) : base(appContext)
        {
        }

        public Task<OperationResult<Dictionary<string, string>>> GetAsync(string[] identifiers, string section, CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsNetUrl("/core/configuration");
            var parameter = new { identifiers, section };

            return GetAsync<Dictionary<string, string>>(url, parameter, cancellationToken: cancellationToken);
        }

        public Task<OperationResult<IEnumerable<ConfigurationValueDTO>>> GetNewAsync(string[] identifiers, string group, CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsNetUrl("/core/configuration/group");
            // Differs from GetAsync by sending a group instead of a section. Each value comes back
            // with its ConfigurationDTO rather than as a flat key and value.
            var parameter = new { identifiers, group };

            return GetAsync<IEnumerable<ConfigurationValueDTO>>(url, parameter, cancellationToken: cancellationToken);
        }

        public Task<OperationResult<Dictionary<string, string>>> GetLegacyAsync(string[] identifiers, CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsAppUrl("/core/configuration/getConfigurations");
            // The platform's configurations are read before anyone signs in, so UserId is null
            // until a user is set.
            var rawData = new
            {
                UserId = _appContext.Value.User?.UserSystemLegacyId,
                Data = new
                {
                    Identifiers = identifiers
                }
            };

            // Unlike the other two reads this is a POST, with rawData as the body.
            return PostAsync<Dictionary<string, string>>(url, rawData, cancellationToken: cancellationToken);
        }
    }
}
