/*
 * Native contract that adds a CookieCollection or clears cookies.
 */
using System.Net;

namespace LMS.App.Domain.Contracts.UI.Native
{
    public interface ICookieNativeService
    {
        void Add(CookieCollection cookies);

        void Clear();
    }
}
