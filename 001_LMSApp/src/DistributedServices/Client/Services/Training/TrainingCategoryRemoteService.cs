/*
 * Lists the training categories a student can see for one training type. It posts the legacy user
 * id and the type to the LMS app API and returns the paged reply as deserialized.
 */
using LMS.App.Domain;
using LMS.App.Domain.Enum.Training;
using LMS.App.Domain.Contracts.DistributedServices.Training;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.DTO;
using LMS.App.DTO.Training;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.DistributedServices.Client.Services.Training
{
    public class TrainingCategoryRemoteService : AbstractRemoteService, ITrainingCategoryRemoteService
    {
        public TrainingCategoryRemoteService(Lazy<IAppContext> appContext) : base(appContext)
        {
        }


        public Task<OperationResult<PagingDTO<TrainingCategoryDTO>>> ListAsync(
            long legacyUserId,
            TrainingType trainingType,
            CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsAppUrl("/training/activityGroup/getStudentGroups");
            // The property names UserId and Type become the JSON field names of the POST body, so
            // renaming them changes what the server receives.
            var rawData = new
            {
                UserId = legacyUserId,
                Type = trainingType
            };

            return PostAsync<PagingDTO<TrainingCategoryDTO>>(url, rawData, cancellationToken: cancellationToken);
        }
    }
}
