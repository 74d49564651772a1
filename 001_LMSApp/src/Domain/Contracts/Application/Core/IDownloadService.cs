/*
 * Contract for file downloads keyed by file name. DownloadAsync fetches a URL into a named file
 * and returns a string pair inside its OperationResult, and ProgressChanged reports progress. The
 * other members locate, query or delete files by that same name.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using LMS.App.Domain.Events;

namespace LMS.App.Domain.Contracts.Application.Core
{
    public interface IDownloadService
    {
        event EventHandler<DownloadServiceProgressChangedEventArgs> ProgressChanged;

        Task<OperationResult<KeyValuePair<string, string>>> DownloadAsync(
            string url,
            string fileName,
            bool useAllConnections = false);

        void DeleteFile(string fileName);
        
        string GetPathForFile(string fileName);
        
        string GetPathForExistingFile(string fileName);

        bool IsDownloading(string fileName);

        bool IsDownloaded(string fileName);

        void ForceCalculateProgress();
    }
}
