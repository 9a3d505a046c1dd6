// Stand-in for FFImageLoading.Forms.Platform (Android): the CachedImage renderer, whose native control is an image view
// that takes taps and long taps.
using Android.Content;
using Android.Widget;
using Xamarin.Forms.Platform.Android;

namespace FFImageLoading.Forms.Platform
{
    public class CachedImageRenderer : ViewRenderer<CachedImage, ImageView>
    {
        public CachedImageRenderer(Context context)
            : base(context)
        {
        }

        public static void Init(bool? enableFastRenderer)
        {
        }

        protected override ImageView CreateNativeControl()
        {
            return new ImageView(Context);
        }
    }
}
