// Stands in for Xam.Plugin.Media: the gallery and the camera. A pick or a take returns the file the
// Host gave with CrossMedia.SetNextFile, or null (cancelled) when none is waiting.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public class StoreCameraMediaOptions
    {
        /// <summary>Whether the capture is also added to the device's album.</summary>
        public bool SaveToAlbum { get; set; }
    }

    public class StoreVideoOptions : StoreCameraMediaOptions
    {
    }

    /// <summary>A picked or captured file.</summary>
    public class MediaFile : IDisposable
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        private bool _disposed;

        public string Path { get; }

        /// <summary>Opens a new stream over the file, until the file is disposed.</summary>
        public Stream GetStream()
        {
            if (_disposed)
                throw new ObjectDisposedException(nameof(MediaFile));
            return File.OpenRead(Path);
        }

        public void Dispose()
        {
            _disposed = true;
        }
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        private static string _nextFile;

        public static MediaImplementation Current { get; } = new MediaImplementation();

        /// <summary>
        /// Host hook: the file the next gallery pick or camera capture returns (the user's choice).
        /// It is used once.
        /// </summary>
        public static void SetNextFile(string path)
        {
            _nextFile = path;
        }

        internal static MediaFile TakeNextFile()
        {
            var path = _nextFile;
            _nextFile = null;
            return path == null ? null : new MediaFile(System.IO.Path.GetFullPath(path));
        }
    }

    /// <summary>The gallery and the camera of the device.</summary>
    public class MediaImplementation
    {
        public bool IsPickPhotoSupported => true;

        public bool IsPickVideoSupported => true;

        public bool IsTakePhotoSupported => true;

        public bool IsTakeVideoSupported => true;

        public Task<bool> Initialize()
        {
            return Task.FromResult(true);
        }

        public Task<MediaFile> PickPhotoAsync()
        {
            return Task.FromResult(CrossMedia.TakeNextFile());
        }

        public Task<MediaFile> PickVideoAsync()
        {
            return Task.FromResult(CrossMedia.TakeNextFile());
        }

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            return Task.FromResult(CrossMedia.TakeNextFile());
        }

        public Task<MediaFile> TakeVideoAsync(StoreVideoOptions options)
        {
            return Task.FromResult(CrossMedia.TakeNextFile());
        }
    }
}
