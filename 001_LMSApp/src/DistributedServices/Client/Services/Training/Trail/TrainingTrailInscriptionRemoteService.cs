/*
 * Registers and unregisters the current user in a trail class through the LMS app API. Both
 * methods post the user's legacy id from the app context, with the trail and class ids nested
 * under Data. They read the reply as a string dictionary and reduce it to a boolean result, and
 * only the endpoint differs between them.
 */
using LMS.App.Domain;
using LMS.App.Domain.Enum;
using LMS.App.Domain.Contracts.DistributedServices.Training.Trail;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.DistributedServices.Client.Services.Training.Trail
{
    public class TrainingTrailInscriptionRemoteService : AbstractRemoteService, ITrainingTrailInscriptionRemoteService
    {
        public TrainingTrailInscriptionRemoteService(Lazy<IAppContext> appContext) : base(appContext)
        {
        }

        public async Task<OperationResult<bool>> SaveAsync(long trailId, long trailClassId, CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsAppUrl("/training/activityCollectionForStudents/saveRegistration");
            // Serialized as the JSON body {UserId, Data: {ActivityCollectionId,
            // ActivityCollectionClassId}}, so these property names are the field names the server
            // receives.
            var rawData = new
            {
                UserId = _appContext.Value.User.UserSystemLegacyId,
                Data = new
                {
                    ActivityCollectionId = trailId,
                    ActivityCollectionClassId = trailClassId
                }
            };

            var response = await PostAsync<Dictionary<string, string>>(url, rawData, cancellationToken: cancellationToken);

            // Success needs both an HTTP success and an error field equal to false in any letter
            // case. An HTTP success with error "true" returns Success with Data false, while a
            // failed call keeps its own status with Data false.
            if (response.Status == OperationResultStatus.Success)
                if (response.Data?["error"]?.ToLower() == bool.FalseString.ToLower())
                    return new OperationResult<bool> { Status = OperationResultStatus.Success, Data = true };

            return new OperationResult<bool> { Status = response.Status, Data = false };
        }

        public async Task<OperationResult<bool>> DeleteAsync(long trailId, long trailClassId, CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsAppUrl("/training/activityCollectionForStudents/deleteRegistration");
            var rawData = new
            {
                UserId = _appContext.Value.User.UserSystemLegacyId,
                Data = new
                {
                    ActivityCollectionId = trailId,
                    ActivityCollectionClassId = trailClassId
                }
            };

            var response = await PostAsync<Dictionary<string, string>>(url, rawData, cancellationToken: cancellationToken);

            // Same rule as SaveAsync: only an error value of "false" gives Data true.
            if (response.Status == OperationResultStatus.Success)
                if (response.Data?["error"]?.ToLower() == bool.FalseString.ToLower())
                    return new OperationResult<bool> { Status = OperationResultStatus.Success, Data = true };

            return new OperationResult<bool> { Status = response.Status, Data = false };
        }
    }
}
