/*
 * Starts file downloads through the native download service and turns its status callbacks into
 * awaitable results. DownloadAsync registers a TaskCompletionSource per URL in a concurrent
 * dictionary, starts the native download and awaits that source.
 * OnDownloadNativeServiceDownloadChanged completes the source with the file name, or with null on
 * error. The callback, a cancellation in DeleteFile and ForceCalculateProgress each raise
 * ProgressChanged with the native progress scaled to a percentage. Files are placed in the native
 * internal download directory, which the path helpers combine with the file name.
 */
using LMS.App.Domain;
using LMS.App.Domain.Contracts.Application.App;
using LMS.App.Domain.Contracts.Application.Core;
using LMS.App.Domain.Contracts.UI.Native;
using LMS.App.Domain.Entities.App;
using LMS.App.Domain.Enum;
using LMS.App.Domain.Enum.Core;
using LMS.App.Domain.Events;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace LMS.App.Application.Core
{
    public class DownloadService : IDownloadService
    {
        public const string DOWNLOAD_HEADER_NAME = "X-AppFileName";

        protected readonly IConnectivityService _connectivityService;
        protected readonly IDownloadNativeService _downloadNativeService;
        protected readonly ISettingService _settingService;
        protected ConcurrentDictionary<string, TaskCompletionSource<string>> _downloadTaskCompletions;

        public event EventHandler<DownloadServiceProgressChangedEventArgs> ProgressChanged;

        public DownloadService(IConnectivityService connectivityService,
                                                    IDownloadNativeService downloadNativeService,
                                                    ISettingService settingService)
        {
            _connectivityService = connectivityService;
            _downloadNativeService = downloadNativeService;
            _settingService = settingService;
            _downloadTaskCompletions = new ConcurrentDictionary<string, TaskCompletionSource<string>>();

            _downloadNativeService.DownloadChanged += OnDownloadNativeServiceDownloadChanged;
        }

        public async Task<OperationResult<KeyValuePair<string, string>>> DownloadAsync(string url, string fileName, bool useAllConnections = false)
        {
            // A download is allowed when the caller accepts any connection, the device is on
            // Wi-Fi, or the Wi-Fi-only setting is off. Otherwise nothing starts and the result is
            // DownloadAllowedOnlyOnWifi with no data.
            if (useAllConnections || _connectivityService.IsConnectedOnWifi() || !CanDownloadOnlyUsingWifiValue()) // true quando é permitido baixar usando todas as conexões
            {
                // The completion source is keyed by URL, so a second concurrent download of the
                // same URL waits on the first one's and is released by the same callback.
                var downloadTaskCompletion = _downloadTaskCompletions.GetOrAdd(url, new TaskCompletionSource<string>());

                // The download starts after its completion source is registered, so a callback
                // that arrives at once still finds the entry for the URL.
                _downloadNativeService.DownloadFile(url, fileName);

                // There is no timeout here: the wait lasts until the native service reports
                // Completed or Error for this URL, and other statuses only update progress.
                var downloadedFilename = await downloadTaskCompletion.Task;

                // Removing the entry lets a later download of the same URL start with a fresh
                // completion source.
                _downloadTaskCompletions.TryRemove(url, out _);

                // A null or blank file name, which the Error callback sets, becomes Error. The URL
                // is returned together with the name in both cases.
                var status = (!string.IsNullOrWhiteSpace(downloadedFilename)) ? OperationResultStatus.Success : OperationResultStatus.Error;
                return new OperationResult<KeyValuePair<string, string>>() { Status = status, Data = new KeyValuePair<string, string>(url, downloadedFilename) };
            }

            return new OperationResult<KeyValuePair<string, string>>() { Status = OperationResultStatus.DownloadAllowedOnlyOnWifi };
        }

        /// <summary>
        /// A file that is still downloading is cancelled first and progress is re-sent. The file is
        /// then deleted only if it exists, so a missing file is simply skipped.
        /// </summary>
        public void DeleteFile(string filename)
        {
            if (_downloadNativeService.IsDownloading(filename))
            {
                _downloadNativeService.CancelDownload(filename);

                CalculateProgressAndDispatch();
            }

            var filePath = Path.Combine(_downloadNativeService.GetInternalDownloadDirectory(), filename);
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }

        public string GetPathForFile(string fileName)
            => Path.Combine(_downloadNativeService.GetInternalDownloadDirectory(), fileName);

        public string GetPathForExistingFile(string fileName)
        {
            var filePath = GetPathForFile(fileName);
            return !File.Exists(filePath) ? null : filePath;
        }

        public bool IsDownloading(string filename)
            => _downloadNativeService.IsDownloading(filename);

        /// <summary>
        /// A file counts as downloaded only when it exists and no active download is still writing
        /// it.
        /// </summary>
        public bool IsDownloaded(string fileName)
            => File.Exists(Path.Combine(_downloadNativeService.GetInternalDownloadDirectory(), fileName)) && !IsDownloading(fileName);

        public void ForceCalculateProgress()
        {
            CalculateProgressAndDispatch();
        }

        protected void OnDownloadNativeServiceDownloadChanged(object sender, DownloadNativeServiceEventArgs e)
        {
            if (_downloadTaskCompletions.TryGetValue(e.Url, out var downloadTaskCompletion))
            {
                if (e.Status == DownloadStatus.Completed)
                {
                    downloadTaskCompletion.TrySetResult(e.Filename);
                }
                else if (e.Status == DownloadStatus.Error)
                {
                    downloadTaskCompletion.TrySetResult(null);
                }
            }

            CalculateProgressAndDispatch();
        }

        protected bool CanDownloadOnlyUsingWifiValue()
            => Convert.ToBoolean(_settingService.Get(SettingIdentifier.DownloadOnlyUsingWifi).Value);

        protected void CalculateProgressAndDispatch()
        {
            // Native progress is multiplied by 100, e.g. 0.25 is dispatched as 25.
            ProgressChanged?.Invoke(this, new DownloadServiceProgressChangedEventArgs(_downloadNativeService.HasDownloads, _downloadNativeService.Progress * 100));
        }
    }

}
