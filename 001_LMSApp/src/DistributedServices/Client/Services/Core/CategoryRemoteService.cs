/*
 * Sends one GET to the LMS.Net category endpoint and returns the categories as a paged result.
 */
using LMS.App.Domain;
using LMS.App.Domain.Contracts.DistributedServices.Core;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.DTO;
using LMS.App.DTO.Core;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.DistributedServices.Client.Services.Core
{
    /// <summary>
    /// Lists the platform's categories, optionally only those that hold medias.
    /// </summary>
    public class CategoryRemoteService : AbstractRemoteService, ICategoryRemoteService
    {
        public CategoryRemoteService(Lazy<IAppContext> appContext) : base(appContext)
        {
        }

        public Task<OperationResult<PagingDTO<CategoryDTO>>> GetAsync(bool filterbyMedias = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsNetUrl("/core/category");
            // The request field is named filterByMedias with a capital B, unlike the C# parameter,
            // and defaults to false.
            var parameter = new { filterByMedias = filterbyMedias };

            return GetAsync<PagingDTO<CategoryDTO>>(url, parameter, cancellationToken: cancellationToken);
        }
    }
}
