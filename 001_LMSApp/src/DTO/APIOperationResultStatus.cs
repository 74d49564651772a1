/*
 * Two-value API result status, with Success as 0 and Error as 1.
 */
namespace LMS.App.DTO
{
    public enum APIOperationResultStatus
    {
        Success = 0,
        Error = 1,
    }
}
