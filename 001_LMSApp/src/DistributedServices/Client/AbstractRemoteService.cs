/*
 * Sends HTTP requests to the platform's two API bases and turns each reply into an OperationResult
 * instead of letting errors escape. A typed call goes from a verb helper to DoRequestAsync, which
 * runs BuildRequestMessage and then ParseResponse inside a retry policy for timeouts. Uploads go
 * through DoUploadAsync and call ParseResponse once, without retries. BuildRequestMessage adds the
 * headers, the context culture and the parameters, either as a query string or as a JSON body, and
 * ParseResponse sends on a fresh native handler, maps the status code and deserializes the body.
 * Cookies live in the shared app context: SetRequestCookies reads them before sending, and
 * ParseResultCookies merges the reply's cookies back after a success.
 */
using ModernHttpClient;
using LMS.App.Domain;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Helpers;
using Newtonsoft.Json;
using Polly;
using Polly.Retry;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace LMS.App.DistributedServices.Client
{
    public abstract class AbstractRemoteService
    {
        /// <summary>
        /// Read through Value each time a request is built, so culture, platform URLs and cookies
        /// are taken as they are at that moment.
        /// </summary>
        protected readonly Lazy<IAppContext> _appContext;
        private readonly AsyncRetryPolicy _asyncRetryPolicy;

        /// <summary>
        /// Null when the context is missing, and BuildRequestMessage skips the culture parameter
        /// when this is null or blank.
        /// </summary>
        public string Culture => _appContext?.Value.Culture;

        public AbstractRemoteService(Lazy<IAppContext> appContext)
        {
            _appContext = appContext;

            // Only exceptions whose message reads as a timeout are retried, up to three more times
            // after waits of 1, 2 and 3 seconds. That allows at most four attempts and six seconds
            // of waiting before the last exception escapes to DoRequestAsync.
            _asyncRetryPolicy = Policy.Handle<Exception>(e => IsTimeoutMessage(e))
                .WaitAndRetryAsync(3, retryAttempt => TimeSpan.FromSeconds(retryAttempt));
        }

        /// <summary>
        /// Flurl joins the segments with single slashes, so "/training/x" becomes
        /// {Platform.Url}/app/api/training/x whether or not the parts carry their own slashes.
        /// </summary>
        protected string BuildLmsAppUrl(string url)
        {
            return Flurl.Url.Combine(_appContext.Value.Platform.Url, "app/api", url);
        }

        /// <summary>
        /// Joins the LMS.Net API base, the platform alias and the path, for example
        /// {UrlApiLmsNet}/{Alias}/training/class.
        /// </summary>
        protected string BuildLmsNetUrl(string url)
        {
            return Flurl.Url.Combine(_appContext.Value.Platform.UrlApiLmsNet, _appContext?.Value.Platform.Alias, url);
        }

        protected Task<OperationResult<T>> GetAsync<T>(string url, object parameters = null, Dictionary<string, string> headers = null, bool allowAutoRedirect = true, CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoRequestAsync<T>(url, HttpMethod.Get, parameters, headers, allowAutoRedirect, cancellationToken);
        }

        protected Task<OperationResult<T>> PostAsync<T>(string url, object parameters = null, Dictionary<string, string> headers = null, bool allowAutoRedirect = true, CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoRequestAsync<T>(url, HttpMethod.Post, parameters, headers, allowAutoRedirect, cancellationToken);
        }

        protected Task<OperationResult<T>> PutAsync<T>(string url, object parameters = null, Dictionary<string, string> headers = null, bool allowAutoRedirect = true, CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoRequestAsync<T>(url, HttpMethod.Put, parameters, headers, allowAutoRedirect, cancellationToken);
        }

        /// <summary>
        /// PATCH is created from its name, and HttpMethod compares by method name, so this instance
        /// still equals any other PATCH method.
        /// </summary>
        protected Task<OperationResult<T>> PatchAsync<T>(string url, object parameters = null, Dictionary<string, string> headers = null, bool allowAutoRedirect = true, CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoRequestAsync<T>(url, new HttpMethod("PATCH"), parameters, headers, allowAutoRedirect, cancellationToken);
        }

        protected Task<OperationResult<T>> DeleteAsync<T>(string url, object parameters = null, Dictionary<string, string> headers = null, bool allowAutoRedirect = true, CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoRequestAsync<T>(url, HttpMethod.Delete, parameters, headers, allowAutoRedirect, cancellationToken);
        }

        /// <summary>
        /// Returns a result for every exception. After the retries, a timeout becomes
        /// HttpRequestTimedOut and anything else becomes Error, while HTTP failures arrive from
        /// ParseResponse already mapped.
        /// </summary>
        protected async Task<OperationResult<T>> DoRequestAsync<T>(string url, HttpMethod method, object parameters = null, Dictionary<string, string> headers = null, bool allowAutoRedirect = true, CancellationToken cancellationToken = default(CancellationToken))
        {
            try
            {
                return await _asyncRetryPolicy.ExecuteAsync(async () =>
                {
                    // The message is rebuilt on every attempt because an HttpRequestMessage cannot
                    // be sent twice, so reusing one across retries would fail on the second send.
                    var requestMessage = BuildRequestMessage(url, method, parameters, headers);
                    var response = await ParseResponse<T>(requestMessage, allowAutoRedirect, cancellationToken);

                    return response;
                });
            }
            catch (Exception e)
            {
                // ParseResponse rethrows only timeouts, so the Error branch covers other
                // exceptions, such as those thrown while building the request.
                if (IsTimeoutMessage(e))
                    return new OperationResult<T> { Status = Domain.Enum.OperationResultStatus.HttpRequestTimedOut };
                else
                    return new OperationResult<T> { Status = Domain.Enum.OperationResultStatus.Error };
            }
        }

        /// <summary>
        /// Unlike the other verbs, uploads run once and outside the retry policy, so a timeout here
        /// reaches the caller as an exception from ParseResponse.
        /// </summary>
        protected Task<OperationResult<T>> UploadPostAsync<T>(string url, Stream fileStream, string fileName,
                                                               string contentName = "file", object parameters = null,
                                                               Dictionary<string, string> headers = null, bool allowAutoRedirect = true,
                                                               CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoUploadAsync<T>(url, HttpMethod.Post, fileStream, fileName, contentName, parameters, headers, allowAutoRedirect, cancellationToken);
        }

        protected Task<OperationResult<T>> UploadPutAsync<T>(string url, Stream fileStream, string fileName,
                                                              string contentName = "file", object parameters = null,
                                                              Dictionary<string, string> headers = null, bool allowAutoRedirect = true,
                                                              CancellationToken cancellationToken = default(CancellationToken))
        {
            return DoUploadAsync<T>(url, HttpMethod.Put, fileStream, fileName, contentName, parameters, headers, allowAutoRedirect, cancellationToken);
        }

        protected async Task<OperationResult<T>> DoUploadAsync<T>(string url, HttpMethod method,
                                                                   Stream fileStream, string fileName,
                                                                   string contentName = "file",
                                                                   object parameters = null, Dictionary<string, string> headers = null, bool allowAutoRedirect = true,
                                                                   CancellationToken cancellationToken = default(CancellationToken))
        {
            // Only POST and PUT reach the branches below, and any other method fails before a
            // request is built.
            if (method != HttpMethod.Post && method != HttpMethod.Put)
                throw new ArgumentException("Upload files are allowed only on POST and PUT methods.");

            // Parameters are kept out of BuildRequestMessage so they do not become a JSON body or
            // query string. Only the POST branch sends them, as a multipart part, while PUT sends
            // just the file; the culture is still appended to the URL.
            var requestMessage = BuildRequestMessage(url, method, parameters: null, headers: headers);

            if (method == HttpMethod.Post)
            {
                // The boundary uses the current ticks modulo 100000000, which gives up to eight
                // digits; ticks ending in 1234567890 give ----FormBoundary34567890. Disposing the
                // multipart content also disposes the parts added to it, including the
                // StreamContent that wraps the caller's fileStream.
                using (var fileContent = new MultipartFormDataContent(string.Format("----FormBoundary{0}", DateTime.Now.Ticks % 100000000)))
                {
                    var fileStreamContent = new StreamContent(fileStream);
                    fileStreamContent.Headers.ContentDisposition = ContentDispositionHeaderValue.Parse("form-data");
                    fileStreamContent.Headers.ContentDisposition.Parameters.Add(new NameValueHeaderValue("name", contentName));
                    // The quotes around the file name are added by hand because
                    // NameValueHeaderValue writes the value exactly as given.
                    fileStreamContent.Headers.ContentDisposition.Parameters.Add(new NameValueHeaderValue("filename", "\"" + fileName + "\""));
                    fileStreamContent.Headers.ContentType = MediaTypeHeaderValue.Parse(MimeTypeHelper.GetByPath(fileName));
                    // Length needs a stream that can report its size, and a non-seekable stream
                    // throws here.
                    fileStreamContent.Headers.ContentLength = fileStream.Length;
                    fileContent.Add(fileStreamContent);

                    if (parameters != null)
                    {
                        // The parameters travel as a JSON form field named "entity" next to the
                        // file part.
                        string json = JsonConvert.SerializeObject(parameters);
                        var stringContent = new StringContent(json);
                        stringContent.Headers.ContentDisposition = ContentDispositionHeaderValue.Parse("form-data");
                        stringContent.Headers.ContentDisposition.Parameters.Add(new NameValueHeaderValue("name", "entity"));
                        // StringContent sends UTF-8, so the length is the UTF-8 byte count, not
                        // the number of chars.
                        stringContent.Headers.ContentLength = Encoding.UTF8.GetByteCount(json);

                        fileContent.Add(stringContent);
                    }

                    requestMessage.Content = fileContent;

                    var response = await ParseResponse<T>(requestMessage, allowAutoRedirect, cancellationToken);

                    return response;
                }
            }
            else
            {
                // PUT sends the raw file as the whole body, typed from the file name, with no
                // multipart wrapper. Disposing this content disposes fileStream as well.
                using (var content = new StreamContent(fileStream))
                {
                    content.Headers.ContentType = MediaTypeHeaderValue.Parse(MimeTypeHelper.GetByPath(fileName));
                    content.Headers.ContentLength = fileStream.Length;

                    requestMessage.Content = content;

                    var response = await ParseResponse<T>(requestMessage, allowAutoRedirect, cancellationToken);

                    return response;
                }
            }
        }

        private HttpRequestMessage BuildRequestMessage(string url, HttpMethod method, object parameters = null, Dictionary<string, string> headers = null)
        {
            var requestMessage = new HttpRequestMessage();

            if (headers != null && headers.Any())
                foreach (var item in headers)
                {
                    // A header key already on the message is skipped rather than added twice.
                    if (!requestMessage.Headers.Contains(item.Key))
                        requestMessage.Headers.Add(item.Key, item.Value);
                }

            // Culture is appended before the parameters, so a GET with { classId = 5 } and culture
            // en ends as ...?culture=en&classId=5.
            if (!string.IsNullOrWhiteSpace(Culture))
                url = InsertParamatersOnUrl(url, new { culture = Culture });

            if (parameters != null)
            {
                if (method == HttpMethod.Get)
                {
                    url = InsertParamatersOnUrl(url, parameters);
                }
                else
                {
                    // Parameters for any method other than GET go in the body as UTF-8 JSON, so an
                    // empty anonymous object still sends {}.
                    requestMessage.Content = new StringContent(JsonConvert.SerializeObject(parameters), Encoding.UTF8, "application/json");
                }
            }

            requestMessage.Method = method;
            // Only an absolute URL with a host is set, and a relative or malformed URL leaves
            // RequestUri null.
            if (Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && !string.IsNullOrWhiteSpace(uri.Host))
                requestMessage.RequestUri = uri;

            return requestMessage;
        }

        private string InsertParamatersOnUrl(string relativeUrl, object parameters)
        {
            // Uses & when the URL already has a query and ? otherwise. When ConvertToQuerystring
            // returns null, the concatenation adds nothing after the separator.
            return relativeUrl + (relativeUrl.Contains("?") ? "&" : "?") + ConvertToQuerystring(parameters);
        }

        private string ConvertToQuerystring(object value)
        {
            if (value != null)
            {
                // Only public properties with non-null values count, so a null filter drops out of
                // the query entirely.
                var props = value.GetType().GetRuntimeProperties().Where(p => p.GetMethod.IsPublic && p.GetValue(value) != null).ToList();
                if (props.Any())
                {
                    var arr = new List<string>();
                    foreach (var item in props)
                    {
                        var itemValue = item.GetValue(value);
                        // Generic collections and arrays repeat the key once per element: { ids =
                        // new List<long>{1,2}, q = "a b" } gives ids=1&ids=2&q=a%20b, in
                        // reflection order. A string is neither generic nor an array, so it is
                        // escaped as a single value.
                        if (itemValue.GetType().IsGenericType && itemValue is System.Collections.IEnumerable)
                        {
                            foreach (var pitem in (System.Collections.IEnumerable)itemValue)
                            {
                                arr.Add(item.Name + "=" + Uri.EscapeDataString(pitem.ToString()));
                            }
                        }
                        else if (itemValue.GetType().IsArray)
                        {
                            foreach (var pitem in (Array)itemValue)
                            {
                                arr.Add(item.Name + "=" + Uri.EscapeDataString(pitem.ToString()));
                            }
                        }
                        else
                        {
                            arr.Add(item.Name + "=" + Uri.EscapeDataString(itemValue.ToString()));
                        }
                    }
                    return string.Join("&", arr);
                }
            }
            // Null when value is null or has no public property with a non-null value.
            return null;
        }

        /// <summary>
        /// Timeouts are rethrown from both catch blocks so the retry policy and DoRequestAsync can
        /// see them, while every other failure is folded into the returned status.
        /// </summary>
        private async Task<OperationResult<T>> ParseResponse<T>(HttpRequestMessage requestMessage, bool allowAutoRedirect = true, CancellationToken cancellationToken = default(CancellationToken))
        {
            var result = new OperationResult<T>();

            try
            {
                // A new cookie handler, message handler and client are built for each request, so
                // cookies and default headers set here do not carry over to the next call. The
                // context's cookie list is the only state kept between requests.
                var nativeCookieHandler = new NativeCookieHandler();
                var enableUntrustedCertificates = false;
                var tlsConfig = new TLSConfig
                {
                    DangerousAcceptAnyServerCertificateValidator = false
                };

                // Each attempt times out after 60000 ms, that is 60 seconds, with caching off and
                // redirects following the caller's choice.
                var handler = new NativeMessageHandler(enableUntrustedCertificates, tlsConfig, nativeCookieHandler)
                {
                    AllowAutoRedirect = allowAutoRedirect,
                    DisableCaching = true,
                    Timeout = TimeSpan.FromMilliseconds(60000)
                };

                // disposeHandler is true, so disposing the client also releases the handler.
                using (var client = new HttpClient(handler, disposeHandler: true))
                {
                    try
                    {
                        client.DefaultRequestHeaders?.Accept?.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                        SetRequestCookies(client, requestMessage);

                        var httpResult = await client.SendAsync(requestMessage, cancellationToken);

                        // With redirects off, a 302 counts as success, and when T is
                        // HttpResponseMessage the caller gets the raw 302 response. Any other
                        // redirect code maps to HttpError.
                        if (httpResult.IsSuccessStatusCode || (!allowAutoRedirect && httpResult.StatusCode == HttpStatusCode.Found))
                        {
                            // Cookies are merged into the context only on this success path, never
                            // from error replies.
                            ParseResultCookies(nativeCookieHandler.Cookies);

                            // For HttpResponseMessage, the raw response is handed back without
                            // deserialization and is not disposed here. Otherwise the body is read
                            // as a string and parsed as JSON into T.
                            if (typeof(T) != typeof(HttpResponseMessage))
                            {
                                var serializerSettings = new JsonSerializerSettings
                                {
                                    DateTimeZoneHandling = IsUtcHost(requestMessage.RequestUri) ? DateTimeZoneHandling.Utc : DateTimeZoneHandling.Local
                                };

                                var resultBody = await httpResult.Content.ReadAsStringAsync();
                                result.Data = JsonConvert.DeserializeObject<T>(resultBody, serializerSettings);
                            }
                            else
                            {
                                result.Data = (T)(object)httpResult;
                            }

                            result.Status = Domain.Enum.OperationResultStatus.Success;
                        }
                        else
                        {
                            // Only 404, 500 and 403 get their own statuses, and any other failure,
                            // such as 400 or 401, becomes HttpError.
                            switch (httpResult.StatusCode)
                            {
                                case HttpStatusCode.NotFound:
                                    result.Status = Domain.Enum.OperationResultStatus.HttpRequestNotFound;
                                    break;
                                case HttpStatusCode.InternalServerError:
                                    result.Status = Domain.Enum.OperationResultStatus.HttpRequestInternalServerError;
                                    break;
                                case HttpStatusCode.Forbidden:
                                    result.Status = Domain.Enum.OperationResultStatus.HttpRequestForbidden;
                                    break;
                                default:
                                    result.Status = Domain.Enum.OperationResultStatus.HttpError;
                                    break;
                            }

                            // Failed responses are still returned raw when T is
                            // HttpResponseMessage, so the status and body stay available to the
                            // caller.
                            if (typeof(T) == typeof(HttpResponseMessage))
                                result.Data = (T)(object)httpResult;
                        }
                    }
                    catch (Exception e)
                    {
                        // A message naming NameResolutionFailure, a failed DNS lookup, maps to
                        // HttpRequestBadConnection.
                        if (e.Message.Contains("NameResolutionFailure"))
                            result.Status = Domain.Enum.OperationResultStatus.HttpRequestBadConnection;
                        else if (IsTimeoutMessage(e))
                            throw e;
                        else
                            result.Status = Domain.Enum.OperationResultStatus.HttpError;
                    }
                }

                return result;
            }
            catch (Exception e)
            {
                if (IsTimeoutMessage(e))
                    throw e;

                result.Status = Domain.Enum.OperationResultStatus.HttpError;

                return result;
            }
        }

        /// <summary>
        /// Only cookies whose Domain equals the request host exactly are sent, joined as name=value
        /// pairs separated by semicolons. They go into the client's default headers, which last
        /// only for this client's single request.
        /// </summary>
        protected void SetRequestCookies(HttpClient httpClient, HttpRequestMessage requestMessage)
        {
            if (_appContext.Value.Cookies != null)
            {
                var cookies = _appContext.Value.Cookies.Where(x => x.Domain == requestMessage.RequestUri.Host);
                var cookieItens = string.Join(";", cookies.Select(x => x.Name + "=" + x.Value));
                if (!string.IsNullOrEmpty(cookieItens))
                    httpClient.DefaultRequestHeaders.Add("Cookie", cookieItens);
            }
        }

        /// <summary>
        /// Builds a new list from the stored cookies and merges the reply's cookies into it by name
        /// and domain. A match has its value updated and the rest are added, then the context list
        /// is replaced in one assignment.
        /// </summary>
        private void ParseResultCookies(IEnumerable<System.Net.Cookie> cookies)
        {
            if (_appContext.Value.Cookies == null)
                _appContext.Value.Cookies = new List<System.Net.Cookie>();

            var newCookies = new List<System.Net.Cookie>();
            newCookies.AddRange(_appContext.Value.Cookies);

            // Three name patterns are never stored: the two exact names and any name starting with
            // farm_.
            foreach (var cookie in cookies.Where(x => x.Name != "f5avrbbbbbbbbbbbbbbbb" && x.Name != "WASESSID" && !x.Name.StartsWith("farm_")))
            {
                // An Origin cookie is always stored with the value App, whatever the server sent.
                if (cookie.Name == "Origin")
                    cookie.Value = "App";

                cookie.Value = System.Web.HttpUtility.UrlDecode(System.Web.HttpUtility.UrlEncode(cookie.Value));

                var existCookie = newCookies.Where(x => x.Name == cookie.Name && x.Domain == cookie.Domain).FirstOrDefault();

                if (existCookie == null)
                {
                    newCookies.Add(cookie);
                }
                else
                {
                    // Both lists hold the same Cookie objects, so this also changes the cookie
                    // seen through the old context list.
                    existCookie.Value = cookie.Value;
                }
            }

            _appContext.Value.Cookies = newCookies;
        }

        protected bool IsUtcHost(Uri uri)
        {
            // No platform is set yet while the platform itself is being fetched.
            return Uri.TryCreate(_appContext.Value.Platform?.UrlApiLmsNet, UriKind.RelativeOrAbsolute, out Uri serverHost) && serverHost.Host == uri.Host;
        }

        /// <summary>
        /// Timeout detection looks only at the message text, case-sensitively, and it drives both
        /// the retry filter and the status mapping.
        /// </summary>
        protected bool IsTimeoutMessage(Exception e) => e.Message.Contains("timed out") || e.Message.Contains("timeout");
    }
}
