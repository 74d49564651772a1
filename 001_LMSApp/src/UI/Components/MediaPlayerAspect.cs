namespace LMS.App.UI.Components
{
    /// <summary>
    /// The different aspect options for scaling the video/audio when played.
    /// </summary>
    public enum MediaPlayerAspect
    {
        /// <summary>
        /// The media should be scaled to fit within the allocated space while retaining the original aspect ratio.
        /// </summary>
        /// <remarks>
        /// To ignore the aspect ratio and scale to make the content fit exactly, specify the Fill option.
        /// To scale the media to fill the allocated space, even if some content is clipped in the process, specify the AspectFill option.
        /// </remarks>
        AspectFit,

        /// <summary>
        /// The media should be scaled to fill the allocated space while retaining the original aspect ratio. Some content may be clipped in the process.
        /// </summary>
        AspectFill,

        /// <summary>
        /// The media should be stretched to fill the allocated space while not preserving the original aspect ratio.
        /// </summary>
        Fill
    }
}
