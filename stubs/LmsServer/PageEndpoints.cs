// Stand-in for the learning platform's server: the web pages the app opens in its web views
// (home, news, search, classroom, trail activities, the media player), as plain HTML.
using System.Net;
using System.Text;

namespace LmsServer
{
    public static partial class Program
    {
        private static void MapPages(WebApplication app, LmsState state)
        {
            var web = app.MapGroup("/lms/{alias}").RequireAlias(state);

            app.MapGet("/App/Student/Search", (HttpRequest request) =>
            {
                var term = QueryString(request, "term") ?? "";
                lock (state.Lock)
                {
                    var user = state.FindSessionUser(request.Cookies[SessionCookie]);
                    if (user == null)
                        return Page("Pesquisa", "<p>Entre na plataforma para pesquisar.</p>");

                    var html = new StringBuilder($"<p>Resultados para <b>{WebUtility.HtmlEncode(term)}</b></p><ul>");
                    foreach (var course in state.Courses.Where(x => !string.IsNullOrWhiteSpace(term) && Matches(term, x.Name, x.Description)))
                        html.Append($"<li class=\"course\"><a href=\"{Base(request)}/App/Student/Training/CourseDetail?hash={Uri.EscapeDataString(BuildHash(new Dictionary<string, int> { ["legacyCourseId"] = course.Id, ["legacyClassId"] = course.ClassId }))}\">{WebUtility.HtmlEncode(course.Name)}</a></li>");
                    foreach (var trail in state.Trails.Where(x => !string.IsNullOrWhiteSpace(term) && Matches(term, x.Name, x.Description)))
                        html.Append($"<li class=\"trail\"><a href=\"{Base(request)}/App/Student/Training/TrailDetail?hash={Uri.EscapeDataString(BuildHash(new Dictionary<string, int> { ["classId"] = trail.ClassId }))}\">{WebUtility.HtmlEncode(trail.Name)}</a></li>");
                    foreach (var media in state.Media.Where(x => !string.IsNullOrWhiteSpace(term) && Matches(term, x.Name, x.Description)))
                        html.Append($"<li class=\"media\"><a href=\"{AliasUrl(request, state)}/media/view/modal/{media.MediaId}\">{WebUtility.HtmlEncode(media.Name)}</a></li>");
                    html.Append("</ul>");
                    return Page("Pesquisa", html.ToString());
                }
            });

            app.MapGet("/App/Student/Training/Classroom/{courseId:int}/{classId:int}", (HttpRequest request, int courseId, int classId) =>
            {
                lock (state.Lock)
                {
                    var user = state.FindSessionUser(request.Cookies[SessionCookie]);
                    var course = FindCourse(state, courseId, classId);
                    if (course == null)
                        return NotFound();
                    if (user == null || state.FindUserTraining(user.UserId, course.Id)?.Status != StatusRegistered)
                        return Forbidden();

                    // Opening a topic of an online course counts as an access and completes it.
                    var topic = course.Topics.FirstOrDefault(x => x.Id == QueryInt(request, "topic"));
                    if (topic != null && course.Type == 2)
                    {
                        var row = state.UserTopics.FirstOrDefault(x => x.UserId == user.UserId && x.TopicId == topic.Id);
                        if (row == null)
                            state.UserTopics.Add(row = new UserTopicData { UserId = user.UserId, TopicId = topic.Id });
                        row.AccessCount++;
                        row.StartedOn ??= DateTime.UtcNow;
                        row.FinishedOn ??= DateTime.UtcNow;
                        row.Completed = true;
                        state.UpdateCourseProgress(user.UserId, course);
                    }

                    var topics = string.Join("", course.Topics.Select(x => $"<li>{WebUtility.HtmlEncode(x.Name)}</li>"));
                    return Page(course.Name, $"<p>{WebUtility.HtmlEncode(course.ClassName)}</p><ol>{topics}</ol>");
                }
            });

            app.MapGet("/App/Student/{**path}", (HttpRequest request, string path) =>
            {
                lock (state.Lock)
                {
                    var user = state.FindSessionUser(request.Cookies[SessionCookie]);
                    var menu = state.Menu.FirstOrDefault(x => new Uri(Expand(request, state, x.Url)).AbsolutePath.TrimEnd('/').Equals(request.Path.Value.TrimEnd('/'), StringComparison.OrdinalIgnoreCase));
                    var title = menu?.Text ?? path.Split('/').Last();
                    var greeting = user == null ? "<p>Entre na plataforma para continuar.</p>" : $"<p>Olá, {WebUtility.HtmlEncode(user.Name)}.</p>";
                    return Page(title, greeting + $"<p>{WebUtility.HtmlEncode(state.Platform.Name)}</p>");
                }
            });

            web.MapGet("/media", (HttpRequest request) =>
            {
                lock (state.Lock)
                {
                    var items = string.Join("", state.Media.Select(x => $"<li><a href=\"{AliasUrl(request, state)}/media/view/modal/{x.MediaId}\">{WebUtility.HtmlEncode(x.Name)}</a></li>"));
                    return Page("Mídia digital", $"<ul>{items}</ul>");
                }
            });

            web.MapGet("/media/view/{kind}/{id:int}", (HttpRequest request, string kind, int id) =>
            {
                var accessToken = QueryString(request, "accessToken");
                lock (state.Lock)
                {
                    var media = state.Media.FirstOrDefault(x => x.MediaId == id);
                    if (media == null || (kind != "modal" && kind != "player"))
                        return NotFound();

                    var user = state.FindSessionUser(request.Cookies[SessionCookie]);
                    var token = state.MediaTokens.FirstOrDefault(x => x.Token == accessToken && x.MediaId == id);
                    if (user == null && token == null)
                        return Forbidden();

                    var path = MediaPath(request, state, media);
                    var type = state.MediaTypes.FirstOrDefault(x => x.MediaTypeId == media.TypeId)?.Name;
                    var content = type == "Vídeo" ? $"<video controls src=\"{path}\"></video>"
                        : type == "Áudio" ? $"<audio controls src=\"{path}\"></audio>"
                        : type == "Imagem" ? $"<img src=\"{path}\" />"
                        : $"<a href=\"{path}\">{WebUtility.HtmlEncode(media.Name)}</a>";
                    return Page(media.Name, $"<p>{WebUtility.HtmlEncode(media.Description)}</p>{content}");
                }
            });
        }

        private static IResult Page(string title, string body) =>
            Results.Content($"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{WebUtility.HtmlEncode(title)}</title></head><body><h1>{WebUtility.HtmlEncode(title)}</h1>{body}</body></html>", "text/html; charset=utf-8");
    }
}
