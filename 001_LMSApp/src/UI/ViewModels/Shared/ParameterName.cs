namespace LMS.App.UI.ViewModels.Shared
{
    /// <summary>
    /// Navigation parameter keys; each value is the key the receiving view model reads.
    /// </summary>
    public static class ParameterName
    {
        public const string DialogClosed = "dialogClosed";
        public const string TrailClassId = "trailClassId";
        public const string TrailItemId = "trailItemId";
        public const string WebViewClosed = "webViewClosed";
        public const string MediaId = "mediaId";
        public const string AccessToken = "accessToken";
        public const string CourseId = "courseId";
        public const string ClassId = "classId";
        public const string InformalItem = "informalItem";
    }
}
