// Stands in for the Android head's ILocalizeNativeService: the device's language and the
// process-wide culture.
using System.Globalization;
using System.Threading;
using LMS.App.Domain.Contracts.UI.Native;

namespace LMS.Host.Droid
{
    public class LocalizeNativeService : ILocalizeNativeService
    {
        /// <summary>
        /// The culture of this machine's locale; a phone always has a language, so the invariant
        /// culture (no locale set) reads as en-US.
        /// </summary>
        public CultureInfo GetCurrentCultureInfo()
        {
            var culture = CultureInfo.CurrentUICulture;
            return string.IsNullOrEmpty(culture.Name) ? new CultureInfo("en-US") : culture;
        }

        public void SetLocale(CultureInfo value)
        {
            CultureInfo.DefaultThreadCurrentCulture = value;
            CultureInfo.DefaultThreadCurrentUICulture = value;
            Thread.CurrentThread.CurrentCulture = value;
            Thread.CurrentThread.CurrentUICulture = value;
        }
    }
}
