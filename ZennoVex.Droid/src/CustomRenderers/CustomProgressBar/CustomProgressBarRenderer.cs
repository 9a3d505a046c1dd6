/*
 * Gives the Forms CustomProgressBar the app's progress_drawable as its native progress drawable.
 * Other ProgressBar elements are left with the platform look.
 */
using Android.Content;
using Xamarin.Forms;
using Android.Graphics.Drawables;
using Xamarin.Forms.Platform.Android;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.ExportRenderer(typeof(ZennoVex.Controls.CustomProgressBar.CustomProgressBar), typeof(ZennoVex.Droid.CustomRenderers.CustomProgressBar.CustomProgressBarRenderer))]
namespace ZennoVex.Droid.CustomRenderers.CustomProgressBar {
    public class CustomProgressBarRenderer : ProgressBarRenderer {
        public CustomProgressBarRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<ProgressBar> e) {
            base.OnElementChanged(e);

            // Runs only for the first element attached, so the drawable is set once and not again
            // when the element is replaced.
            if (e.OldElement != null || Element == null) {
                return;
            }

            if (!(Element is ZennoVex.Controls.CustomProgressBar.CustomProgressBar)) {
                return;
            }

            Drawable progressDrawable = AndroidX.Core.Content.ContextCompat.GetDrawable(Context, Resource.Drawable.progress_drawable);
            Control.ProgressDrawable = progressDrawable;
        }
    }
}
