// Stands in for the Android head's ICookieNativeService: the web view's cookie store.
using System.Net;
using LMS.App.Domain.Contracts.UI.Native;

namespace LMS.Host.Droid
{
    public class CookieNativeService : ICookieNativeService
    {
        /// <summary>
        /// The cookies a web view would send.
        /// </summary>
        public CookieContainer Cookies { get; private set; } = new CookieContainer();

        public void Add(CookieCollection cookies) => Cookies.Add(cookies);

        public void Clear() => Cookies = new CookieContainer();
    }
}
