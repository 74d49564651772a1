// Stand-in for the learning platform's server: platform parameters, sign-in and session,
// context (menu), configurations, terms of use, user profile and password, permissions and
// device tokens.
using System.Text.Json.Nodes;

namespace LmsServer
{
    public static partial class Program
    {
        private static void MapCore(WebApplication app, LmsState state)
        {
            var legacy = app.MapGroup("/app/api");
            var legacySecured = app.MapGroup("/app/api").RequireSession(state);
            var net = app.MapGroup("/api/{alias}").RequireAlias(state);
            var netSecured = app.MapGroup("/api/{alias}").RequireAlias(state).RequireSession(state);
            var web = app.MapGroup("/lms/{alias}").RequireAlias(state);

            // ----- Platform (no session: the app has not signed in yet)
            legacy.MapGet("/core/platform/getParameters", (HttpRequest request) =>
            {
                lock (state.Lock)
                {
                    return Results.Json(new
                    {
                        state.Platform.Name,
                        LmsNetInstance = state.Platform.Alias,
                        state.Platform.Passport,
                        LmsUrl = Base(request),
                        LmsNetUrl = LmsNetUrl(request),
                        LmsNetApiUrl = LmsNetApiUrl(request),
                        LogoUrl = FileUrl(request, state.Platform.LogoFile),
                        state.Platform.PrimaryColor,
                        state.Platform.SecondaryColor
                    });
                }
            });

            // ----- Sign-in: the password is checked and a one-time access token handed out in ActionURL
            legacy.MapPost("/core/login/authenticate", async (HttpRequest request) =>
            {
                var body = await ReadBody(request);
                var login = Str(Prop(body, "Login"));
                var password = Str(Prop(body, "Password"));

                lock (state.Lock)
                {
                    var user = state.Users.FirstOrDefault(x => string.Equals(x.Login, login, StringComparison.OrdinalIgnoreCase));
                    if (user == null || user.Password != password)
                    {
                        return Results.Json(new
                        {
                            ActionURL = (string)null,
                            Error = true,
                            ErrorMessage = "Usuário ou senha inválidos.",
                            TokenLegacy = (string)null,
                            TokenLmsNet = (string)null
                        });
                    }

                    var token = new LoginTokenData { Token = NewToken(), UserId = user.UserId };
                    state.LoginTokens.Add(token);

                    return Results.Json(new
                    {
                        ActionURL = $"{AliasUrl(request, state)}/auth/login?accessToken={token.Token}",
                        Error = false,
                        ErrorMessage = (string)null,
                        TokenLegacy = token.Token,
                        TokenLmsNet = token.Token
                    });
                }
            });

            // ----- The access token becomes a session cookie (no Domain attribute), then a redirect home
            web.MapGet("/auth/login", (HttpRequest request, HttpResponse response) =>
            {
                var accessToken = QueryString(request, "accessToken");

                lock (state.Lock)
                {
                    var token = state.LoginTokens.FirstOrDefault(x => x.Token == accessToken && !x.Used);
                    if (token == null)
                        return Forbidden();

                    token.Used = true;
                    var session = new SessionData { Id = NewToken(), UserId = token.UserId, CreatedOn = DateTime.UtcNow };
                    state.Sessions.Add(session);

                    response.Cookies.Append(SessionCookie, session.Id, new CookieOptions { Path = "/", HttpOnly = true });
                    return Results.Redirect(Base(request) + "/App/Student/Home");
                }
            });

            net.MapGet("/core/auth/saml2", () => Results.Json(""));

            // ----- Configurations (no session at platform choice)
            legacy.MapPost("/core/configuration/getConfigurations", async (HttpRequest request) =>
            {
                var body = await ReadBody(request);
                var identifiers = (Prop(Prop(body, "Data"), "Identifiers") as JsonArray)?.Select(x => Str(x)).ToList() ?? new List<string>();

                lock (state.Lock)
                    return Results.Json(identifiers.Where(x => x != null).Distinct().ToDictionary(x => x, x => state.LegacyConfigurations.GetValueOrDefault(x, "")));
            });

            net.MapGet("/core/configuration", (HttpRequest request) =>
            {
                var section = QueryString(request, "section") ?? "";
                var identifiers = QueryList(request, "identifiers");

                lock (state.Lock)
                {
                    var values = state.Configurations.GetValueOrDefault(section) ?? new Dictionary<string, string>();
                    if (!state.Configurations.ContainsKey(section))
                        return NotFound();

                    return Results.Json(identifiers.Distinct().ToDictionary(x => x, x => values.GetValueOrDefault(x, "")));
                }
            });

            net.MapGet("/core/configuration/group", (HttpRequest request) =>
            {
                var group = QueryString(request, "group") ?? "";
                var identifiers = QueryList(request, "identifiers");

                lock (state.Lock)
                {
                    if (!state.ConfigurationGroups.TryGetValue(group, out var values))
                        return NotFound();

                    return Results.Json(identifiers.Distinct().Where(values.ContainsKey)
                        .Select(x => new { Configuration = new { Identifier = x }, Value = values[x] }).ToList());
                }
            });

            // ----- Context: platform, user and menu
            netSecured.MapGet("/core/context", (HttpContext context) =>
            {
                var user = CurrentUser(context);
                lock (state.Lock)
                {
                    return Results.Json(new
                    {
                        PlatformName = state.Platform.Name,
                        Logo = FileUrl(context.Request, state.Platform.LogoFile),
                        MainColor = state.Platform.PrimaryColor,
                        state.Platform.SecondaryColor,
                        User = UserDto(context.Request, user),
                        MenuItems = state.Menu.Select(x => new
                        {
                            x.Text,
                            x.Identifier,
                            Url = Expand(context.Request, state, x.Url),
                            Icon = MenuIcon(x.Identifier),
                            Selected = x.Identifier == "Home"
                        }).ToList(),
                        MainMenuIdentifiers = state.Menu.Where(x => x.Main).Select(x => x.Identifier).ToList()
                    });
                }
            });

            // ----- Terms of use
            netSecured.MapGet("/security/termsofuse/check", (HttpContext context) =>
            {
                lock (state.Lock)
                    return Results.Json(CurrentUser(context).TermsAccepted);
            });

            netSecured.MapGet("/security/termsofuse", () =>
            {
                lock (state.Lock)
                    return Results.Json(new { state.TermsOfUse.Title, state.TermsOfUse.Content });
            });

            netSecured.MapPost("/security/termsofuse/accept", (HttpContext context) =>
            {
                lock (state.Lock)
                {
                    var user = CurrentUser(context);
                    user.TermsAccepted = true;
                    return Results.Json("");
                }
            });

            // ----- Permissions: true only when the user holds all the given ones
            netSecured.MapGet("/security/permission", (HttpContext context) =>
            {
                var identifiers = QueryList(context.Request, "identifiers");
                lock (state.Lock)
                    return Results.Json(identifiers.Count > 0 && identifiers.All(x => CurrentUser(context).Permissions.Contains(x)));
            });

            // ----- Password policy and change
            netSecured.MapGet("/security/user/password/policy", () =>
            {
                lock (state.Lock)
                    return Results.Json(state.PasswordPolicy);
            });

            netSecured.MapPut("/security/user/password", async (HttpContext context) =>
            {
                var body = await ReadBody(context.Request);
                return ChangePassword(state, CurrentUser(context), Str(Prop(body, "OldPassword")), Str(Prop(body, "NewPassword")), Str(Prop(body, "Reminder")));
            });

            netSecured.MapPut("/core/user/password", async (HttpContext context) =>
            {
                var body = await ReadBody(context.Request);
                return ChangePassword(state, CurrentUser(context), Str(Prop(body, "CurrentPassword")), Str(Prop(body, "NewPassword")), null);
            });

            // ----- Avatar upload: stored, then served at the user's Avatar URL, which stays the same
            netSecured.MapPost("/core/user/avatar", async (HttpContext context) =>
            {
                var upload = await ReadUpload(context, "avatar");
                if (upload == null)
                    return Results.BadRequest();

                lock (state.Lock)
                {
                    state.Uploads.Add(upload);
                    CurrentUser(context).AvatarUpload = upload.Name;
                    return Results.Json(true);
                }
            });

            // ----- Device tokens for push notifications
            netSecured.MapPost("/security/user/token", async (HttpContext context) =>
            {
                var body = await ReadBody(context.Request);
                var token = Str(Prop(body, "Token"));
                if (string.IsNullOrEmpty(token))
                    return Results.BadRequest();

                lock (state.Lock)
                {
                    var user = CurrentUser(context);
                    state.DeviceTokens.RemoveAll(x => x.Token == token);
                    state.DeviceTokens.Add(new DeviceTokenData { UserId = user.UserId, Token = token, Type = Int(Prop(body, "Type")) ?? 0 });
                    return Results.Json(new { Token = token });
                }
            });

            netSecured.MapDelete("/security/user/token", async (HttpContext context) =>
            {
                var token = Str(Prop(await ReadBody(context.Request), "Token"));
                lock (state.Lock)
                {
                    var removed = state.DeviceTokens.RemoveAll(x => x.Token == token && x.UserId == CurrentUser(context).UserId);
                    return removed == 0 ? NotFound() : Results.Json(new { Token = token });
                }
            });

            // ----- Segments
            netSecured.MapGet("/core/segment/main", (HttpContext context) =>
            {
                lock (state.Lock)
                {
                    var segment = state.Segments.FirstOrDefault(x => x.SegmentId == CurrentUser(context).SegmentId) ?? state.Segments.FirstOrDefault();
                    return segment == null ? NotFound() : Results.Json(new { segment.SegmentId });
                }
            });

            // ----- Files (logo, thumbs, resources) and stored uploads
            app.MapGet("/files/{name}", (string name) =>
            {
                var path = Path.Combine(state.FilesDirectory, Path.GetFileName(name));
                return File.Exists(path) ? Results.File(path, ContentType(path)) : NotFound();
            });

            app.MapGet("/avatar/{userId:int}", (int userId) =>
            {
                lock (state.Lock)
                {
                    var user = state.FindUser(userId);
                    if (user == null)
                        return NotFound();
                    var upload = state.Uploads.FirstOrDefault(x => x.Name == user.AvatarUpload);
                    return upload != null ? Results.File(upload.Content, upload.ContentType, upload.FileName)
                        : Results.File(Path.Combine(state.FilesDirectory, "avatar.png"), "image/png");
                }
            });

            app.MapGet("/uploads/{name}", (string name) =>
            {
                lock (state.Lock)
                {
                    var upload = state.Uploads.FirstOrDefault(x => x.Name == name);
                    return upload == null ? NotFound() : Results.File(upload.Content, upload.ContentType, upload.FileName);
                }
            });
        }

        /// <summary>
        /// "" when changed; otherwise the message to show. The current password must match and the
        /// new one follow the policy.
        /// </summary>
        private static IResult ChangePassword(LmsState state, UserData user, string current, string next, string reminder)
        {
            lock (state.Lock)
            {
                if (current != user.Password)
                    return Results.Json("A senha atual está incorreta.");

                var policy = state.PasswordPolicy;
                var errors = new List<string>();
                if (string.IsNullOrEmpty(next) || next.Length < policy.MinSize)
                    errors.Add($"ter ao menos {policy.MinSize} caracteres");
                if (policy.Uppercase && !(next ?? "").Any(char.IsUpper))
                    errors.Add("ter uma letra maiúscula");
                if (policy.Lowercase && !(next ?? "").Any(char.IsLower))
                    errors.Add("ter uma letra minúscula");
                if (policy.Numbers && !(next ?? "").Any(char.IsDigit))
                    errors.Add("ter um número");
                if (policy.SpecialChars && !(next ?? "").Any(x => !char.IsLetterOrDigit(x)))
                    errors.Add("ter um caractere especial");
                if (errors.Count > 0)
                    return Results.Json("A nova senha deve " + string.Join(", ", errors) + ".");
                if (next == current)
                    return Results.Json("A nova senha deve ser diferente da atual.");

                user.Password = next;
                user.PasswordReminder = reminder;
                return Results.Json("");
            }
        }

        /// <summary>Reads the multipart part "file" into a stored upload (not yet added to the state).</summary>
        internal static async Task<UploadData> ReadUpload(HttpContext context, string kind)
        {
            if (!context.Request.HasFormContentType)
                return null;

            var form = await context.Request.ReadFormAsync();
            var file = form.Files["file"] ?? form.Files.FirstOrDefault();
            if (file == null)
                return null;

            using var memory = new MemoryStream();
            await file.CopyToAsync(memory);
            var fileName = Path.GetFileName(file.FileName?.Trim('"') ?? "upload.bin");

            return new UploadData
            {
                Name = $"{kind}-{NewToken()}{Path.GetExtension(fileName)}",
                FileName = fileName,
                ContentType = string.IsNullOrEmpty(file.ContentType) ? ContentType(fileName) : file.ContentType,
                Content = memory.ToArray(),
                UserId = CurrentUser(context)?.UserId ?? 0,
                Kind = kind,
                CreatedOn = DateTime.UtcNow
            };
        }

        internal static string ContentType(string path)
        {
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case ".png": return "image/png";
                case ".jpg":
                case ".jpeg": return "image/jpeg";
                case ".gif": return "image/gif";
                case ".mp4": return "video/mp4";
                case ".mov": return "video/quicktime";
                case ".wav": return "audio/wav";
                case ".mp3": return "audio/mpeg";
                case ".pdf": return "application/pdf";
                default: return "application/octet-stream";
            }
        }

        private static string MenuIcon(string identifier)
        {
            switch (identifier)
            {
                case "Home": return "fa-home";
                case "Treinamentos": return "fa-graduation-cap";
                case "MidiaDigital": return "fa-play-circle";
                case "Noticias": return "fa-newspaper-o";
                case "Pesquisa": return "fa-search";
                default: return "fa-link";
            }
        }
    }
}
