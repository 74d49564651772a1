/*
 * Native color contract; Set takes a darker flag that defaults to true.
 */
namespace LMS.App.Domain.Contracts.UI.Native
{
    public interface IPlatformColorsNativeService
    {
        void Set(string mainColor, string secondaryColor, bool darker = true);

        void Reset();
    }
}
