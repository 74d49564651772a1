/*
 * Holds the lazily resolved connectivity service and app context and hands them to each new
 * WebViewUrlInterceptor, so callers supply only the URL and an optional original URL. Each Create
 * call builds a fresh interceptor, which does all its URL parsing in its constructor.
 */
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using System;
using System.Web;

namespace LMS.App.UI.Helpers
{
    public class WebViewUrlInterceptorFactory
    {
        protected readonly System.Lazy<IConnectivityService> _connectivityService;
        protected readonly System.Lazy<IAppContext> _appContext;

        public WebViewUrlInterceptorFactory(
            System.Lazy<IConnectivityService> connectivityService, 
            System.Lazy<IAppContext> appContext
            )
        {
            _connectivityService = connectivityService;
            _appContext = appContext;
        }

        /// <summary>
        /// Factory method for creating a new WebViewUrlInterceptor
        /// </summary>
        /// <param name="url">The url that given to the WebViewPage</param>
        /// <returns>new WebViewUrlInterceptor</returns>
        public WebViewUrlInterceptor Create(string url, string originalUrl = "")
        {
            // Throws when url is non-blank but not an absolute URI, since the constructor parses
            // it at once.
            return new WebViewUrlInterceptor(_connectivityService, _appContext, url, originalUrl);
        }
    }
}
