/*
 * Turns an operation status into an alert dialog, looking for text in three places in turn. A
 * custom message registered for that status through AppendCustomMessageForStatus wins first. Next
 * come the three built-in defaults for bad connection, internal server error and timeout. Last
 * come the title and message the caller passes. If none of these apply, nothing is shown. Custom
 * messages stay for the lifetime of the instance and hold at most one entry per status.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using LMS.App.Domain.Contracts.UI;
using LMS.App.Domain.Enum;

namespace LMS.App.UI.Services
{
    public class MessageService : IMessageService
    {
        private readonly IDialogService _dialogService;
        /// <summary>
        /// Fixed in the constructor; each of the three statuses shares the generic error title.
        /// </summary>
        private readonly IList<MessageConfig> _defaultMessages;
        /// <summary>
        /// Starts empty; AppendCustomMessageForStatus adds only when no entry exists for a status,
        /// which keeps entries unique per status.
        /// </summary>
        private readonly IList<MessageConfig> _customMessages;

        public MessageService(IDialogService dialogService)
        {
            _dialogService = dialogService;

            _defaultMessages = new List<MessageConfig>
            {
                new MessageConfig
                {
                    Status = OperationResultStatus.HttpRequestBadConnection,
                    Title = I18N.Expressions.GenericError,
                    Content = I18N.Expressions.RequestBadConnection
                },
                new MessageConfig
                {
                    Status = OperationResultStatus.HttpRequestInternalServerError,
                    Title = I18N.Expressions.GenericError,
                    Content = I18N.Expressions.RequestServerError
                },
                new MessageConfig
                {
                    Status = OperationResultStatus.HttpRequestTimedOut,
                    Title = I18N.Expressions.GenericError,
                    Content = I18N.Expressions.RequestTimedOut
                }
            };
            _customMessages = new List<MessageConfig>();
        }

        public async Task RequestAllowedOnlyOnWifi()
        {
            await _dialogService.AlertAsync(I18N.Expressions.DialogGenericTitleWarning, I18N.Expressions.RequestAllowedOnlyOnWifi, I18N.Expressions.Ok);
        }

        public void AppendCustomMessageForStatus(OperationResultStatus status, string title = "", string message = "")
        {
            // Both title and message must contain non-blank text, otherwise the call is silently
            // ignored; this also means an existing custom entry cannot be cleared with empty
            // strings.
            if (string.IsNullOrWhiteSpace(title) || string.IsNullOrWhiteSpace(message))
            {
                return;
            }

            var existentMessage = _customMessages.Where(x => x.Status == status).FirstOrDefault();
            if (existentMessage == null)
            {
                existentMessage = new MessageConfig
                {
                    Status = status,
                    Title = title,
                    Content = message
                };

                _customMessages.Add(existentMessage);
                return;
            }

            // An existing entry is updated in place, so a second call for the same status replaces
            // the first text rather than adding a duplicate.
            existentMessage.Title = title;
            existentMessage.Content = message;
        }

        public async Task ValidateOperationStatusAndShowMessage(OperationResultStatus status, string title = "", string message = "")
        {
            // Custom text takes precedence, e.g. registering a message for HttpRequestTimedOut
            // replaces the built-in RequestTimedOut text for every later timeout.
            var messageConfig = _customMessages.Where(x => x.Status == status).FirstOrDefault();

            if (messageConfig != null)
            {
                await _dialogService.AlertAsync(messageConfig.Title, messageConfig.Content, I18N.Expressions.Ok);
            }
            else
            {
                var defaultMessage = _defaultMessages.Where(x => x.Status == status).FirstOrDefault();

                if (defaultMessage != null)
                {
                    await _dialogService.AlertAsync(defaultMessage.Title, defaultMessage.Content, I18N.Expressions.Ok);
                }
                else if (!string.IsNullOrEmpty(message))
                {
                    // Reached only for statuses with neither custom nor default text and a
                    // non-empty message; the title may still be empty, and a whitespace-only
                    // message passes this check.
                    await _dialogService.AlertAsync(title, message, I18N.Expressions.Ok);
                }
            }
        }
    }

    /// <summary>
    /// Mutable so AppendCustomMessageForStatus can overwrite Title and Content of a stored entry.
    /// </summary>
    internal class MessageConfig
    {
        public OperationResultStatus Status { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }
    }
}
