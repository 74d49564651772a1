/*
 * Tests AbstractRemoteService through a local HttpListener. The constructor takes a free port,
 * starts the listener and its background answer loop, and points the app context's platform at
 * that address. Each test calls the service through TestRemoteService, which turns a path into a
 * full URL with BuildLmsNetUrl. The test then checks the returned status, the cookies kept on the
 * context, or the last request and body that the loop recorded. The loop and the tests share
 * _lastRequest and _lastBody. Closing the listener in Dispose ends the loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using LMS.App.DistributedServices.Client;
using LMS.App.Domain;
using LMS.App.Domain.Contracts.Infrastructure.Context;
using LMS.App.Domain.Entities.Core;
using LMS.App.Domain.Enum;
using LMS.App.DTO;
using Xunit;
using AppContext = LMS.App.Infrastructure.Context.AppContext;

namespace LMS.App.Tests.Infrastructure
{
    /// <summary>
    /// AbstractRemoteService against a small HTTP server on 127.0.0.1: the path "/alias/status/N"
    /// answers with status N, and every answer sets the cookie session=abc.
    /// </summary>
    public class RemoteServiceTests : IDisposable
    {
        /// <summary>
        /// A fresh listener and context are built for every test, because xUnit makes a new
        /// instance of the class for each test.
        /// </summary>
        private readonly HttpListener _listener = new HttpListener();
        private readonly AppContext _appContext = new AppContext();
        private readonly TestRemoteService _service;
        /// <summary>
        /// Written by ServeAsync as each request arrives. Tests read it only after awaiting the
        /// call, by which point the answer has been sent.
        /// </summary>
        private HttpListenerRequest _lastRequest;
        private string _lastBody;

        public RemoteServiceTests()
        {
            // The port is found free and then released before the listener takes it, so another
            // process could claim it in between.
            var url = "http://127.0.0.1:" + FreePort();
            _listener.Prefixes.Add(url + "/");
            _listener.Start();
            // The loop is not awaited and runs until Dispose closes the listener. The discard only
            // drops the returned task.
            _ = ServeAsync();

            // Both URLs point at the same server, so whichever base BuildLmsNetUrl uses reaches
            // it. The alias becomes the first path segment, as in "/alias/status/200".
            _appContext.Platform = new Platform { Url = url, UrlApiLmsNet = url, Alias = "alias" };
            // The Lazy hands the service the same context object that the tests later read cookies
            // from.
            _service = new TestRemoteService(new Lazy<IAppContext>(() => _appContext));
        }

        /// <summary>
        /// Closing the listener makes the pending GetContextAsync throw, which ends ServeAsync.
        /// </summary>
        public void Dispose() => _listener.Close();

        [Theory]
        [InlineData(200, OperationResultStatus.Success)]
        [InlineData(404, OperationResultStatus.HttpRequestNotFound)]
        [InlineData(403, OperationResultStatus.HttpRequestForbidden)]
        [InlineData(500, OperationResultStatus.HttpRequestInternalServerError)]
        [InlineData(418, OperationResultStatus.HttpError)]
        public async Task MapsHttpOutcomeToStatusAndKeepsCookiesOnlyOnSuccess(int code, OperationResultStatus expected)
        {
            // On 200 the server sends {"Count":2,"Data":[1,2]}, which deserializes into
            // PagingDTO<int> with Data [1,2]. Other codes get an empty body.
            var result = await _service.Get<PagingDTO<int>>("/status/" + code);

            Assert.Equal(expected, result.Status);
            Assert.Equal(code == 200, _appContext.Cookies?.Any(x => x.Name == "session" && x.Value == "abc" && x.Domain == "127.0.0.1") ?? false);
            if (code == 200)
            {
                Assert.Equal(new[] { 1, 2 }, result.Data.Data);
            }
        }

        [Fact]
        public async Task UnreachableServerGivesHttpErrorWithoutThrowing()
        {
            // This second port is never listened on, so the connection is refused. The call must
            // return HttpError rather than throw.
            _appContext.Platform.UrlApiLmsNet = "http://127.0.0.1:" + FreePort();

            var result = await _service.Get<object>("/status/200");

            Assert.Equal(OperationResultStatus.HttpError, result.Status);
        }

        [Fact]
        public async Task StoredCookiesGoBackToTheSameHost()
        {
            await _service.Get<object>("/status/200");
            await _service.Get<object>("/status/200");

            // The first call stores session=abc. The second must send it back in the Cookie header
            // to the same host.
            Assert.Equal("session=abc", _lastRequest.Headers["Cookie"]);
        }

        [Fact]
        public async Task GetPutsCultureFirstThenNonNullPropertiesInTheQuery()
        {
            _appContext.Culture = "pt-BR";

            await _service.Get<object>("/status/200", new { name = "a b", ids = new List<int> { 1, 2 }, codes = new[] { 3 }, type = OperationResultStatus.HttpError, skipped = (string)null });

            // Worked example: culture leads, the space in "a b" becomes %20, the list and the
            // array repeat their key once per item (ids=1&ids=2, codes=3), the enum is written by
            // name, and the null property is left out.
            Assert.Equal("/alias/status/200?culture=pt-BR&name=a%20b&ids=1&ids=2&codes=3&type=HttpError", _lastRequest.RawUrl);
        }

        [Fact]
        public async Task PostSendsParametersAsJsonBody()
        {
            await _service.Post<object>("/status/200", new { Name = "Vídeo", Type = OperationResultStatus.HttpError, Empty = (string)null });

            // In the JSON body the enum is written as its number (HttpError is 8), and the null
            // property stays as an explicit null.
            Assert.Equal("{\"Name\":\"Vídeo\",\"Type\":8,\"Empty\":null}", _lastBody);
            Assert.Equal("application/json; charset=utf-8", _lastRequest.ContentType);
        }

        [Fact]
        public async Task UploadSendsFileAndEntityPartsWithByteLengths()
        {
            await _service.Upload<object>("/status/200", new MemoryStream(new byte[] { 1, 2, 3 }), "clip.mp4", new { Name = "Vídeo" });

            // The Content-Length check is cut to start at the entity part, so the length found
            // belongs to that part and not to the file part.
            var entity = _lastBody.Substring(_lastBody.IndexOf("name=entity"));
            // The file part's type is expected to follow the ".mp4" file name.
            Assert.Contains("Content-Type: video/mp4", _lastBody);
            // The length counts bytes, not characters: {"Name":"Vídeo"} is 16 characters but 17
            // UTF-8 bytes, because "í" takes two bytes.
            Assert.Contains("Content-Length: " + Encoding.UTF8.GetByteCount("{\"Name\":\"Vídeo\"}"), entity);
            Assert.Contains("{\"Name\":\"Vídeo\"}", entity);
        }

        private async Task ServeAsync()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    // This await is the only place the loop ends. Once the listener is closed it
                    // throws, and the catch returns.
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }

                // The body is read in full before the answer is sent, so _lastBody is complete by
                // the time the client's await finishes.
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    _lastBody = reader.ReadToEnd();
                }
                _lastRequest = context.Request;

                // The last URL segment is the status code to answer with, so every request path
                // must end in a number.
                var code = int.Parse(context.Request.Url.Segments.Last());
                context.Response.StatusCode = code;
                // Every answer sets the cookie, whatever the status, so any difference in stored
                // cookies comes from the service itself.
                context.Response.Headers.Add("Set-Cookie", "session=abc; Path=/");
                // A body is sent only on 200, and it is what MapsHttpOutcome... expects to
                // deserialize.
                var body = Encoding.UTF8.GetBytes(code == 200 ? "{\"Count\":2,\"Data\":[1,2]}" : "");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private static int FreePort()
        {
            // Port 0 makes the operating system pick a free port. It is read back from the bound
            // endpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Stopping releases the port so the HTTP listener, or nothing at all in the
            // unreachable test, can use it.
            listener.Stop();
            return port;
        }

        /// <summary>
        /// A subclass that makes the base class's protected request methods callable from the
        /// tests. Each one builds the LMS.NET URL from a relative path.
        /// </summary>
        private class TestRemoteService : AbstractRemoteService
        {
            public TestRemoteService(Lazy<IAppContext> appContext) : base(appContext)
            {
            }

            public Task<OperationResult<T>> Get<T>(string path, object parameters = null)
                => GetAsync<T>(BuildLmsNetUrl(path), parameters);

            public Task<OperationResult<T>> Post<T>(string path, object parameters)
                => PostAsync<T>(BuildLmsNetUrl(path), parameters);

            /// <summary>
            /// The file name is passed on with the stream. The upload test depends on it for the
            /// file part's content type.
            /// </summary>
            public Task<OperationResult<T>> Upload<T>(string path, Stream fileStream, string fileName, object parameters)
                => UploadPostAsync<T>(BuildLmsNetUrl(path), fileStream, fileName, parameters: parameters);
        }
    }
}
