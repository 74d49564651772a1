/*
 * Names one FontAwesome class per menu entry, for example fa-home for Home. Only the string values
 * reach the icon font, so a changed value must still be one of its keys. The constant names can
 * differ from the icon names, as with MyPanel and fa-tachometer.
 */
namespace LMS.App.Domain.Identifiers.Core
{
    /// <summary>
    /// Menu icons, as keys of the icon font's cheatsheet.
    /// </summary>
    public static class IconIdentifier
    {
        public const string Calendar = "fa-calendar";
        public const string Community = "fa-users";
        public const string CourseCatalog = "fa-book";
        public const string Faq = "fa-question-circle";
        public const string Forum = "fa-comments";
        public const string Gamification = "fa-trophy";
        public const string History = "fa-history";
        public const string Home = "fa-home";
        public const string Link = "fa-link";
        public const string Media = "fa-play-circle";
        public const string Message = "fa-envelope";
        public const string MyPanel = "fa-tachometer";
        public const string News = "fa-newspaper-o";
        public const string NoticeBoard = "fa-bullhorn";
        public const string Survey = "fa-check-square-o";
        public const string Training = "fa-graduation-cap";
    }
}
