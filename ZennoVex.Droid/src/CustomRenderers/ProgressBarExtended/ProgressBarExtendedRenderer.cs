/*
 * Applies a custom bar thickness and color to a ProgressBarExtended. The thickness comes from
 * scaling the native bar vertically by ProgressHeight. The color comes from tinting the progress
 * drawable with a SrcIn filter, so only its painted pixels take ProgressColor.
 */
#nullable enable

using Android.Content;
using Android.Graphics;
using Android.Widget;
using Xamarin.Forms.Platform.Android;
using ZennoVex.Controls.ProgressBarExtended;

[assembly: Xamarin.Forms.ExportRenderer(typeof(ZennoVex.Controls.ProgressBarExtended.ProgressBarExtended), typeof(ZennoVex.Droid.CustomRenderers.ProgressBarExtended.ProgressBarExtendedRenderer))]
namespace ZennoVex.Droid.CustomRenderers.ProgressBarExtended
{
    public class ProgressBarExtendedRenderer : ProgressBarRenderer
    {
        public ProgressBarExtendedRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ProgressBar> e)
        {
            base.OnElementChanged(e);

            // Setup runs only on first attach, when there was no previous element.
            if (e.OldElement != null || Element == null)
            {
                return;
            }

            if (Element is not ZennoVex.Controls.ProgressBarExtended.ProgressBarExtended progressBarExtended)
            {
                return;
            }

            // ProgressHeight acts as a scale factor, not a height: 3 makes the bar three times its
            // default thickness.
            Control.ScaleY = (float)progressBarExtended.ProgressHeight;
            Control.ProgressDrawable.SetColorFilter(new PorterDuffColorFilter(progressBarExtended.ProgressColor.ToAndroid(), PorterDuff.Mode.SrcIn));
        }

        protected override void OnElementPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (Element == null || Control == null) return;

            if (Element is not ZennoVex.Controls.ProgressBarExtended.ProgressBarExtended progressBarExtended)
            {
                return;
            }

            // The color filter is reapplied on every property change, whatever changed; the scale
            // is updated only when ProgressHeight changes.
            Control.ProgressDrawable.SetColorFilter(new PorterDuffColorFilter(progressBarExtended.ProgressColor.ToAndroid(), PorterDuff.Mode.SrcIn));

            if (e.PropertyName == ZennoVex.Controls.ProgressBarExtended.ProgressBarExtended.ProgressHeightProperty.PropertyName)
            {
                Control.ScaleY = (float)progressBarExtended.ProgressHeight;
            }
        }
    }
}
