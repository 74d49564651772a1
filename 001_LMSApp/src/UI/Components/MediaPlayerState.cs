namespace LMS.App.UI.Components
{
    /// <summary>
    /// Contains all possible options for the state of the media player.
    /// </summary>
    public enum MediaPlayerState
    {
        /// <summary>
        /// The player has just loaded and has no audio or video source, or there has been a call to Stop.
        /// </summary>
        NotReady,
        /// <summary>
        /// The media has finished initializing and is ready to play, and has a source. There have been no calls to Play, Pause, or Stop since the media was loaded.
        /// </summary>
        Ready,
        /// <summary>
        /// There was an error on attempting to play the media.
        /// </summary>
        Failed,
        /// <summary>
        /// The media is playing, but playback has been halted to load more data.
        /// </summary>
        Buffering,
        /// <summary>
        /// The media is playing.
        /// </summary>
        Playing,
        /// <summary>
        /// There has been a call to Pause.
        /// </summary>
        Paused,
        /// <summary>
        /// Playback has completed.
        /// </summary>
        Finished
    }
}
