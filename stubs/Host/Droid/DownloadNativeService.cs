// Stands in for the Android head's IDownloadNativeService (the system download manager): files
// are downloaded over HTTP into the app's download folder, with progress, status events and cancel.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using LMS.App.Application.Core;
using LMS.App.Domain.Contracts.UI.Native;
using LMS.App.Domain.Events;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LMS.Host.Droid
{
    public class DownloadNativeService : IDownloadNativeService
    {
        private static readonly HttpClient _http = new HttpClient();

        private readonly Dictionary<string, Download> _downloads = new Dictionary<string, Download>();

        public event EventHandler<DownloadNativeServiceEventArgs> DownloadChanged;

        public bool HasDownloads
        {
            get
            {
                lock (_downloads)
                {
                    return _downloads.Count > 0;
                }
            }
        }

        /// <summary>
        /// Bytes received over bytes expected, for all active downloads (0 to 1).
        /// </summary>
        public double Progress
        {
            get
            {
                lock (_downloads)
                {
                    var total = _downloads.Values.Sum(d => d.Total);
                    return total > 0 ? (double)_downloads.Values.Sum(d => d.Received) / total : 0;
                }
            }
        }

        /// <summary>
        /// Downloads in flight (for the Host's idle wait).
        /// </summary>
        public int Active
        {
            get
            {
                lock (_downloads)
                {
                    return _downloads.Count;
                }
            }
        }

        public string GetInternalDownloadDirectory()
        {
            var path = Path.Combine(FileSystem.AppDataDirectory, "downloads");
            Directory.CreateDirectory(path);
            return path;
        }

        public bool IsDownloading(string filename)
        {
            lock (_downloads)
            {
                return _downloads.ContainsKey(filename);
            }
        }

        public void CancelDownload(string filename)
        {
            lock (_downloads)
            {
                if (_downloads.TryGetValue(filename, out var download))
                    download.Cancel.Cancel();
            }
        }

        /// <summary>
        /// A second download of a file already downloading is ignored.
        /// </summary>
        public void DownloadFile(string url, string filename)
        {
            var download = new Download { Url = url, Filename = filename };
            lock (_downloads)
            {
                if (_downloads.ContainsKey(filename))
                    return;
                _downloads[filename] = download;
            }
            Task.Run(() => RunAsync(download));
        }

        private async Task RunAsync(Download download)
        {
            var path = Path.Combine(GetInternalDownloadDirectory(), download.Filename);
            var partPath = path + ".part";
            var status = DownloadStatus.Completed;
            try
            {
                Raise(download, DownloadStatus.Started);
                using (var request = new HttpRequestMessage(HttpMethod.Get, download.Url))
                {
                    request.Headers.Add(DownloadService.DOWNLOAD_HEADER_NAME, download.Filename);
                    using (var response = await _http.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, download.Cancel.Token))
                    {
                        response.EnsureSuccessStatusCode();
                        download.Total = response.Content.Headers.ContentLength ?? 0;
                        using (var input = await response.Content.ReadAsStreamAsync())
                        using (var output = File.Create(partPath))
                        {
                            var buffer = new byte[81920];
                            int read;
                            while ((read = await input.ReadAsync(buffer, 0, buffer.Length, download.Cancel.Token)) > 0)
                            {
                                await output.WriteAsync(buffer, 0, read, download.Cancel.Token);
                                download.Received += read;
                                Raise(download, DownloadStatus.Running);
                            }
                        }
                    }
                }
                File.Copy(partPath, path, true);
            }
            catch (OperationCanceledException) when (download.Cancel.IsCancellationRequested)
            {
                status = DownloadStatus.Canceled;
            }
            catch (Exception)
            {
                status = DownloadStatus.Error;
            }
            finally
            {
                if (File.Exists(partPath))
                    File.Delete(partPath);
            }

            lock (_downloads)
            {
                _downloads.Remove(download.Filename);
            }
            Raise(download, status);
        }

        /// <summary>
        /// The download manager reports to the app on the main thread.
        /// </summary>
        private void Raise(Download download, DownloadStatus status)
        {
            Device.BeginInvokeOnMainThread(() =>
                DownloadChanged?.Invoke(this, new DownloadNativeServiceEventArgs(download.Url, download.Filename, status)));
        }

        private class Download
        {
            public string Url;

            public string Filename;

            public long Total;

            public long Received;

            public CancellationTokenSource Cancel = new CancellationTokenSource();
        }
    }
}
