/*
 * Contract for sent-notification calls: fetch one by id or a filtered page, mark one as read, or
 * delete one. Marking as read and deleting also take the NotificationHistoryOrigin.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using LMS.App.Domain.Enum.Notification;
using LMS.App.DTO;
using LMS.App.DTO.Notification;

namespace LMS.App.Domain.Contracts.DistributedServices.Notification
{
    public interface INotificationSentRemoteService
    {
        Task<OperationResult<NotificationSentDTO>> Get(
            long id,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Unlike the other paged calls shown, pageSize defaults to 0 here; the other defaults are
        /// an empty term, no since date, page 0 and unread false.
        /// </summary>
        Task<OperationResult<PagingDTO<NotificationSentDTO>>> Get(
            string term = "",
            DateTime? since = null,
            int page = 0,
            int pageSize = 0,
            bool unread = false,
            CancellationToken cancellationToken = default);

        Task<OperationResult<string>> MarkAsRead(
            long id,
            NotificationHistoryOrigin origin,
            CancellationToken cancellationToken = default);

        Task<OperationResult<string>> Delete(
            long id,
            NotificationHistoryOrigin origin,
            CancellationToken cancellationToken = default);
    }
}
