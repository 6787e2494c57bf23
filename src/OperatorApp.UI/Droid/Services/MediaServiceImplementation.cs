using OperatorApp.Core.Interfaces;
using OperatorApp.Core.Models;

namespace OperatorApp.UI.Droid.Services
{
    /// <summary>
    /// Lists the photos in the app's pictures folder on external storage, newest first. The search
    /// runs off the UI thread; a cancelled token ends it with OperationCanceledException.
    /// </summary>
    public class MediaServiceImplementation : IMediaService
    {
        static readonly string[] photoExtensions = { ".jpg", ".jpeg", ".png" };

        public Task<IList<MediaAssest>> RetrieveMediaAssetsAsync(CancellationToken cancellationToken)
        {
            return Task.Run<IList<MediaAssest>>(() =>
            {
                var folder = Android.App.Application.Context.GetExternalFilesDir(Android.OS.Environment.DirectoryPictures).Path;
                var assets = new List<MediaAssest>();
                foreach (var path in Directory.EnumerateFiles(folder).OrderByDescending(File.GetLastWriteTimeUtc))
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    if (photoExtensions.Contains(Path.GetExtension(path).ToLowerInvariant()))
                        assets.Add(new MediaAssest { Path = path });
                }
                return assets;
            }, cancellationToken);
        }
    }
}
