// Stand-in for the learning platform's server: trainings (online and in-class courses, trails),
// categories, enrolment, course detail, trail steps and items, classes and attendance.
using System.Text;
using System.Text.Json.Nodes;

namespace LmsServer
{
    public static partial class Program
    {
        // TrainingStatus: Registered = 2, WaitingApproval = 4, WaitingRegister = 6.
        // TrainingProgressStatus: WaitingRegister = 1, WaitingApproval = 2, Approved = 3, Completed = 4,
        // NotStarted = 6, InProgress = 7.
        private const int StatusRegistered = 2, StatusWaitingApproval = 4, StatusWaitingRegister = 6;
        private const int ProgressWaitingRegister = 1, ProgressWaitingApproval = 2, ProgressCompleted = 4, ProgressNotStarted = 6, ProgressInProgress = 7;
        private const int TrailItemCourse = 1, TrailItemInformal = 3, TrailItemMedia = 6;

        private static void MapTraining(WebApplication app, LmsState state)
        {
            var legacy = app.MapGroup("/app/api").RequireSession(state);
            var net = app.MapGroup("/api/{alias}").RequireAlias(state).RequireSession(state);

            // ----- Categories of the trainings of one type
            legacy.MapPost("/training/activityGroup/getStudentGroups", async (HttpContext context) =>
            {
                var body = await ReadBody(context.Request);
                var type = Int(Prop(body, "Type")) ?? 0;

                lock (state.Lock)
                {
                    var used = type == 3
                        ? state.Trails.Select(x => x.CategoryId)
                        : state.Courses.Where(x => x.Type == type).Select(x => x.CategoryId);
                    var categories = state.TrainingCategories.Where(x => used.Contains(x.Id)).Select(x => new { x.Id, x.Name }).ToList();
                    return Results.Json(Paging(categories, 0, categories.Count));
                }
            });

            // ----- Training list: filtered by type, text, category, status and progress, paged (page is 1-based)
            legacy.MapPost("/training/training/getTrainings", async (HttpContext context) =>
            {
                var body = await ReadBody(context.Request);
                var type = Int(Prop(body, "typeId")) ?? 0;
                var text = Str(Prop(body, "textFilter")) ?? "";
                var category = Int(Prop(body, "categoryId")) ?? 0;
                var status = Int(Prop(body, "statusId"));
                var progress = Int(Prop(body, "progressStatusId"));
                var page = Int(Prop(body, "page")) ?? 1;
                var pageSize = Int(Prop(body, "pageSize")) ?? 10;
                var user = CurrentUser(context);

                lock (state.Lock)
                {
                    var all = type == 3
                        ? state.Trails.Where(x => category == 0 || x.CategoryId == category)
                            .Where(x => Matches(text, x.Name, x.Description))
                            .Select(x => TrailDto(context.Request, state, x, user, false))
                        : state.Courses.Where(x => x.Type == type && (category == 0 || x.CategoryId == category))
                            .Where(x => Matches(text, x.Name, x.Description))
                            .Select(x => CourseDto(context.Request, state, x, user, false));

                    var filtered = all.Where(x => (status == null || (int)x["Status"] == status) && (progress == null || (int)x["ProgressStatus"] == progress));
                    return Results.Json(Paging(filtered, page - 1, pageSize));
                }
            });

            // ----- Trail enrolment
            legacy.MapPost("/training/activityCollectionForStudents/saveRegistration", async (HttpContext context) =>
            {
                var data = Prop(await ReadBody(context.Request), "Data");
                lock (state.Lock)
                {
                    var trail = state.Trails.FirstOrDefault(x => x.Id == Int(Prop(data, "ActivityCollectionId")) && x.ClassId == Int(Prop(data, "ActivityCollectionClassId")));
                    if (trail == null)
                        return NotFound();
                    return Results.Json(Enrol(state, CurrentUser(context), trail.Id, trail.ClassId, false));
                }
            });

            legacy.MapPost("/training/activityCollectionForStudents/deleteRegistration", async (HttpContext context) =>
            {
                var data = Prop(await ReadBody(context.Request), "Data");
                lock (state.Lock)
                {
                    var trail = state.Trails.FirstOrDefault(x => x.Id == Int(Prop(data, "ActivityCollectionId")) && x.ClassId == Int(Prop(data, "ActivityCollectionClassId")));
                    if (trail == null)
                        return NotFound();
                    return Results.Json(Unenrol(state, CurrentUser(context), trail.Id, trail.ClassId));
                }
            });

            // ----- Course enrolment (the class is optional: PreInscriptionType "course" sends none)
            legacy.MapPost("/training/activityForStudents/saveRegistration", async (HttpContext context) =>
            {
                var data = Prop(await ReadBody(context.Request), "Data");
                lock (state.Lock)
                {
                    var course = FindCourse(state, Int(Prop(data, "ActivityId")), Int(Prop(data, "ActivityClassId")));
                    if (course == null)
                        return NotFound();
                    // A course with a waiting queue (HasQueue) puts the enrolment on hold like one needing approval.
                    var onHold = course.RequiresApproval || (Bool(Prop(data, "HasQueue")) ?? false);
                    return Results.Json(Enrol(state, CurrentUser(context), course.Id, course.ClassId, onHold));
                }
            });

            legacy.MapPost("/training/activityForStudents/deleteRegistration", async (HttpContext context) =>
            {
                var data = Prop(await ReadBody(context.Request), "Data");
                lock (state.Lock)
                {
                    var course = FindCourse(state, Int(Prop(data, "ActivityId")), Int(Prop(data, "ActivityClassId")));
                    if (course == null)
                        return NotFound();
                    return Results.Json(Unenrol(state, CurrentUser(context), course.Id, course.ClassId));
                }
            });

            // ----- Course detail
            legacy.MapPost("/training/activityForStudents/getActivity", async (HttpContext context) =>
            {
                var data = Prop(await ReadBody(context.Request), "Data");
                lock (state.Lock)
                {
                    var course = FindCourse(state, Int(Prop(data, "ActivityId")), Int(Prop(data, "ActivityClassId")));
                    return course == null ? NotFound() : Results.Json(CourseDto(context.Request, state, course, CurrentUser(context), true));
                }
            });

            // ----- Classes and attendance (LMS.Net ids)
            net.MapGet("/training/class", (HttpContext context) =>
            {
                var legacyClassId = QueryInt(context.Request, "classId");
                lock (state.Lock)
                {
                    var course = state.Courses.FirstOrDefault(x => x.ClassId == legacyClassId && x.NetClassId != 0);
                    return course == null ? NotFound() : Results.Json(new { ClassId = course.NetClassId, SystemLegacyId = course.ClassId, Name = course.ClassName });
                }
            });

            net.MapMethods("/training/class/{classId:int}/topic/{topicId:int}/attendance", new[] { "PATCH" }, (HttpContext context, int classId, int topicId) =>
            {
                var user = CurrentUser(context);
                lock (state.Lock)
                {
                    var course = state.Courses.FirstOrDefault(x => x.NetClassId == classId && x.NetClassId != 0);
                    if (course == null)
                        return Results.Json(new { Status = 1, Message = $"Turma {classId} não encontrada." });

                    var topic = course.Topics.FirstOrDefault(x => x.Id == topicId);
                    if (topic == null)
                        return Results.Json(new { Status = 1, Message = $"Aula {topicId} não encontrada na turma {course.ClassName}." });

                    var enrolment = state.FindUserTraining(user.UserId, course.Id);
                    if (enrolment == null || enrolment.Status != StatusRegistered)
                        return Results.Json(new { Status = 1, Message = $"Você não está inscrito em {course.Name}." });

                    if (state.Attendance.Any(x => x.UserId == user.UserId && x.ClassId == classId && x.TopicId == topicId))
                        return Results.Json(new { Status = 1, Message = $"A presença em {topic.Name} já foi registrada." });

                    var now = DateTime.UtcNow;
                    state.Attendance.Add(new AttendanceData { UserId = user.UserId, ClassId = classId, TopicId = topicId });
                    var row = state.UserTopics.FirstOrDefault(x => x.UserId == user.UserId && x.TopicId == topicId);
                    if (row == null)
                        state.UserTopics.Add(row = new UserTopicData { UserId = user.UserId, TopicId = topicId });
                    row.Completed = true;
                    row.AccessCount++;
                    row.StartedOn ??= now;
                    row.FinishedOn = now;
                    state.UpdateCourseProgress(user.UserId, course);

                    return Results.Json(new { Status = 0, Message = $"{course.Name} - {course.ClassName} - {topic.Name}" });
                }
            });

            // ----- Trail detail and progress (by trail class)
            net.MapGet("/training/trail/class/{classId:int}", (HttpContext context, int classId) =>
            {
                lock (state.Lock)
                {
                    var trail = state.FindTrailByClass(classId);
                    return trail == null ? NotFound() : Results.Json(TrailDto(context.Request, state, trail, CurrentUser(context), true));
                }
            });

            net.MapGet("/training/trail/class/{classId:int}/progress", (HttpContext context, int classId) =>
            {
                lock (state.Lock)
                {
                    var trail = state.FindTrailByClass(classId);
                    if (trail == null)
                        return NotFound();
                    return Results.Json((int)(state.FindUserTraining(CurrentUser(context).UserId, trail.Id)?.Progress ?? 0));
                }
            });

            // ----- Hashes in "Panel/Details" links: base64 of "key=value;key=value"
            net.MapGet("/training/trail/hash", (HttpContext context) =>
            {
                var values = ParseHash(QueryString(context.Request, "hash"));
                return values == null ? NotFound() : Results.Json(values);
            });

            // ----- Trail items
            net.MapGet("/training/trail/class/{classId:int}/item", (HttpContext context, int classId) =>
            {
                var stepId = QueryInt(context.Request, "stepId");
                var page = QueryInt(context.Request, "page") ?? 0;
                var count = QueryInt(context.Request, "pageSize") ?? 10;
                lock (state.Lock)
                {
                    var trail = state.FindTrailByClass(classId);
                    if (trail == null || (stepId != null && trail.Steps.All(x => x.Id != stepId)))
                        return NotFound();

                    var items = trail.Items.Where(x => stepId == null || x.StepId == stepId)
                        .Select(x => TrailItemDto(context.Request, state, trail, x, CurrentUser(context)));
                    return Results.Json(Paging(items, page, count));
                }
            });

            net.MapGet("/training/trail/class/{classId:int}/item/ids", (HttpContext context, int classId) =>
            {
                lock (state.Lock)
                {
                    var trail = state.FindTrailByClass(classId);
                    return trail == null ? NotFound() : Results.Json(trail.Items.Select(x => x.Id).ToList());
                }
            });

            net.MapGet("/training/trail/class/{classId:int}/item/latest", (HttpContext context, int classId) =>
            {
                var user = CurrentUser(context);
                lock (state.Lock)
                {
                    var trail = state.FindTrailByClass(classId);
                    if (trail == null)
                        return NotFound();

                    var latest = trail.Items.Select(x => new { x.Id, Row = state.FindUserTrailItem(user.UserId, x.Id) })
                        .Where(x => x.Row?.LastAccess != null)
                        .OrderByDescending(x => x.Row.LastAccess)
                        .FirstOrDefault();
                    // None opened yet: the trail starts at its first item.
                    return Results.Json(latest?.Id ?? trail.Items.FirstOrDefault()?.Id ?? 0);
                }
            });

            net.MapGet("/training/trail/class/{classId:int}/item/{itemId:int}", (HttpContext context, int classId, int itemId) =>
            {
                lock (state.Lock)
                {
                    var (trail, item) = FindTrailItem(state, classId, itemId);
                    return item == null ? NotFound() : Results.Json(TrailItemAccessDto(context.Request, state, trail, item, CurrentUser(context)));
                }
            });

            net.MapGet("/training/trail/class/{classId:int}/item/{itemId:int}/unauthorized", (HttpContext context, int classId, int itemId) =>
            {
                lock (state.Lock)
                {
                    var (trail, item) = FindTrailItem(state, classId, itemId);
                    return item == null ? NotFound() : Results.Json(UnauthorizedMessage(state, trail, item, CurrentUser(context)));
                }
            });

            net.MapGet("/training/trail/class/{classId:int}/item/{itemId:int}/completed", (HttpContext context, int classId, int itemId) =>
            {
                lock (state.Lock)
                {
                    var (trail, item) = FindTrailItem(state, classId, itemId);
                    return item == null ? NotFound() : Results.Json(state.IsItemCompleted(CurrentUser(context).UserId, item));
                }
            });

            net.MapMethods("/training/trail/{trailId:int}/class/{classId:int}/item/{itemId:int}/complete", new[] { "PATCH" }, (HttpContext context, int trailId, int classId, int itemId) =>
            {
                var user = CurrentUser(context);
                lock (state.Lock)
                {
                    var (trail, item) = FindTrailItem(state, classId, itemId);
                    if (item == null || trail.Id != trailId || item.Type != TrailItemInformal)
                        return NotFound();
                    if (!string.IsNullOrEmpty(UnauthorizedMessage(state, trail, item, user)))
                        return Results.Json(false);

                    state.CompleteTrailItem(user.UserId, trail, item.Id);
                    return Results.Json(true);
                }
            });

            net.MapMethods("/training/trail/{trailId:int}/class/{classId:int}/item/{itemId:int}/access", new[] { "PATCH" }, (HttpContext context, int trailId, int classId, int itemId) =>
            {
                var user = CurrentUser(context);
                lock (state.Lock)
                {
                    var (trail, item) = FindTrailItem(state, classId, itemId);
                    if (item == null || trail.Id != trailId)
                        return NotFound();
                    if (!string.IsNullOrEmpty(UnauthorizedMessage(state, trail, item, user)))
                        return Results.Json(false);

                    var row = state.GetOrAddUserTrailItem(user.UserId, item.Id);
                    row.StartedOn ??= DateTime.UtcNow;
                    row.LastAccess = DateTime.UtcNow;
                    // A web item (no media, course or informal content) is done once opened.
                    if (item.Type != TrailItemMedia && item.Type != TrailItemCourse && item.Type != TrailItemInformal)
                        state.CompleteTrailItem(user.UserId, trail, item.Id);
                    else
                        state.UpdateTrailProgress(user.UserId, trail);
                    return Results.Json(true);
                }
            });
        }

        private static bool Matches(string text, params string[] values) =>
            string.IsNullOrWhiteSpace(text) || values.Any(x => x != null && x.Contains(text.Trim(), StringComparison.OrdinalIgnoreCase));

        private static CourseData FindCourse(LmsState state, int? courseId, int? classId) =>
            state.Courses.FirstOrDefault(x => x.Id == courseId && (classId == null || classId == 0 || x.ClassId == classId));

        private static (TrailData, TrailItemData) FindTrailItem(LmsState state, int classId, int itemId)
        {
            var trail = state.FindTrailByClass(classId);
            return (trail, trail?.Items.FirstOrDefault(x => x.Id == itemId));
        }

        /// <summary>
        /// Enrols the user: straight in, or waiting for approval when the training asks for it.
        /// The answer holds "error" as the client reads it.
        /// </summary>
        private static Dictionary<string, string> Enrol(LmsState state, UserData user, int trainingId, int classId, bool requiresApproval)
        {
            var row = state.FindUserTraining(user.UserId, trainingId);
            if (row != null)
                return new Dictionary<string, string> { ["error"] = "true", ["message"] = "Você já está inscrito." };

            state.UserTrainings.Add(new UserTrainingData
            {
                UserId = user.UserId,
                TrainingId = trainingId,
                Status = requiresApproval ? StatusWaitingApproval : StatusRegistered,
                ProgressStatus = requiresApproval ? ProgressWaitingApproval : ProgressNotStarted
            });
            state.EnrolmentEvents.Add(new EnrolmentEventData { UserId = user.UserId, TrainingId = trainingId, ClassId = classId, Action = "save", On = DateTime.UtcNow });
            return new Dictionary<string, string> { ["error"] = "false", ["message"] = requiresApproval ? "Inscrição aguardando aprovação." : "Inscrição realizada." };
        }

        private static Dictionary<string, string> Unenrol(LmsState state, UserData user, int trainingId, int classId)
        {
            var row = state.FindUserTraining(user.UserId, trainingId);
            if (row == null)
                return new Dictionary<string, string> { ["error"] = "true", ["message"] = "Você não está inscrito." };

            state.UserTrainings.Remove(row);
            state.EnrolmentEvents.Add(new EnrolmentEventData { UserId = user.UserId, TrainingId = trainingId, ClassId = classId, Action = "delete", On = DateTime.UtcNow });
            return new Dictionary<string, string> { ["error"] = "false", ["message"] = "Inscrição cancelada." };
        }

        private static void FillProgress(JsonObject dto, UserTrainingData row, bool accessibleWhenRegistered)
        {
            dto["Status"] = row?.Status ?? StatusWaitingRegister;
            dto["ProgressStatus"] = row?.ProgressStatus ?? ProgressWaitingRegister;
            dto["Progress"] = row?.Progress ?? 0;
            dto["Score"] = row?.Score;
            dto["StartedOn"] = row?.StartedOn;
            dto["FinishedOn"] = row?.FinishedOn;
            dto["IsAccessible"] = row?.Status == StatusRegistered && accessibleWhenRegistered;
        }

        /// <summary>TrainingDTO (list) or TrainingCourseDTO (detail) of a course for the user.</summary>
        private static JsonObject CourseDto(HttpRequest request, LmsState state, CourseData course, UserData user, bool detail)
        {
            var pending = course.PrerequisiteIds.Where(x => !state.IsDone(user.UserId, x)).ToList();
            var dto = new JsonObject
            {
                ["Id"] = course.Id,
                ["Name"] = course.Name,
                ["Description"] = course.Description,
                ["Type"] = course.Type,
                ["ClassId"] = course.ClassId,
                ["ClassName"] = course.ClassName,
                ["ImageUrl"] = FileUrl(request, course.ImageFile),
                ["Rating"] = course.Rating,
                ["OthersResources"] = new JsonArray(course.Resources.Select(x => (JsonNode)new JsonObject { ["Name"] = x.Name, ["Link"] = FileUrl(request, x.File) }).ToArray())
            };
            FillProgress(dto, state.FindUserTraining(user.UserId, course.Id), pending.Count == 0);

            if (detail)
            {
                dto["PreInscriptionType"] = course.PreInscriptionType;
                dto["IsWaitingQueue"] = course.IsWaitingQueue;
                dto["ClassroomUrl"] = $"{Base(request)}/App/Student/Training/Classroom/{course.Id}/{course.ClassId}";
                dto["Topics"] = new JsonArray(course.Topics.Select(x => (JsonNode)TopicDto(state, course, x, user, (bool)dto["IsAccessible"])).ToArray());
                dto["Prerequisites"] = new JsonArray(pending.Select(x => state.Courses.FirstOrDefault(c => c.Id == x)).Where(x => x != null)
                    .Select(x => (JsonNode)new JsonObject { ["Id"] = x.Id, ["Name"] = x.Name, ["Rules"] = "Concluir o curso" }).ToArray());
            }

            return dto;
        }

        private static JsonObject TopicDto(LmsState state, CourseData course, NamedData topic, UserData user, bool accessible)
        {
            var row = state.UserTopics.FirstOrDefault(x => x.UserId == user.UserId && x.TopicId == topic.Id);
            var attended = state.Attendance.Any(x => x.UserId == user.UserId && x.ClassId == course.NetClassId && x.TopicId == topic.Id);
            // TrainingCourseTopicAvailabilityStatus: NotRestricted = 1, Concluded = 6, Present = 7.
            var finishedStatus = attended ? 7 : row?.Completed == true ? 6 : 1;
            return new JsonObject
            {
                ["Id"] = topic.Id,
                ["Name"] = topic.Name,
                ["HasChild"] = false,
                ["IsAccessible"] = accessible,
                ["ProgressStatus"] = attended ? "Presente" : row?.Completed == true ? "Concluído" : row?.StartedOn != null ? "Em andamento" : "Não iniciado",
                ["StartedOn"] = row?.StartedOn,
                ["StartedOnStatusTopic"] = 1,
                ["FinishedOn"] = row?.FinishedOn,
                ["FinishedOnStatusTopic"] = finishedStatus,
                ["AccessTime"] = row == null ? "00:00" : $"00:{Math.Min(59, row.AccessCount * 10):00}",
                ["AccessCount"] = row?.AccessCount ?? 0
            };
        }

        /// <summary>TrainingDTO (list) or TrainingTrailDTO (detail) of a trail for the user.</summary>
        private static JsonObject TrailDto(HttpRequest request, LmsState state, TrailData trail, UserData user, bool detail)
        {
            var prerequisites = trail.PrerequisiteTrailIds.Select(x => state.Trails.FirstOrDefault(t => t.Id == x)).Where(x => x != null).ToList();
            var allDone = prerequisites.All(x => state.IsDone(user.UserId, x.Id));
            var dto = new JsonObject
            {
                ["Id"] = trail.Id,
                ["Name"] = trail.Name,
                ["Description"] = trail.Description,
                ["Type"] = 3,
                ["ClassId"] = trail.ClassId,
                ["ClassName"] = trail.ClassName,
                ["ImageUrl"] = FileUrl(request, trail.ImageFile),
                ["Rating"] = trail.Rating,
                ["OthersResources"] = new JsonArray()
            };
            FillProgress(dto, state.FindUserTraining(user.UserId, trail.Id), allDone);

            if (detail)
            {
                dto["TotalItems"] = trail.Items.Count();
                dto["Steps"] = new JsonArray(trail.Steps.Select(step =>
                {
                    var done = step.Items.Count(x => state.IsItemCompleted(user.UserId, x));
                    return (JsonNode)new JsonObject
                    {
                        ["Id"] = step.Id,
                        ["Name"] = step.Name,
                        ["Progress"] = step.Items.Count == 0 ? 0 : Math.Round(100.0 * done / step.Items.Count),
                        ["ProgressStatus"] = done == step.Items.Count && done > 0 ? ProgressCompleted : done > 0 ? ProgressInProgress : ProgressNotStarted,
                        ["TotalItems"] = step.Items.Count
                    };
                }).ToArray());
                dto["Prerequisites"] = prerequisites.Count == 0 ? null : new JsonObject
                {
                    ["IsAllPrerequisitesDone"] = allDone,
                    ["PrerequisitesStates"] = new JsonArray(prerequisites.Select(x => (JsonNode)new JsonObject
                    {
                        ["IsPrerequisiteDone"] = state.IsDone(user.UserId, x.Id),
                        ["PrerequisiteName"] = x.Name,
                        ["PrerequisiteState"] = state.FindUserTraining(user.UserId, x.Id)?.ProgressStatus ?? ProgressWaitingRegister,
                        ["PrerequisiteClassId"] = state.FindUserTraining(user.UserId, x.Id) == null ? 0 : x.ClassId,
                        ["PrerequisiteClassName"] = x.ClassName
                    }).ToArray())
                };
            }

            return dto;
        }

        /// <summary>"" when the user may open the item; otherwise why not.</summary>
        private static string UnauthorizedMessage(LmsState state, TrailData trail, TrailItemData item, UserData user)
        {
            var enrolment = state.FindUserTraining(user.UserId, trail.Id);
            if (enrolment == null || enrolment.Status != StatusRegistered)
                return $"Inscreva-se na trilha {trail.Name} para acessar este item.";

            var pendingTrail = trail.PrerequisiteTrailIds.Where(x => !state.IsDone(user.UserId, x)).Select(x => state.Trails.FirstOrDefault(t => t.Id == x)?.Name).ToList();
            if (pendingTrail.Count > 0)
                return "Conclua antes: " + string.Join(", ", pendingTrail) + ".";

            var pendingItems = item.PrerequisiteItemIds.Select(x => trail.Items.FirstOrDefault(i => i.Id == x)).Where(x => x != null && !state.IsItemCompleted(user.UserId, x)).Select(x => x.Name).ToList();
            if (pendingItems.Count > 0)
                return "Conclua antes: " + string.Join(", ", pendingItems) + ".";

            return "";
        }

        private static JsonObject TrailItemDto(HttpRequest request, LmsState state, TrailData trail, TrailItemData item, UserData user)
        {
            var row = state.FindUserTrailItem(user.UserId, item.Id);
            var completed = state.IsItemCompleted(user.UserId, item);
            var media = item.MediaId == null ? null : state.Media.FirstOrDefault(x => x.MediaId == item.MediaId);
            var mediaType = media == null ? null : state.MediaTypes.FirstOrDefault(x => x.MediaTypeId == media.TypeId);
            return new JsonObject
            {
                ["Id"] = item.Id,
                ["StepId"] = item.StepId,
                ["LmsEnterpriseId"] = item.MediaId ?? item.CourseId ?? 0,
                ["Name"] = item.Name,
                ["Description"] = item.Description,
                ["ImageUrl"] = media != null ? FileUrl(request, media.ThumbFile) : FileUrl(request, "item.png"),
                ["Type"] = item.Type,
                ["Offset"] = item.Offset,
                ["StartedOn"] = row?.StartedOn,
                ["FinishedOn"] = completed ? row?.FinishedOn ?? state.FindUserTraining(user.UserId, item.CourseId ?? 0)?.FinishedOn : null,
                ["IsAccessible"] = UnauthorizedMessage(state, trail, item, user) == "",
                ["Prerequisites"] = new JsonArray(item.PrerequisiteItemIds.Select(x => trail.Items.FirstOrDefault(i => i.Id == x)).Where(x => x != null).Select(x => (JsonNode)new JsonObject
                {
                    ["Id"] = x.Id,
                    ["Name"] = x.Name,
                    ["Concluded"] = state.IsItemCompleted(user.UserId, x),
                    ["Approved"] = state.IsItemCompleted(user.UserId, x),
                    ["Type"] = item.PrerequisiteType
                }).ToArray()),
                ["ProgressStatus"] = completed ? ProgressCompleted : row?.StartedOn != null ? ProgressInProgress : ProgressNotStarted,
                ["Progress"] = completed ? 100 : row?.Progress ?? 0,
                ["Score"] = 0,
                ["Workload"] = item.Workload,
                ["InformalItemType"] = item.Informal?.Type,
                ["DigitalMediaAttr"] = mediaType == null ? null : new JsonObject { ["icon"] = mediaType.Icon, ["type"] = mediaType.Name }
            };
        }

        /// <summary>TrainingTrailItemAccessDTO: where the app opens the item and what it hands the page.</summary>
        private static JsonObject TrailItemAccessDto(HttpRequest request, LmsState state, TrailData trail, TrailItemData item, UserData user)
        {
            var dto = new JsonObject
            {
                ["Id"] = item.Id,
                ["ClassId"] = trail.ClassId,
                ["Type"] = item.Type,
                ["Offset"] = item.Offset
            };

            if (item.Type == TrailItemMedia && item.MediaId != null)
            {
                var token = MediaToken(state, user, item.MediaId.Value, trail, item);
                dto["UrlAccess"] = $"{AliasUrl(request, state)}/media/view/modal/{item.MediaId}?accessToken={token.Token}";
                dto["Data"] = new JsonObject { ["id"] = item.MediaId, ["accessToken"] = token.Token };
            }
            else if (item.Type == TrailItemCourse && item.CourseId != null)
            {
                var course = state.Courses.First(x => x.Id == item.CourseId);
                dto["UrlAccess"] = $"{Base(request)}/App/Student/Training/CourseDetail?CodCurso={course.Id}&CodTurma={course.ClassId}";
                dto["Data"] = new JsonObject { ["id"] = course.Id, ["classId"] = course.ClassId };
            }
            else if (item.Type == TrailItemInformal)
            {
                dto["UrlAccess"] = $"{Base(request)}/App/Student/Training/Informal/{trail.ClassId}/{item.Id}";
                dto["Data"] = new JsonObject
                {
                    ["Name"] = item.Name,
                    ["Description"] = item.Description,
                    ["ImageUrl"] = FileUrl(request, "item.png"),
                    ["Type"] = item.Informal?.Type ?? 1,
                    ["Source"] = item.Informal?.Source,
                    ["Genre"] = item.Informal?.Genre,
                    ["Url"] = Expand(request, state, item.Informal?.Url),
                    ["Address"] = item.Informal?.Address,
                    ["SiteType"] = item.Informal?.SiteType
                };
            }
            else
            {
                dto["UrlAccess"] = $"{Base(request)}/App/Student/Training/Activity/{trail.ClassId}/{item.Id}";
                dto["Data"] = new JsonObject();
            }

            return dto;
        }

        private static Dictionary<string, int> ParseHash(string hash)
        {
            try
            {
                var text = Encoding.UTF8.GetString(Convert.FromBase64String(hash ?? ""));
                var values = text.Split(';', StringSplitOptions.RemoveEmptyEntries)
                    .Select(x => x.Split('='))
                    .Where(x => x.Length == 2 && int.TryParse(x[1], out _))
                    .ToDictionary(x => x[0].Trim(), x => int.Parse(x[1]));
                return values.Count == 0 ? null : values;
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>The hash a "Panel/Details" link carries for these values.</summary>
        public static string BuildHash(IDictionary<string, int> values) =>
            Convert.ToBase64String(Encoding.UTF8.GetBytes(string.Join(";", values.Select(x => $"{x.Key}={x.Value}"))));
    }
}
