using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android.FastRenderers;
using Xamarin.Forms.Platform.Android;

namespace ZennoVex.Droid.CustomRenderers.AutoResizableCarouselView
{
    /// <summary>
    /// Uses the Forms CarouselView renderer with no changes.
    /// </summary>
    public class AutoResizableCarouselViewRenderer : CarouselViewRenderer
    {
        public AutoResizableCarouselViewRenderer(Context context) : base(context)
        {
        }
    }
}
