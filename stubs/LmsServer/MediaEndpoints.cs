// Stand-in for the learning platform's server: the media library (categories, types, items and
// their files), media creation and upload, comments and likes, access tokens and playback stats.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace LmsServer
{
    public static partial class Program
    {
        /// <summary>Share of a media item that must be played for a trail item to count as done.</summary>
        private const int MediaMinProgress = 80;

        private static void MapMedia(WebApplication app, LmsState state)
        {
            var net = app.MapGroup("/api/{alias}").RequireAlias(state).RequireSession(state);
            var web = app.MapGroup("/lms/{alias}").RequireAlias(state);

            // ----- Categories (with children), optionally only those holding media
            net.MapGet("/core/category", (HttpContext context) =>
            {
                var onlyWithMedia = QueryBool(context.Request, "filterbyMedias") ?? QueryBool(context.Request, "filterByMedias") ?? false;
                lock (state.Lock)
                {
                    var categories = state.MediaCategories
                        .Where(x => !onlyWithMedia || CategoryTree(state, x.CategoryId).Any(c => state.Media.Any(m => m.CategoryIds.Contains(c))))
                        .Select(x => new { x.CategoryId, x.Name, x.ParentId })
                        .ToList();
                    return Results.Json(Paging(categories, 0, categories.Count));
                }
            });

            net.MapGet("/media/type", () =>
            {
                lock (state.Lock)
                {
                    var types = state.MediaTypes.Select(x => new { x.MediaTypeId, x.Name, x.Icon, x.Text }).ToList();
                    return Results.Json(Paging(types, 0, types.Count));
                }
            });

            // ----- Media list: featured, name, types, categories (a category includes its children), paged from 0
            net.MapGet("/media", (HttpContext context) =>
            {
                var request = context.Request;
                var featured = QueryBool(request, "featured");
                var name = QueryString(request, "name");
                var types = QueryList(request, "mediaTypes").Select(int.Parse).ToList();
                var categories = QueryList(request, "categories").Select(int.Parse).ToList();
                var page = QueryInt(request, "page") ?? 0;
                var pageSize = QueryInt(request, "pageSize") ?? 10;
                var user = CurrentUser(context);

                lock (state.Lock)
                {
                    var wanted = categories.SelectMany(x => CategoryTree(state, x)).ToHashSet();
                    var items = state.Media
                        .Where(x => featured == null || x.Featured == featured)
                        .Where(x => Matches(name, x.Name, x.Description))
                        .Where(x => types.Count == 0 || types.Contains(x.TypeId))
                        .Where(x => wanted.Count == 0 || x.CategoryIds.Any(wanted.Contains))
                        .OrderByDescending(x => x.CreatedOn)
                        .Select(x => MediaBasicDto(request, state, x, user))
                        .ToList();
                    return Results.Json(Paging(items, page, pageSize));
                }
            });

            // ----- One media item; each read counts as a view
            net.MapGet("/media/{id:int}", (HttpContext context, int id) =>
            {
                var user = CurrentUser(context);
                lock (state.Lock)
                {
                    var media = state.Media.FirstOrDefault(x => x.MediaId == id);
                    if (media == null)
                        return NotFound();

                    var accessToken = QueryString(context.Request, "accessToken");
                    if (!string.IsNullOrEmpty(accessToken) && !state.MediaTokens.Any(x => x.Token == accessToken && x.MediaId == id))
                        return Forbidden();

                    media.ViewCount++;
                    return Results.Json(MediaDto(context.Request, state, media, user));
                }
            });

            // ----- Create: multipart (file + "entity" JSON) or JSON alone (a link or an uploaded video's address)
            net.MapPost("/media", async (HttpContext context) =>
            {
                UploadData upload = null;
                JsonNode entity;
                if (context.Request.HasFormContentType)
                {
                    var form = await context.Request.ReadFormAsync();
                    upload = await ReadUpload(context, "media");
                    try
                    {
                        entity = JsonNode.Parse(form["entity"].FirstOrDefault() ?? "{}", new JsonNodeOptions { PropertyNameCaseInsensitive = true });
                    }
                    catch (JsonException)
                    {
                        return Results.BadRequest();
                    }
                }
                else
                {
                    entity = await ReadBody(context.Request);
                }

                if (entity == null || string.IsNullOrWhiteSpace(Str(Prop(entity, "Name"))) || (upload == null && string.IsNullOrWhiteSpace(Str(Prop(entity, "MediaPath")))))
                    return Results.BadRequest();

                var user = CurrentUser(context);
                lock (state.Lock)
                {
                    // Only a user allowed to create media may (the same permission the app asks for).
                    if (!user.Permissions.Contains("PermitirCriacaoMidiasDigitais"))
                        return Forbidden();

                    var typeName = Str(Prop(Prop(entity, "Type"), "Name"));
                    var type = state.MediaTypes.FirstOrDefault(x => x.Name == typeName)
                        ?? state.MediaTypes.FirstOrDefault(x => x.Name == (upload?.ContentType.StartsWith("video") == true ? "Vídeo" : upload != null ? "Imagem" : "Link"));
                    var categories = (Prop(entity, "Categories") as JsonArray)?.Select(x => Int(Prop(x, "Id")) ?? Int(x)).Where(x => x != null).Select(x => x.Value)
                        .Where(x => state.MediaCategories.Any(c => c.CategoryId == x)).ToList() ?? new List<int>();
                    var segments = (Prop(entity, "Segments") as JsonArray)?.Select(x => Int(Prop(x, "Id")) ?? Int(Prop(x, "SegmentId")) ?? Int(x)).Where(x => x != null).Select(x => x.Value).ToList() ?? new List<int>();

                    if (upload != null)
                        state.Uploads.Add(upload);

                    var media = new MediaData
                    {
                        MediaId = state.NextId(state.Media, x => x.MediaId),
                        Name = Str(Prop(entity, "Name")),
                        Description = Str(Prop(entity, "Description")) ?? "",
                        TypeId = type?.MediaTypeId ?? 0,
                        CategoryIds = categories,
                        SegmentIds = segments,
                        Upload = upload?.Name,
                        Link = upload == null ? Str(Prop(entity, "MediaPath")) : null,
                        ThumbFile = type?.Name == "Imagem" ? null : type?.Name == "Vídeo" ? "thumb-video.png" : "thumb-link.png",
                        AllowDownload = upload != null,
                        CreatedOn = DateTime.UtcNow,
                        OwnerId = user.UserId
                    };
                    state.Media.Add(media);
                    return Results.Json(MediaDto(context.Request, state, media, user));
                }
            });

            // ----- Video upload target other than the platform: stored here, answered with the address that serves it
            net.MapPost("/media/vimeo", async (HttpContext context) =>
            {
                var upload = await ReadUpload(context, "vimeo");
                if (upload == null)
                    return Results.BadRequest();

                lock (state.Lock)
                {
                    state.Uploads.Add(upload);
                    return Results.Json(UploadUrl(context.Request, upload.Name));
                }
            });

            // ----- Comments: newest first; adding and editing; likes toggle per user
            net.MapGet("/media/{id:int}/comment", (HttpContext context, int id) =>
            {
                var page = QueryInt(context.Request, "page") ?? 0;
                var pageSize = QueryInt(context.Request, "pageSize") ?? 10;
                lock (state.Lock)
                {
                    if (state.Media.All(x => x.MediaId != id))
                        return NotFound();

                    var comments = state.Comments.Where(x => x.MediaId == id).OrderByDescending(x => x.CreatedOn)
                        .Select(x => CommentDto(context.Request, state, x, CurrentUser(context)));
                    return Results.Json(Paging(comments, page, pageSize));
                }
            });

            net.MapPost("/media/{id:int}/comment", async (HttpContext context, int id) =>
            {
                var text = Str(Prop(await ReadBody(context.Request), "Text"));
                if (string.IsNullOrWhiteSpace(text))
                    return Results.BadRequest();

                lock (state.Lock)
                {
                    if (state.Media.All(x => x.MediaId != id))
                        return NotFound();

                    var comment = new CommentData
                    {
                        CommentId = state.NextId(state.Comments, x => x.CommentId),
                        MediaId = id,
                        UserId = CurrentUser(context).UserId,
                        Text = text.Trim(),
                        CreatedOn = DateTime.UtcNow
                    };
                    state.Comments.Add(comment);
                    return Results.Json(CommentDto(context.Request, state, comment, CurrentUser(context)));
                }
            });

            net.MapPut("/media/{id:int}/comment/{commentId:int}", async (HttpContext context, int id, int commentId) =>
            {
                var text = Str(Prop(await ReadBody(context.Request), "Text"));
                lock (state.Lock)
                {
                    var comment = state.Comments.FirstOrDefault(x => x.CommentId == commentId && x.MediaId == id);
                    if (comment == null)
                        return NotFound();
                    if (comment.UserId != CurrentUser(context).UserId)
                        return Forbidden();
                    if (string.IsNullOrWhiteSpace(text))
                        return Results.BadRequest();

                    comment.Text = text.Trim();
                    return Results.Json(CommentDto(context.Request, state, comment, CurrentUser(context)));
                }
            });

            net.MapPost("/media/{id:int}/comment/{commentId:int}/like", (HttpContext context, int id, int commentId) =>
            {
                var user = CurrentUser(context);
                lock (state.Lock)
                {
                    var comment = state.Comments.FirstOrDefault(x => x.CommentId == commentId && x.MediaId == id);
                    if (comment == null)
                        return NotFound();

                    if (!comment.LikedBy.Remove(user.UserId))
                        comment.LikedBy.Add(user.UserId);
                    return Results.Json(comment.LikedBy.Contains(user.UserId) ? "liked" : "unliked");
                }
            });

            // ----- Media access tokens
            net.MapGet("/media/accesstoken", (HttpContext context) =>
            {
                var value = QueryString(context.Request, "value");
                lock (state.Lock)
                {
                    var token = state.MediaTokens.FirstOrDefault(x => x.Token == value);
                    if (token == null)
                        return NotFound();

                    var item = token.ItemId == 0 ? null : state.Trails.SelectMany(x => x.Items).FirstOrDefault(x => x.Id == token.ItemId);
                    return Results.Json(new
                    {
                        User = token.UserId,
                        Media = token.MediaId,
                        token.AC,
                        token.ACC,
                        token.MinProgress,
                        Completed = item != null && state.IsItemCompleted(token.UserId, item)
                    });
                }
            });

            // ----- Playback stats; reaching the token's minimum completes the trail item it was opened from
            net.MapGet("/media/{id:int}/playbackstats/maximum", (HttpContext context, int id) =>
            {
                var user = CurrentUser(context);
                lock (state.Lock)
                {
                    if (state.Media.All(x => x.MediaId != id))
                        return NotFound();

                    var best = state.PlaybackStats.Where(x => x.UserId == user.UserId && x.MediaId == id).OrderByDescending(x => x.Percentage).ThenByDescending(x => x.Time).FirstOrDefault();
                    return best == null ? JsonNull() : Results.Json(PlaybackStatsDto(context.Request, best, user));
                }
            });

            net.MapPost("/media/{id:int}/playbackstats", async (HttpContext context, int id) =>
            {
                return SavePlaybackStats(context, state, await ReadBody(context.Request), id, null);
            });

            net.MapPut("/media/{id:int}/playbackstats/{statsId:int}", async (HttpContext context, int id, int statsId) =>
            {
                return SavePlaybackStats(context, state, await ReadBody(context.Request), id, statsId);
            });

            // ----- Downloads: the file of a media item, with a media access token
            web.MapGet("/media/download", (HttpContext context) =>
            {
                var mediaId = QueryInt(context.Request, "mediaId");
                var accessToken = QueryString(context.Request, "accessToken");
                lock (state.Lock)
                {
                    var media = state.Media.FirstOrDefault(x => x.MediaId == mediaId);
                    if (media == null)
                        return NotFound();
                    if (!state.MediaTokens.Any(x => x.Token == accessToken && x.MediaId == media.MediaId))
                        return Forbidden();
                    if (!media.AllowDownload)
                        return NotFound();

                    if (media.Upload != null)
                    {
                        var upload = state.Uploads.FirstOrDefault(x => x.Name == media.Upload);
                        return upload == null ? NotFound() : Results.File(upload.Content, upload.ContentType, upload.FileName);
                    }

                    var path = Path.Combine(state.FilesDirectory, media.File ?? "");
                    return File.Exists(path) ? Results.File(path, ContentType(path), media.File) : NotFound();
                }
            });
        }

        private static IResult SavePlaybackStats(HttpContext context, LmsState state, JsonObject body, int mediaId, int? statsId)
        {
            if (body == null)
                return Results.BadRequest();

            var user = CurrentUser(context);
            var accessToken = QueryString(context.Request, "accessToken");
            lock (state.Lock)
            {
                if (state.Media.All(x => x.MediaId != mediaId))
                    return NotFound();

                PlaybackStatsData stats;
                if (statsId == null)
                {
                    stats = new PlaybackStatsData { PlaybackStatsId = state.NextId(state.PlaybackStats, x => x.PlaybackStatsId), UserId = user.UserId, MediaId = mediaId, CreatedOn = DateTime.UtcNow };
                    state.PlaybackStats.Add(stats);
                }
                else
                {
                    stats = state.PlaybackStats.FirstOrDefault(x => x.PlaybackStatsId == statsId && x.MediaId == mediaId && x.UserId == user.UserId);
                    if (stats == null)
                        return NotFound();
                }

                stats.Time = Int(Prop(body, "Time")) ?? stats.Time;
                stats.Percentage = Math.Clamp(Int(Prop(body, "Percentage")) ?? stats.Percentage, 0, 100);
                stats.AccessToken = string.IsNullOrEmpty(accessToken) ? stats.AccessToken : accessToken;

                var token = state.MediaTokens.FirstOrDefault(x => x.Token == stats.AccessToken && x.MediaId == mediaId && x.UserId == user.UserId);
                if (token != null && token.ItemId != 0 && stats.Percentage >= token.MinProgress)
                {
                    var trail = state.Trails.FirstOrDefault(x => x.ClassId == token.ACC);
                    if (trail != null)
                        state.CompleteTrailItem(user.UserId, trail, token.ItemId);
                }
                else if (token != null && token.ItemId != 0)
                {
                    var row = state.GetOrAddUserTrailItem(user.UserId, token.ItemId);
                    row.StartedOn ??= DateTime.UtcNow;
                    row.LastAccess = DateTime.UtcNow;
                    row.Progress = Math.Max(row.Progress, stats.Percentage);
                }

                return Results.Json(PlaybackStatsDto(context.Request, stats, user));
            }
        }

        private static object PlaybackStatsDto(HttpRequest request, PlaybackStatsData stats, UserData user) => new
        {
            stats.PlaybackStatsId,
            stats.MediaId,
            stats.Time,
            stats.Percentage,
            stats.CreatedOn,
            User = UserDto(request, user)
        };

        /// <summary>The category and all its descendants.</summary>
        private static IEnumerable<int> CategoryTree(LmsState state, int categoryId)
        {
            yield return categoryId;
            foreach (var child in state.MediaCategories.Where(x => x.ParentId == categoryId))
                foreach (var id in CategoryTree(state, child.CategoryId))
                    yield return id;
        }

        /// <summary>The user's access token for a media item (one per item, or per trail item it is opened from).</summary>
        internal static MediaTokenData MediaToken(LmsState state, UserData user, int mediaId, TrailData trail = null, TrailItemData item = null)
        {
            var token = state.MediaTokens.FirstOrDefault(x => x.UserId == user.UserId && x.MediaId == mediaId && x.ItemId == (item?.Id ?? 0));
            if (token == null)
            {
                token = new MediaTokenData
                {
                    Token = NewToken(),
                    UserId = user.UserId,
                    MediaId = mediaId,
                    AC = trail?.Id ?? 0,
                    ACC = trail?.ClassId ?? 0,
                    ItemId = item?.Id ?? 0,
                    MinProgress = item == null ? 0 : MediaMinProgress
                };
                state.MediaTokens.Add(token);
            }
            return token;
        }

        private static string MediaPath(HttpRequest request, LmsState state, MediaData media) =>
            media.Upload != null ? UploadUrl(request, media.Upload) : media.File != null ? FileUrl(request, media.File) : Expand(request, state, media.Link);

        private static string ThumbUrl(HttpRequest request, MediaData media) =>
            media.ThumbFile != null ? FileUrl(request, media.ThumbFile) : media.Upload != null ? UploadUrl(request, media.Upload) : FileUrl(request, "thumb-link.png");

        private static JsonObject MediaBasicDto(HttpRequest request, LmsState state, MediaData media, UserData user)
        {
            var type = state.MediaTypes.FirstOrDefault(x => x.MediaTypeId == media.TypeId);
            var token = MediaToken(state, user, media.MediaId);
            var hasFile = media.File != null || media.Upload != null;
            var download = hasFile ? $"{AliasUrl(request, state)}/media/download?mediaId={media.MediaId}&accessToken={token.Token}" : null;
            return new JsonObject
            {
                ["MediaId"] = media.MediaId,
                ["Name"] = media.Name,
                ["TypeIdentifier"] = type?.Name,
                ["MediaPath"] = MediaPath(request, state, media),
                ["ImagePath"] = ThumbUrl(request, media),
                ["DownloadUrl"] = media.AllowDownload ? download : null,
                ["PlayerUrl"] = $"{AliasUrl(request, state)}/media/view/player/{media.MediaId}?accessToken={token.Token}",
                ["ViewUrl"] = download ?? MediaPath(request, state, media),
                ["ThumbUrl"] = ThumbUrl(request, media)
            };
        }

        private static JsonObject MediaDto(HttpRequest request, LmsState state, MediaData media, UserData user)
        {
            var dto = MediaBasicDto(request, state, media, user);
            var type = state.MediaTypes.FirstOrDefault(x => x.MediaTypeId == media.TypeId);
            dto["Description"] = media.Description;
            dto["Type"] = new JsonObject { ["MediaTypeId"] = type?.MediaTypeId ?? 0, ["Name"] = type?.Name ?? "Outros", ["Icon"] = type?.Icon ?? "fa-file-o", ["Text"] = type?.Text ?? "Outros" };
            dto["CreatedOn"] = media.CreatedOn;
            dto["AllowDownload"] = media.AllowDownload;
            dto["ViewCount"] = media.ViewCount;
            dto["CommentsCount"] = state.Comments.Count(x => x.MediaId == media.MediaId);
            dto["Rating"] = media.Rating;
            dto["VisibleOnMedias"] = true;
            dto["InitialDate"] = null;
            dto["FinalDate"] = null;
            dto["Categories"] = new JsonArray(media.CategoryIds.Select(x => state.MediaCategories.FirstOrDefault(c => c.CategoryId == x)).Where(x => x != null)
                .Select(x => (JsonNode)new JsonObject { ["Id"] = x.CategoryId, ["Text"] = x.Name }).ToArray());
            dto["Segments"] = new JsonArray(media.SegmentIds.Select(x => state.Segments.FirstOrDefault(s => s.SegmentId == x)).Where(x => x != null)
                .Select(x => (JsonNode)new JsonObject { ["Id"] = x.SegmentId, ["Text"] = x.Name }).ToArray());
            return dto;
        }

        private static object CommentDto(HttpRequest request, LmsState state, CommentData comment, UserData user) => new
        {
            comment.CommentId,
            comment.MediaId,
            comment.Text,
            LikesCount = comment.LikedBy.Count,
            comment.CreatedOn,
            CurrentUserLiked = comment.LikedBy.Contains(user.UserId),
            Author = UserDto(request, state.FindUser(comment.UserId))
        };
    }
}
