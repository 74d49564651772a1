/*
 * Fetches one page of a student's trainings from the LMS app API, mapping the method's optional
 * filters onto the body the endpoint reads.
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
    public class TrainingRemoteService : AbstractRemoteService, ITrainingRemoteService
    {
        public TrainingRemoteService(Lazy<IAppContext> appContext) : base(appContext)
        {
        }

        public Task<OperationResult<PagingDTO<TrainingDTO>>> ListAsync(long legacyUserId, TrainingType type, string text = null, long? category = default(long?), TrainingStatus? status = default(TrainingStatus?), TrainingProgressStatus? progressStatus = default(TrainingProgressStatus?), int page = 0, int count = 10, CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsAppUrl("/training/training/getTrainings");

            // Filters are normalized before posting: null text becomes an empty string, a null
            // category becomes 0, and null status and progress status are sent as null. The
            // zero-based page is shifted by one, so page 0 with count 10 posts page 1 with
            // pageSize 10.
            var rawData = new
            {
                studentId = legacyUserId,
                typeId = (int)type,
                textFilter = text ?? string.Empty,
                categoryId = category ?? 0,
                statusId = status == null ? null : (int?)status,
                progressStatusId = progressStatus == null ? null : (int?)progressStatus,
                page = page + 1,
                pageSize = count
            };

            return PostAsync<PagingDTO<TrainingDTO>>(url, rawData, cancellationToken: cancellationToken);
        }
    }
}
