// Stand-in for the learning platform's server: the data it keeps (platform, users, trainings,
// classes, media, comments, notifications), seeded from data.json at each start and changed by
// the requests in memory.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LmsServer
{
    public class PlatformData
    {
        public string Name { get; set; }
        public string Alias { get; set; }
        public string Passport { get; set; }
        public string PrimaryColor { get; set; }
        public string SecondaryColor { get; set; }
        public string LogoFile { get; set; }
    }

    public class UserData
    {
        public int UserId { get; set; }
        public int LegacyId { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public string PasswordReminder { get; set; }
        public string Name { get; set; }
        public bool TermsAccepted { get; set; }
        public int SegmentId { get; set; }
        public List<string> Permissions { get; set; } = new List<string>();
        /// <summary>Name of the stored upload holding the avatar, or null.</summary>
        public string AvatarUpload { get; set; }
    }

    public class PasswordPolicyData
    {
        public int MinSize { get; set; }
        public bool Uppercase { get; set; }
        public bool Lowercase { get; set; }
        public bool Numbers { get; set; }
        public bool SpecialChars { get; set; }
    }

    public class TermsOfUseData
    {
        public string Title { get; set; }
        public string Content { get; set; }
    }

    public class MenuItemData
    {
        public string Identifier { get; set; }
        public string Text { get; set; }
        public string Url { get; set; }
        public bool Main { get; set; }
    }

    public class NamedData
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public class ResourceData
    {
        public string Name { get; set; }
        public string File { get; set; }
    }

    public class CourseData
    {
        public int Id { get; set; }
        public int Type { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int CategoryId { get; set; }
        public int ClassId { get; set; }
        public string ClassName { get; set; }
        /// <summary>The class id on the LMS.Net side (attendance); 0 when the course has none.</summary>
        public int NetClassId { get; set; }
        public string ImageFile { get; set; }
        public double Rating { get; set; }
        public string PreInscriptionType { get; set; }
        public bool IsWaitingQueue { get; set; }
        public bool RequiresApproval { get; set; }
        public List<NamedData> Topics { get; set; } = new List<NamedData>();
        public List<ResourceData> Resources { get; set; } = new List<ResourceData>();
        public List<int> PrerequisiteIds { get; set; } = new List<int>();
    }

    public class InformalData
    {
        public int Type { get; set; }
        public string Source { get; set; }
        public string Genre { get; set; }
        public string Url { get; set; }
        public string Address { get; set; }
        public string SiteType { get; set; }
    }

    public class TrailItemData
    {
        public int Id { get; set; }
        public int Type { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Workload { get; set; }
        public int? MediaId { get; set; }
        public int? CourseId { get; set; }
        public InformalData Informal { get; set; }
        public List<int> PrerequisiteItemIds { get; set; } = new List<int>();
        public int PrerequisiteType { get; set; }
        [JsonIgnore] public int StepId { get; set; }
        [JsonIgnore] public int Offset { get; set; }
    }

    public class TrailStepData
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public List<TrailItemData> Items { get; set; } = new List<TrailItemData>();
    }

    public class TrailData
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int CategoryId { get; set; }
        public int ClassId { get; set; }
        public string ClassName { get; set; }
        public string ImageFile { get; set; }
        public double Rating { get; set; }
        public List<int> PrerequisiteTrailIds { get; set; } = new List<int>();
        public List<TrailStepData> Steps { get; set; } = new List<TrailStepData>();

        [JsonIgnore] public IEnumerable<TrailItemData> Items => Steps.SelectMany(x => x.Items);
    }

    /// <summary>A user's enrolment and progress in a course or trail.</summary>
    public class UserTrainingData
    {
        public int UserId { get; set; }
        public int TrainingId { get; set; }
        public int Status { get; set; }
        public int ProgressStatus { get; set; }
        public double Progress { get; set; }
        public double? Score { get; set; }
        public DateTime? StartedOn { get; set; }
        public DateTime? FinishedOn { get; set; }
    }

    public class UserTopicData
    {
        public int UserId { get; set; }
        public int TopicId { get; set; }
        public bool Completed { get; set; }
        public int AccessCount { get; set; }
        public DateTime? StartedOn { get; set; }
        public DateTime? FinishedOn { get; set; }
    }

    public class UserTrailItemData
    {
        public int UserId { get; set; }
        public int ItemId { get; set; }
        public bool Completed { get; set; }
        public double Progress { get; set; }
        public DateTime? StartedOn { get; set; }
        public DateTime? FinishedOn { get; set; }
        public DateTime? LastAccess { get; set; }
    }

    public class MediaCategoryData
    {
        public int CategoryId { get; set; }
        public string Name { get; set; }
        public int? ParentId { get; set; }
    }

    public class MediaTypeData
    {
        public int MediaTypeId { get; set; }
        public string Name { get; set; }
        public string Icon { get; set; }
        public string Text { get; set; }
    }

    public class SegmentData
    {
        public int SegmentId { get; set; }
        public string Name { get; set; }
    }

    public class MediaData
    {
        public int MediaId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int TypeId { get; set; }
        public List<int> CategoryIds { get; set; } = new List<int>();
        public List<int> SegmentIds { get; set; } = new List<int>();
        /// <summary>A file in the files folder, served for download.</summary>
        public string File { get; set; }
        /// <summary>A stored upload, served for download (media created through the app).</summary>
        public string Upload { get; set; }
        /// <summary>The address of a link or embedded video, for media without a file.</summary>
        public string Link { get; set; }
        public string ThumbFile { get; set; }
        public bool Featured { get; set; }
        public bool AllowDownload { get; set; }
        public int ViewCount { get; set; }
        public double Rating { get; set; }
        public DateTime CreatedOn { get; set; }
        public int OwnerId { get; set; }
    }

    public class CommentData
    {
        public int CommentId { get; set; }
        public int MediaId { get; set; }
        public int UserId { get; set; }
        public string Text { get; set; }
        public DateTime CreatedOn { get; set; }
        public List<int> LikedBy { get; set; } = new List<int>();
    }

    public class NotificationData
    {
        public long NotificationSentId { get; set; }
        public int UserId { get; set; }
        public long NotificationId { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public int Target { get; set; }
        public DateTime CreatedOn { get; set; }
        public DateTime? UpdatedOn { get; set; }
        public string Url { get; set; }
        public DateTime? ReadOn { get; set; }
        public bool Deleted { get; set; }
        /// <summary>The origins given with each read or delete (NotificationHistoryOrigin numbers).</summary>
        public List<string> History { get; set; } = new List<string>();
    }

    public class SessionData
    {
        public string Id { get; set; }
        public int UserId { get; set; }
        public DateTime CreatedOn { get; set; }
    }

    /// <summary>A one-time token from the legacy sign-in, exchanged for a session cookie.</summary>
    public class LoginTokenData
    {
        public string Token { get; set; }
        public int UserId { get; set; }
        public bool Used { get; set; }
    }

    /// <summary>A media access token; AC/ACC name the trail and trail class it was opened from.</summary>
    public class MediaTokenData
    {
        public string Token { get; set; }
        public int UserId { get; set; }
        public int MediaId { get; set; }
        public int AC { get; set; }
        public int ACC { get; set; }
        public int ItemId { get; set; }
        public int MinProgress { get; set; }
    }

    public class AttendanceData
    {
        public int UserId { get; set; }
        public int ClassId { get; set; }
        public int TopicId { get; set; }
    }

    public class PlaybackStatsData
    {
        public int PlaybackStatsId { get; set; }
        public int UserId { get; set; }
        public int MediaId { get; set; }
        public int Time { get; set; }
        public int Percentage { get; set; }
        public DateTime CreatedOn { get; set; }
        public string AccessToken { get; set; }
    }

    public class UploadData
    {
        public string Name { get; set; }
        public string FileName { get; set; }
        public string ContentType { get; set; }
        public byte[] Content { get; set; }
        public int UserId { get; set; }
        /// <summary>"avatar", "media" or "vimeo".</summary>
        public string Kind { get; set; }
        public DateTime CreatedOn { get; set; }
    }

    public class DeviceTokenData
    {
        public int UserId { get; set; }
        public string Token { get; set; }
        public int Type { get; set; }
    }

    public class EnrolmentEventData
    {
        public int UserId { get; set; }
        public int TrainingId { get; set; }
        public int? ClassId { get; set; }
        /// <summary>"save" or "delete".</summary>
        public string Action { get; set; }
        public DateTime On { get; set; }
    }

    /// <summary>
    /// Everything the server knows. The seeded part comes from data.json; the rest is filled by
    /// requests. Handlers lock <see cref="Lock"/> around every read and change.
    /// </summary>
    public class LmsState
    {
        public PlatformData Platform { get; set; }
        public List<UserData> Users { get; set; } = new List<UserData>();
        public PasswordPolicyData PasswordPolicy { get; set; }
        public TermsOfUseData TermsOfUse { get; set; }
        public List<MenuItemData> Menu { get; set; } = new List<MenuItemData>();
        public Dictionary<string, Dictionary<string, string>> Configurations { get; set; } = new Dictionary<string, Dictionary<string, string>>();
        public Dictionary<string, Dictionary<string, string>> ConfigurationGroups { get; set; } = new Dictionary<string, Dictionary<string, string>>();
        public Dictionary<string, string> LegacyConfigurations { get; set; } = new Dictionary<string, string>();
        public List<NamedData> TrainingCategories { get; set; } = new List<NamedData>();
        public List<CourseData> Courses { get; set; } = new List<CourseData>();
        public List<TrailData> Trails { get; set; } = new List<TrailData>();
        public List<UserTrainingData> UserTrainings { get; set; } = new List<UserTrainingData>();
        public List<UserTopicData> UserTopics { get; set; } = new List<UserTopicData>();
        public List<UserTrailItemData> UserTrailItems { get; set; } = new List<UserTrailItemData>();
        public List<MediaCategoryData> MediaCategories { get; set; } = new List<MediaCategoryData>();
        public List<MediaTypeData> MediaTypes { get; set; } = new List<MediaTypeData>();
        public List<SegmentData> Segments { get; set; } = new List<SegmentData>();
        public List<MediaData> Media { get; set; } = new List<MediaData>();
        public List<CommentData> Comments { get; set; } = new List<CommentData>();
        public List<NotificationData> Notifications { get; set; } = new List<NotificationData>();

        // Filled by requests.
        public List<SessionData> Sessions { get; } = new List<SessionData>();
        public List<LoginTokenData> LoginTokens { get; } = new List<LoginTokenData>();
        public List<MediaTokenData> MediaTokens { get; } = new List<MediaTokenData>();
        public List<AttendanceData> Attendance { get; } = new List<AttendanceData>();
        public List<PlaybackStatsData> PlaybackStats { get; } = new List<PlaybackStatsData>();
        public List<UploadData> Uploads { get; } = new List<UploadData>();
        public List<DeviceTokenData> DeviceTokens { get; } = new List<DeviceTokenData>();
        public List<EnrolmentEventData> EnrolmentEvents { get; } = new List<EnrolmentEventData>();

        [JsonIgnore] public object Lock { get; } = new object();
        /// <summary>Folder holding the files the seeded data names (logo, thumbs, media files).</summary>
        [JsonIgnore] public string FilesDirectory { get; set; }

        public static LmsState Load(string dataFile)
        {
            var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true, ReadCommentHandling = JsonCommentHandling.Skip };
            var state = JsonSerializer.Deserialize<LmsState>(File.ReadAllText(dataFile), options);
            state.FilesDirectory = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(dataFile)), "files");

            foreach (var trail in state.Trails)
            {
                var offset = 0;
                foreach (var step in trail.Steps)
                    foreach (var item in step.Items)
                    {
                        item.StepId = step.Id;
                        item.Offset = offset++;
                    }
            }

            return state;
        }

        public UserData FindUser(int userId) => Users.FirstOrDefault(x => x.UserId == userId);

        public UserData FindSessionUser(string sessionId)
        {
            if (string.IsNullOrEmpty(sessionId))
                return null;

            var session = Sessions.FirstOrDefault(x => x.Id == sessionId);
            return session == null ? null : FindUser(session.UserId);
        }

        public int NextId<T>(IEnumerable<T> values, Func<T, int> id) => values.Select(id).DefaultIfEmpty(0).Max() + 1;

        /// <summary>The user's enrolment row for a course or trail, or null when not enrolled.</summary>
        public UserTrainingData FindUserTraining(int userId, int trainingId) =>
            UserTrainings.FirstOrDefault(x => x.UserId == userId && x.TrainingId == trainingId);

        /// <summary>Completed (4) or approved (3) counts as done for a prerequisite.</summary>
        public bool IsDone(int userId, int trainingId)
        {
            var row = FindUserTraining(userId, trainingId);
            return row != null && (row.ProgressStatus == 4 || row.ProgressStatus == 3);
        }

        public TrailData FindTrailByClass(int classId) => Trails.FirstOrDefault(x => x.ClassId == classId);

        public UserTrailItemData FindUserTrailItem(int userId, int itemId) =>
            UserTrailItems.FirstOrDefault(x => x.UserId == userId && x.ItemId == itemId);

        public UserTrailItemData GetOrAddUserTrailItem(int userId, int itemId)
        {
            var row = FindUserTrailItem(userId, itemId);
            if (row == null)
            {
                row = new UserTrailItemData { UserId = userId, ItemId = itemId };
                UserTrailItems.Add(row);
            }
            return row;
        }

        /// <summary>
        /// Marks a trail item done and recomputes the trail's progress for the user: completed
        /// items over all items, finished when every item is done.
        /// </summary>
        public void CompleteTrailItem(int userId, TrailData trail, int itemId)
        {
            var now = DateTime.UtcNow;
            var row = GetOrAddUserTrailItem(userId, itemId);
            row.StartedOn ??= now;
            row.LastAccess = now;
            if (!row.Completed)
            {
                row.Completed = true;
                row.Progress = 100;
                row.FinishedOn = now;
            }
            UpdateTrailProgress(userId, trail);
        }

        public void UpdateTrailProgress(int userId, TrailData trail)
        {
            var enrolment = FindUserTraining(userId, trail.Id);
            if (enrolment == null)
                return;

            var items = trail.Items.ToList();
            var done = items.Count(x => IsItemCompleted(userId, x));
            enrolment.Progress = items.Count == 0 ? 0 : Math.Round(100.0 * done / items.Count);
            enrolment.StartedOn ??= DateTime.UtcNow;
            if (done == items.Count && items.Count > 0)
            {
                enrolment.ProgressStatus = 4;
                enrolment.FinishedOn ??= DateTime.UtcNow;
            }
            else if (done > 0 || items.Any(x => FindUserTrailItem(userId, x.Id)?.StartedOn != null))
            {
                enrolment.ProgressStatus = 7;
            }
        }

        /// <summary>
        /// A trail item is done once the user completed it; a course item also once the course
        /// itself is done.
        /// </summary>
        public bool IsItemCompleted(int userId, TrailItemData item) =>
            FindUserTrailItem(userId, item.Id)?.Completed == true || (item.CourseId != null && IsDone(userId, item.CourseId.Value));

        /// <summary>Recomputes a course's progress from the user's completed topics.</summary>
        public void UpdateCourseProgress(int userId, CourseData course)
        {
            var enrolment = FindUserTraining(userId, course.Id);
            if (enrolment == null || enrolment.Status != 2 || course.Topics.Count == 0)
                return;

            var done = course.Topics.Count(x => UserTopics.Any(t => t.UserId == userId && t.TopicId == x.Id && t.Completed));
            enrolment.Progress = Math.Round(100.0 * done / course.Topics.Count);
            enrolment.StartedOn ??= DateTime.UtcNow;
            if (done == course.Topics.Count)
            {
                enrolment.ProgressStatus = 4;
                enrolment.FinishedOn ??= DateTime.UtcNow;
            }
            else if (done > 0)
            {
                enrolment.ProgressStatus = 7;
            }
        }
    }
}
