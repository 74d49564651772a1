/*
 * Operation outcomes with implicit values: Success is 0 and Error is 1. Reordering members would
 * shift every later value.
 */
namespace LMS.App.Domain.Enum
{
    public enum OperationResultStatus
    {
        Success,
        Error,
        ErrorInvalidValue,
        HttpRequestNotFound,
        HttpRequestInternalServerError,
        HttpRequestForbidden,
        HttpRequestBadConnection,
        HttpRequestTimedOut,
        HttpError,
        DownloadAllowedOnlyOnWifi
    }
}
