// Stands in for the Xamarin.Forms Android platform services (Device.PlatformServices) of the
// phone: the UI thread, timers, named font sizes, opening a URI, the app's assemblies.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace LMS.Host.Platform
{
    /// <summary>
    /// Xamarin.Forms' platform hooks, headless: work runs on <see cref="UiThread"/>, the opened
    /// URIs and the quit request are printed.
    /// </summary>
    public class HeadlessPlatformServices : IPlatformServices
    {
        private static readonly HttpClient _http = new HttpClient();

        private readonly UiThread _uiThread;

        private readonly Action<string> _print;

        private readonly Assembly[] _assemblies;

        private readonly string _storeDirectory;

        public HeadlessPlatformServices(UiThread uiThread, Action<string> print, Assembly[] assemblies, string storeDirectory)
        {
            _uiThread = uiThread;
            _print = print;
            _assemblies = assemblies;
            _storeDirectory = storeDirectory;
        }

        /// <summary>
        /// Raised when the app asks to quit.
        /// </summary>
        public event Action QuitRequested;

        public bool IsInvokeRequired => !_uiThread.IsCurrent;

        /// <summary>
        /// The theme is always Light in this stub, whereas the Android service reports the device's
        /// own dark or light setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => _uiThread.Post(action);

        public Ticker CreateTicker() => new HeadlessTicker(_uiThread);

        /// <summary>
        /// The app's assemblies first, then whatever else is loaded.
        /// </summary>
        public Assembly[] GetAssemblies() =>
            _assemblies.Concat(AppDomain.CurrentDomain.GetAssemblies()).Distinct().ToArray();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>
        /// Android's sizes in sp.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro:
                    return 10;
                case NamedSize.Medium:
                    return 17;
                case NamedSize.Large:
                    return 22;
                case NamedSize.Body:
                case NamedSize.Subtitle:
                    return 16;
                case NamedSize.Caption:
                    return 12;
                case NamedSize.Header:
                    return 96;
                case NamedSize.Title:
                    return 24;
                default:
                    return 14;
            }
        }

        /// <summary>
        /// Every name gives Color.Default in this stub, whereas the Android service looks up
        /// Android's named system colors.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await _http.GetAsync(uri, cancellationToken);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStreamAsync();
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new HeadlessStorageFile(_storeDirectory);

        /// <summary>
        /// The URI is only printed here, whereas the Android service starts an activity to open it.
        /// </summary>
        public void OpenUriAction(Uri uri) => _print("open uri: " + uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => _uiThread.Post(() =>
            {
                if (callback())
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                else
                    timer.Dispose();
            }), null, interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication()
        {
            _print("app quit");
            QuitRequested?.Invoke();
        }

        /// <summary>
        /// No native views: a view measures as nothing.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(Size.Zero);

        /// <summary>
        /// Animation frames every 16 ms on the UI thread, one at a time.
        /// </summary>
        private class HeadlessTicker : Ticker
        {
            private readonly UiThread _uiThread;

            private Timer _timer;

            private int _queued;

            public HeadlessTicker(UiThread uiThread)
            {
                _uiThread = uiThread;
            }

            protected override void EnableTimer()
            {
                _timer = new Timer(_ =>
                {
                    if (Interlocked.Exchange(ref _queued, 1) == 0)
                        _uiThread.Post(() =>
                        {
                            Volatile.Write(ref _queued, 0);
                            SendSignals();
                        });
                }, null, 16, 16);
            }

            protected override void DisableTimer()
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        /// <summary>
        /// The app's isolated store (image cache) as a folder.
        /// </summary>
        private class HeadlessStorageFile : IIsolatedStorageFile
        {
            private readonly string _root;

            public HeadlessStorageFile(string root)
            {
                _root = root;
            }

            private string Full(string path) => Path.Combine(_root, path.TrimStart('/', '\\'));

            public Task CreateDirectoryAsync(string path)
            {
                Directory.CreateDirectory(Full(path));
                return Task.CompletedTask;
            }

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) =>
                Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
                OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
                return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
            }
        }
    }
}
