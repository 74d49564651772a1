/*
 * Two skins: PriveTra as 0 and Atena as 1.
 */
namespace LMS.App.Domain.Enum.Core
{
    public enum LMSSkin
    {
        PriveTra = 0,
        Atena = 1,
    }
}
