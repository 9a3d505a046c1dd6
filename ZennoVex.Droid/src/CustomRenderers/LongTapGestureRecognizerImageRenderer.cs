/*
 * Renders LongTappableImage on top of FFImageLoading's CachedImageRenderer and forwards native
 * taps to the element. A long click on the native view calls OnLongTapped, and a plain click calls
 * OnSingleTapped, on the element currently held in the view field.
 */
using Android.Content;
using Android.Views;
using FFImageLoading.Forms;
using FFImageLoading.Forms.Platform;
using ZennoVex.CustomViews;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using LongTapGestureRecognizerImageRenderer = ZennoVex.Droid.CustomRenderers.LongTapGestureRecognizerImageRenderer;

[assembly: ExportRenderer(typeof(LongTappableImage), typeof(LongTapGestureRecognizerImageRenderer))]
namespace ZennoVex.Droid.CustomRenderers
{
    public class LongTapGestureRecognizerImageRenderer : CachedImageRenderer
    {
        private LongTappableImage view;

        public LongTapGestureRecognizerImageRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<CachedImage> e)
        {
            base.OnElementChanged(e);
            // Refreshed on every element change; it becomes null when the element is removed or is
            // not a LongTappableImage.
            view = e.NewElement as LongTappableImage;
            // Handlers are attached only on the first attach, so reusing the renderer for a new
            // element does not add duplicate subscriptions; subscribing to Click also makes the
            // native view clickable.
            if (e.OldElement == null)
            {
                Android.Views.View control = Control;
                // The handlers read view when they run, so they use the current element.
                control.LongClick += (sender, args) =>
                {
                    view.OnLongTapped();
                };

                control.Click += (sender, args) =>
                {
                    view.OnSingleTapped();
                };
            }
        }
    }
}
