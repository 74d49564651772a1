/*
 * Wraps the sent-notification endpoints for the current user. Each method builds a path under
 * /notification/sent with BuildLmsNetUrl and returns the inherited GetAsync, PostAsync or
 * DeleteAsync task without awaiting it, so status and data come back in the base class's
 * OperationResult. Marking as read and deleting both send a body with the origin of the action and
 * a fixed action type. No state is kept between calls, so the methods can be called in any order.
 */
using LMS.App.Domain;
using LMS.App.Domain.Contracts.DistributedServices.Notification;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Enum.Notification;
using LMS.App.DTO;
using LMS.App.DTO.Notification;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.DistributedServices.Client.Services.Notification
{
    /// <summary>
    /// Reads the notifications sent to the current user, marks them as read and deletes them.
    /// </summary>
    public class NotificationSentRemoteService : AbstractRemoteService, INotificationSentRemoteService
    {
        public NotificationSentRemoteService(Lazy<IAppContext> appContext) : base(appContext)
        {
        }

        /// <summary>
        /// Fetches one sent notification; the id goes only into the path, and no parameters are
        /// added.
        /// </summary>
        public Task<OperationResult<NotificationSentDTO>> Get(long id, CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsNetUrl($"/notification/sent/{id}");

            return GetAsync<NotificationSentDTO>(url, cancellationToken: cancellationToken);
        }

        public Task<OperationResult<PagingDTO<NotificationSentDTO>>> Get(string term = "", DateTime? since = default(DateTime?), int page = 0, int pageSize = 0, bool unread = false, CancellationToken cancellationToken = default(CancellationToken))
        {
            // A pageSize of 0 asks only for the count. The date goes as ISO 8601 text, so it does
            // not depend on the device's culture.
            var url = BuildLmsNetUrl("/notification/sent");
            // Renaming a property of this anonymous object changes the parameter name handed to
            // GetAsync; since stays null when no date is given.
            var parameter = new
            {
                term,
                since = since?.ToString("o"),
                page,
                pageSize,
                unread
            };

            return GetAsync<PagingDTO<NotificationSentDTO>>(url, parameter, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Posts to the /read sub-path of the notification; the caller chooses Origin, and
        /// ActionType is always Read here.
        /// </summary>
        public Task<OperationResult<string>> MarkAsRead(long id, NotificationHistoryOrigin origin, CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsNetUrl($"/notification/sent/{id}/read");
            var rawData = new
            {
                Origin = origin,
                ActionType = NotificationHistoryActionType.Read
            };

            return PostAsync<string>(url, rawData, cancellationToken: cancellationToken);
        }

        /// <summary>
        /// Uses DELETE on the same path Get reads, with a body; the action type sent is Rejected,
        /// not Read, which is the only difference from MarkAsRead's body.
        /// </summary>
        public Task<OperationResult<string>> Delete(long id, NotificationHistoryOrigin origin, CancellationToken cancellationToken = default(CancellationToken))
        {
            var url = BuildLmsNetUrl($"/notification/sent/{id}");
            var rawData = new
            {
                Origin = origin,
                ActionType = NotificationHistoryActionType.Rejected
            };

            return DeleteAsync<string>(url, rawData, cancellationToken: cancellationToken);
        }
    }
}
