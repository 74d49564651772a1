/*
 * Native contract that reads the current CultureInfo and sets the locale.
 */
using System.Globalization;

namespace LMS.App.Domain.Contracts.UI.Native
{
    public interface ILocalizeNativeService
    {
        CultureInfo GetCurrentCultureInfo();

        void SetLocale(CultureInfo value);
    }
}
