// Stands in for ModernHttpClient: the HTTP handler of the device. Requests go out through .NET's
// own handler; the cookies the responses set are kept in the NativeCookieHandler given to it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace ModernHttpClient
{
    public class TLSConfig
    {
        /// <summary>Whether any server certificate is accepted.</summary>
        public bool DangerousAcceptAnyServerCertificateValidator { get; set; }
    }

    /// <summary>The cookies that the responses of a <see cref="NativeMessageHandler"/> set.</summary>
    public class NativeCookieHandler
    {
        private readonly List<Cookie> _cookies = new List<Cookie>();

        public IEnumerable<Cookie> Cookies
        {
            get
            {
                lock (_cookies)
                {
                    return _cookies.ToList();
                }
            }
        }

        internal void SetCookie(Cookie cookie)
        {
            lock (_cookies)
            {
                _cookies.RemoveAll(x => x.Name == cookie.Name && x.Domain == cookie.Domain && x.Path == cookie.Path);
                _cookies.Add(cookie);
            }
        }
    }

    public class NativeMessageHandler : HttpClientHandler
    {
        private static readonly string[] COOKIE_DATE_FORMATS = { "ddd, dd MMM yyyy HH:mm:ss 'GMT'", "ddd, dd-MMM-yyyy HH:mm:ss 'GMT'", "dddd, dd-MMM-yy HH:mm:ss 'GMT'" };

        private readonly NativeCookieHandler _cookieHandler;

        /// <summary>
        /// This stub ignores throwOnCaptiveNetwork, so a captive network's redirect never makes a
        /// request throw, unlike ModernHttpClient, where passing true makes a request that such a
        /// network intercepts fail with an exception.
        /// </summary>
        public NativeMessageHandler(bool throwOnCaptiveNetwork, TLSConfig tLSConfig, NativeCookieHandler cookieHandler = null, IWebProxy proxy = null)
        {
            _cookieHandler = cookieHandler;
            if (tLSConfig?.DangerousAcceptAnyServerCertificateValidator == true)
            {
                ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) => true;
            }
            if (proxy != null)
            {
                Proxy = proxy;
            }
        }

        /// <summary>Whether requests ask for a fresh answer rather than a cached one.</summary>
        public bool DisableCaching { get; set; }

        /// <summary>How long a request may take; past it the request fails with a time-out.</summary>
        public TimeSpan? Timeout { get; set; }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (DisableCaching)
            {
                request.Headers.CacheControl = new System.Net.Http.Headers.CacheControlHeaderValue { NoCache = true, NoStore = true };
            }

            HttpResponseMessage response;
            using (var timeout = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                if (Timeout.HasValue)
                {
                    timeout.CancelAfter(Timeout.Value);
                }
                try
                {
                    response = await base.SendAsync(request, timeout.Token);
                }
                catch (OperationCanceledException) when (timeout.IsCancellationRequested && !cancellationToken.IsCancellationRequested)
                {
                    throw new TimeoutException($"The request to {request.RequestUri} timed out after {Timeout.Value}.");
                }
            }

            if (_cookieHandler != null && response.Headers.TryGetValues("Set-Cookie", out var setCookies))
            {
                var uri = response.RequestMessage?.RequestUri ?? request.RequestUri;
                foreach (var setCookie in setCookies)
                {
                    _cookieHandler.SetCookie(ParseSetCookie(setCookie, uri));
                }
            }
            return response;
        }

        /// <summary>
        /// Reads a Set-Cookie header: name and value, then the Path, Domain, Expires, Max-Age,
        /// Secure and HttpOnly attributes. Without a Domain the cookie belongs to the request's host.
        /// </summary>
        private static Cookie ParseSetCookie(string setCookie, Uri uri)
        {
            var parts = setCookie.Split(';');
            var nameValue = parts[0].Split(new[] { '=' }, 2);
            var cookie = new Cookie(nameValue[0].Trim(), nameValue.Length > 1 ? nameValue[1].Trim() : string.Empty, "/", uri.Host);
            foreach (var part in parts.Skip(1))
            {
                var attribute = part.Split(new[] { '=' }, 2);
                var value = attribute.Length > 1 ? attribute[1].Trim() : string.Empty;
                switch (attribute[0].Trim().ToLowerInvariant())
                {
                    case "path":
                        cookie.Path = value;
                        break;
                    case "domain":
                        cookie.Domain = value.TrimStart('.');
                        break;
                    case "expires":
                        if (DateTime.TryParseExact(value, COOKIE_DATE_FORMATS, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var expires))
                        {
                            cookie.Expires = expires;
                        }
                        break;
                    case "max-age":
                        if (int.TryParse(value, out var maxAge))
                        {
                            cookie.Expires = DateTime.UtcNow.AddSeconds(maxAge);
                        }
                        break;
                    case "secure":
                        cookie.Secure = true;
                        break;
                    case "httponly":
                        cookie.HttpOnly = true;
                        break;
                }
            }
            return cookie;
        }
    }
}
