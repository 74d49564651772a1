/*
 * Carries the result of a legacy authentication step: an action URL, an error flag with message,
 * and two tokens.
 */
namespace LMS.App.DTO.Core
{
    public class AuthLegacyResultDTO
    {
        public string ActionURL { get; set; }
        public bool Error { get; set; }
        public string ErrorMessage { get; set; }
        public string TokenLegacy { get; set; }
        public string TokenLmsNet { get; set; }
    }
}
