/*
 * Token kinds; Firebase, with value 0, is the only member.
 */
namespace LMS.App.Domain.Enum.Security
{
    public enum UserTokenType
    {
        Firebase = 0
    }
}
