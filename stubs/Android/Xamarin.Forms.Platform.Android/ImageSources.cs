// Stand-in for Xamarin.Forms.Platform.Android's image source handlers: they load a file, stream or URI image source
// into a (stand-in) bitmap.
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;

namespace Xamarin.Forms.Platform.Android
{
    public interface IImageSourceHandler : IRegisterable
    {
        Task<Bitmap> LoadImageAsync(ImageSource imagesource, Context context, CancellationToken cancelationToken = default(CancellationToken));
    }

    public sealed class FileImageSourceHandler : IImageSourceHandler
    {
        public Task<Bitmap> LoadImageAsync(ImageSource imagesource, Context context, CancellationToken cancelationToken = default(CancellationToken))
        {
            var file = ((FileImageSource)imagesource).File;
            return Task.FromResult(File.Exists(file) ? BitmapFactory.DecodeFile(file) : null);
        }
    }

    public sealed class StreamImagesourceHandler : IImageSourceHandler
    {
        public async Task<Bitmap> LoadImageAsync(ImageSource imagesource, Context context, CancellationToken cancelationToken = default(CancellationToken))
        {
            var streamsource = (StreamImageSource)imagesource;
            using (var stream = await ((IStreamImageSource)streamsource).GetStreamAsync(cancelationToken).ConfigureAwait(false))
            {
                return stream == null ? null : BitmapFactory.DecodeStream(stream);
            }
        }
    }

    public sealed class ImageLoaderSourceHandler : IImageSourceHandler
    {
        private static readonly HttpClient _client = new HttpClient();

        public async Task<Bitmap> LoadImageAsync(ImageSource imagesource, Context context, CancellationToken cancelationToken = default(CancellationToken))
        {
            var uri = ((UriImageSource)imagesource).Uri;
            // The cancellation token is not passed on and the source's cache is bypassed, unlike
            // Xamarin.Forms, which reads through UriImageSource's cached stream.
            var bytes = await _client.GetByteArrayAsync(uri).ConfigureAwait(false);
            return BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);
        }
    }
}
