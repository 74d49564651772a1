// Stand-in for the learning platform's server (the legacy "app/api" application and the LMS.Net
// API and web pages) that the phone app talks to. It answers the requests of the app's remote
// services with JSON and no envelope, keeps its state in memory seeded from data.json at each
// start, and listens only where --urls says (default http://127.0.0.1:5080).
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http.Json;

namespace LmsServer
{
    public static partial class Program
    {
        public const string DefaultUrl = "http://127.0.0.1:5080";
        public const string SessionCookie = "LmsSession";

        public static void Main(string[] args)
        {
            BuildApp(args).Run();
        }

        /// <summary>
        /// Builds and starts the server on <paramref name="url"/>, e.g. http://127.0.0.1:5091 (port
        /// 0 picks a free one; app.Urls then holds the bound address). StopAsync or dispose the
        /// returned app to stop it.
        /// </summary>
        public static WebApplication Start(string url, string dataFile = null)
        {
            var app = BuildApp(new[] { "--urls", url }, dataFile);
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        /// <summary>The state the app serves (the same object the handlers change).</summary>
        public static LmsState GetState(WebApplication app) => app.Services.GetRequiredService<LmsState>();

        /// <summary>
        /// Builds the server, not started. Without --urls (or ASPNETCORE_URLS) it listens on
        /// <see cref="DefaultUrl"/>. The state is seeded from <paramref name="dataFile"/>, by
        /// default data.json beside the program.
        /// </summary>
        public static WebApplication BuildApp(string[] args, string dataFile = null)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                Args = args,
                ContentRootPath = AppContext.BaseDirectory
            });

            if (string.IsNullOrEmpty(builder.Configuration["urls"]))
                builder.WebHost.UseUrls(DefaultUrl);

            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.Services.Configure<JsonOptions>(o =>
            {
                // DTO names are PascalCase on the client; enums go as numbers (the state holds ints).
                o.SerializerOptions.PropertyNamingPolicy = null;
                o.SerializerOptions.DictionaryKeyPolicy = null;
            });
            builder.Services.AddSingleton(LmsState.Load(dataFile ?? Path.Combine(AppContext.BaseDirectory, "data.json")));

            var app = builder.Build();
            var state = app.Services.GetRequiredService<LmsState>();

            MapCore(app, state);
            MapTraining(app, state);
            MapMedia(app, state);
            MapNotifications(app, state);
            MapPages(app, state);

            return app;
        }

        // ===========
        // = Helpers
        // ===========

        /// <summary>The request's own scheme and host, so every URL handed out comes back here.</summary>
        internal static string Base(HttpRequest request) => $"{request.Scheme}://{request.Host}";

        /// <summary>The LMS.Net web root (Platform.UrlLmsNet), ending in a slash.</summary>
        internal static string LmsNetUrl(HttpRequest request) => Base(request) + "/lms/";

        /// <summary>The LMS.Net API root (Platform.UrlApiLmsNet), ending in a slash.</summary>
        internal static string LmsNetApiUrl(HttpRequest request) => Base(request) + "/api/";

        internal static string AliasUrl(HttpRequest request, LmsState state) => LmsNetUrl(request) + state.Platform.Alias;

        internal static string FileUrl(HttpRequest request, string file) =>
            string.IsNullOrEmpty(file) ? null : Base(request) + "/files/" + Uri.EscapeDataString(file);

        internal static string UploadUrl(HttpRequest request, string name) => Base(request) + "/uploads/" + name;

        /// <summary>Expands {app} (the legacy host) and {lms} (the LMS.Net web root with alias) in seeded URLs.</summary>
        internal static string Expand(HttpRequest request, LmsState state, string template) =>
            template?.Replace("{app}", Base(request)).Replace("{lms}", AliasUrl(request, state));

        internal static UserData CurrentUser(HttpContext context) => context.Items["user"] as UserData;

        internal static object UserDto(HttpRequest request, UserData user) => user == null ? null : new
        {
            user.UserId,
            LegacyId = user.LegacyId,
            user.Name,
            Avatar = Base(request) + "/avatar/" + user.UserId
        };

        internal static object Paging<T>(IEnumerable<T> all, int page, int pageSize)
        {
            var list = all.ToList();
            return new
            {
                Count = list.Count,
                Data = pageSize <= 0 ? new List<T>() : list.Skip(Math.Max(page, 0) * pageSize).Take(pageSize).ToList()
            };
        }

        internal static IResult NotFound() => Results.NotFound();

        /// <summary>A JSON null literal (Results.Json(null) would send an empty body).</summary>
        internal static IResult JsonNull() => Results.Content("null", "application/json; charset=utf-8");

        internal static IResult Forbidden() => Results.StatusCode(StatusCodes.Status403Forbidden);

        /// <summary>Rejects with 403 any request without a valid session cookie.</summary>
        internal static TBuilder RequireSession<TBuilder>(this TBuilder builder, LmsState state) where TBuilder : IEndpointConventionBuilder
        {
            builder.AddEndpointFilter(async (context, next) =>
            {
                UserData user;
                lock (state.Lock)
                    user = state.FindSessionUser(context.HttpContext.Request.Cookies[SessionCookie]);

                if (user == null)
                    return Forbidden();

                context.HttpContext.Items["user"] = user;
                return await next(context);
            });
            return builder;
        }

        /// <summary>Answers 404 for an LMS.Net path whose alias is not the platform's.</summary>
        internal static TBuilder RequireAlias<TBuilder>(this TBuilder builder, LmsState state) where TBuilder : IEndpointConventionBuilder
        {
            builder.AddEndpointFilter(async (context, next) =>
            {
                var alias = context.HttpContext.Request.RouteValues["alias"]?.ToString();
                if (!string.Equals(alias, state.Platform.Alias, StringComparison.OrdinalIgnoreCase))
                    return NotFound();

                return await next(context);
            });
            return builder;
        }

        /// <summary>The JSON body as an object with case-insensitive names; empty when there is none.</summary>
        internal static async Task<JsonObject> ReadBody(HttpRequest request)
        {
            try
            {
                using var reader = new StreamReader(request.Body);
                var text = await reader.ReadToEndAsync();
                if (string.IsNullOrWhiteSpace(text))
                    return new JsonObject(new JsonNodeOptions { PropertyNameCaseInsensitive = true });

                return JsonNode.Parse(text, new JsonNodeOptions { PropertyNameCaseInsensitive = true }) as JsonObject
                    ?? new JsonObject(new JsonNodeOptions { PropertyNameCaseInsensitive = true });
            }
            catch (JsonException)
            {
                return null;
            }
        }

        internal static JsonNode Prop(JsonNode node, string name) => node is JsonObject o && o.TryGetPropertyValue(name, out var value) ? value : null;

        internal static long? Long(JsonNode node)
        {
            if (node is not JsonValue value)
                return null;
            if (value.TryGetValue<long>(out var l))
                return l;
            if (value.TryGetValue<double>(out var d))
                return (long)d;
            if (value.TryGetValue<string>(out var s) && long.TryParse(s, out l))
                return l;
            return null;
        }

        internal static int? Int(JsonNode node) => (int?)Long(node);

        internal static string Str(JsonNode node)
        {
            if (node is not JsonValue value)
                return null;
            return value.TryGetValue<string>(out var s) ? s : value.ToJsonString();
        }

        internal static bool? Bool(JsonNode node)
        {
            if (node is not JsonValue value)
                return null;
            if (value.TryGetValue<bool>(out var b))
                return b;
            if (value.TryGetValue<string>(out var s) && bool.TryParse(s, out b))
                return b;
            return null;
        }

        internal static int? QueryInt(HttpRequest request, string name) =>
            int.TryParse(request.Query[name].FirstOrDefault(), out var value) ? value : null;

        internal static bool? QueryBool(HttpRequest request, string name) =>
            bool.TryParse(request.Query[name].FirstOrDefault(), out var value) ? value : null;

        internal static string QueryString(HttpRequest request, string name) => request.Query[name].FirstOrDefault();

        /// <summary>All values of a repeated key (ids=1&amp;ids=2), also split on commas.</summary>
        internal static List<string> QueryList(HttpRequest request, string name) =>
            request.Query[name].SelectMany(x => (x ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)).ToList();

        internal static string NewToken() => Guid.NewGuid().ToString("N");
    }
}
