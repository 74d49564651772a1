// Stand-in for the learning platform's server: the notifications sent to the user (list, search,
// unread count, read and delete).
namespace LmsServer
{
    public static partial class Program
    {
        private static void MapNotifications(WebApplication app, LmsState state)
        {
            var net = app.MapGroup("/api/{alias}").RequireAlias(state).RequireSession(state);

            net.MapGet("/notification/sent/{id:long}", (HttpContext context, long id) =>
            {
                lock (state.Lock)
                {
                    var notification = FindNotification(state, CurrentUser(context), id);
                    return notification == null ? NotFound() : Results.Json(NotificationDto(context.Request, state, notification));
                }
            });

            // term filters title and text; since keeps those created from then on; unread those not read;
            // pageSize 0 answers the count only.
            net.MapGet("/notification/sent", (HttpContext context) =>
            {
                var request = context.Request;
                var term = QueryString(request, "term");
                var since = DateTime.TryParse(QueryString(request, "since"), null, System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal, out var s) ? s : (DateTime?)null;
                var unread = QueryBool(request, "unread") ?? false;
                var page = QueryInt(request, "page") ?? 0;
                var pageSize = QueryInt(request, "pageSize") ?? 0;
                var user = CurrentUser(context);

                lock (state.Lock)
                {
                    var items = state.Notifications
                        .Where(x => x.UserId == user.UserId && !x.Deleted)
                        .Where(x => !unread || x.ReadOn == null)
                        .Where(x => since == null || x.CreatedOn >= since)
                        .Where(x => Matches(term, x.Title, x.Text))
                        .OrderByDescending(x => x.CreatedOn)
                        .Select(x => NotificationDto(request, state, x));
                    return Results.Json(Paging(items, page, pageSize));
                }
            });

            net.MapPost("/notification/sent/{id:long}/read", async (HttpContext context, long id) =>
            {
                var body = await ReadBody(context.Request);
                lock (state.Lock)
                {
                    var notification = FindNotification(state, CurrentUser(context), id);
                    if (notification == null)
                        return NotFound();

                    notification.ReadOn ??= DateTime.UtcNow;
                    notification.UpdatedOn = DateTime.UtcNow;
                    notification.History.Add($"read:{Str(Prop(body, "Origin"))}");
                    return Results.Json("");
                }
            });

            net.MapDelete("/notification/sent/{id:long}", async (HttpContext context, long id) =>
            {
                var body = await ReadBody(context.Request);
                lock (state.Lock)
                {
                    var notification = FindNotification(state, CurrentUser(context), id);
                    if (notification == null)
                        return NotFound();

                    notification.Deleted = true;
                    notification.UpdatedOn = DateTime.UtcNow;
                    notification.History.Add($"delete:{Str(Prop(body, "Origin"))}");
                    return Results.Json("");
                }
            });
        }

        private static NotificationData FindNotification(LmsState state, UserData user, long id) =>
            state.Notifications.FirstOrDefault(x => x.NotificationSentId == id && x.UserId == user.UserId && !x.Deleted);

        private static object NotificationDto(HttpRequest request, LmsState state, NotificationData notification) => new
        {
            notification.NotificationSentId,
            notification.Deleted,
            notification.ReadOn,
            notification.CreatedOn,
            notification.UpdatedOn,
            Notification = new
            {
                notification.NotificationId,
                notification.Title,
                notification.Text,
                HtmlText = $"<p>{System.Net.WebUtility.HtmlEncode(notification.Text)}</p>",
                ReducedText = notification.Text.Length > 60 ? notification.Text.Substring(0, 57) + "..." : notification.Text,
                notification.Target,
                notification.CreatedOn,
                Url = Expand(request, state, notification.Url)
            },
            TargetUser = UserDto(request, state.FindUser(notification.UserId))
        };
    }
}
