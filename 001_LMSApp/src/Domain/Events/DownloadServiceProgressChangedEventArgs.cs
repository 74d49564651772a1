using System;

namespace LMS.App.Domain.Events
{
    /// <summary>
    /// Progress runs from 0 to 100 over all active downloads.
    /// </summary>
    public class DownloadServiceProgressChangedEventArgs : EventArgs
    {
        public DownloadServiceProgressChangedEventArgs(bool isDownloading, double progress)
        {
            IsDownloading = isDownloading;
            Progress = progress;
        }

        public bool IsDownloading { get; }

        public double Progress { get; }
    }
}
