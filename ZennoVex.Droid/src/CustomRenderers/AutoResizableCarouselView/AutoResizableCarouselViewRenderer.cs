/*
 * The assembly attribute maps every AutoResizableCarouselView to this renderer on Android, so
 * those views are drawn by the Forms carousel renderer.
 */
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android.FastRenderers;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(ZennoVex.Controls.AutoResizableCarouselView.AutoResizableCarouselView), typeof(ZennoVex.Droid.CustomRenderers.AutoResizableCarouselView.AutoResizableCarouselViewRenderer))]
namespace ZennoVex.Droid.CustomRenderers.AutoResizableCarouselView
{
    /// <summary>
    /// Uses the Forms CarouselView renderer with no changes.
    /// </summary>
    public class AutoResizableCarouselViewRenderer : CarouselViewRenderer
    {
        /// <summary>
        /// Only passes the Android context to the base renderer and adds no setup of its own.
        /// </summary>
        public AutoResizableCarouselViewRenderer(Context context) : base(context)
        {
        }
    }
}
