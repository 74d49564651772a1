/*
 * Setting value types; Boolean, with value 0, is the only member.
 */
namespace LMS.App.Domain.Enum.Core
{
    public enum SettingType
    {
        Boolean,
    }
}
