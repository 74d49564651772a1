namespace LMS.App.UI.ViewModels.Media
{
    /// <summary>
    /// Names the kind of content a media view page shows. External content is hosted elsewhere, not
    /// played from local media.
    /// </summary>
    public enum MediaViewPageContentType
    {
        Audio,      // Audio media content
        External,   // External hosted content (eg YouTube)
        Image,      // Image media content
        Video,      // Video media content
        Web         // Web content
    }
}
