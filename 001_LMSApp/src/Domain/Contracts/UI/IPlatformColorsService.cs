/*
 * Contract that sets the main and secondary colors as strings, or resets them.
 */
namespace LMS.App.Domain.Contracts.UI
{
    public interface IPlatformColorsService
    {
        void Set(string mainColor, string secondaryColor);

        void Reset();
    }
}
