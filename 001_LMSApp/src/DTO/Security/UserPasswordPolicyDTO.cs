/*
 * Describes password rules as a minimum length plus four flags, one per character class.
 */
namespace LMS.App.DTO.Security
{
    public class UserPasswordPolicyDTO
    {
        public int MinSize { get; set; }

        public bool Uppercase { get; set; }

        public bool Lowercase { get; set; }

        public bool Numbers { get; set; }

        public bool SpecialChars { get; set; }
    }
}
