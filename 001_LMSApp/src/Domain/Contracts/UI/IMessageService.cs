/*
 * Contract for user messages tied to OperationResultStatus: register custom text for a status,
 * validate a status and show its message, or show a Wi-Fi-only notice.
 */
using System.Threading.Tasks;
using LMS.App.Domain.Enum;

namespace LMS.App.Domain.Contracts.UI
{
    public interface IMessageService
    {
        Task RequestAllowedOnlyOnWifi();

        void AppendCustomMessageForStatus(
            OperationResultStatus status,
            string title = "",
            string message = "");

        Task ValidateOperationStatusAndShowMessage(
            OperationResultStatus status,
            string title = "",
            string message = "");
    }
}
