using System;

namespace LMS.App.Domain.Events
{
    /// <summary>
    /// A status change of one native download; Filename is the downloaded file's name.
    /// </summary>
    public class DownloadNativeServiceEventArgs : EventArgs
    {
        public DownloadNativeServiceEventArgs(string url, string filename, DownloadStatus status)
        {
            Url = url;
            Filename = filename;
            Status = status;
        }

        public string Url { get; }

        public string Filename { get; }

        public DownloadStatus Status { get; }
    }
}
