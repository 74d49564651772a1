/*
 * Native download contract keyed by file name: start, query or cancel one download, read Progress
 * and HasDownloads, and observe DownloadChanged.
 */
using System;
using LMS.App.Domain.Events;

namespace LMS.App.Domain.Contracts.UI.Native
{
    public interface IDownloadNativeService
    {
        event EventHandler<DownloadNativeServiceEventArgs> DownloadChanged;

        string GetInternalDownloadDirectory();

        bool HasDownloads { get; }

        double Progress { get; }

        void DownloadFile(string url, string filename);

        bool IsDownloading(string filename);

        void CancelDownload(string filename);
    }
}
