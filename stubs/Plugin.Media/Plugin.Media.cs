// Stand-in for Plugin.Media, written from the RalraTix callers alone. It plays the phone's gallery
// and camera: both hand back the first image file (by name) in the folder named by RALRATIX_MEDIA
// (default: "media" under the current directory), and null, as on cancel, when there is none.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    /// <summary>
    /// A picked or taken photo, as a file. Once disposed, its stream can no longer be opened.
    /// </summary>
    public class MediaFile : IDisposable
    {
        private bool _disposed;

        internal MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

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

    public class StoreCameraMediaOptions
    {
        public string Directory { get; set; }

        public string Name { get; set; }
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static MediaImplementation Current { get; } = new MediaImplementation();
    }

    public class MediaImplementation
    {
        private static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg", ".gif", ".bmp" };

        public bool IsCameraAvailable => true;

        public bool IsTakePhotoSupported => true;

        public bool IsPickPhotoSupported => true;

        public Task Initialize()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// The first image in the media folder, or null when there is none.
        /// </summary>
        public Task<MediaFile> PickPhotoAsync()
        {
            var source = FindImage();
            return Task.FromResult(source == null ? null : new MediaFile(source));
        }

        /// <summary>
        /// A copy of the first image in the media folder, saved as options.Name in the temp folder's
        /// options.Directory, or null when there is none.
        /// </summary>
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
        {
            var source = FindImage();
            if (source == null)
                return Task.FromResult<MediaFile>(null);
            var directory = Path.Combine(Path.GetTempPath(), options.Directory ?? string.Empty);
            Directory.CreateDirectory(directory);
            var target = Path.Combine(directory, options.Name ?? Path.GetFileName(source));
            File.Copy(source, target, true);
            return Task.FromResult(new MediaFile(target));
        }

        private static string FindImage()
        {
            var folder = Environment.GetEnvironmentVariable("RALRATIX_MEDIA");
            if (string.IsNullOrEmpty(folder))
                folder = Path.Combine(Directory.GetCurrentDirectory(), "media");
            if (!Directory.Exists(folder))
                return null;
            return Directory.GetFiles(folder)
                .Where(f => ImageExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal)
                .FirstOrDefault();
        }
    }
}
