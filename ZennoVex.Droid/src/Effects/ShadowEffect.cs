/*
 * Gives the element's native view a shadow through Android elevation, which exists only from
 * Lollipop (API 21), so older versions are left unchanged. The native Control is used when there
 * is one, otherwise the Container. Property changes after attachment are not reapplied.
 */
using System.ComponentModel;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportEffect(typeof(ZennoVex.Droid.Effects.ShadowEffect), "ShadowEffect")]
namespace ZennoVex.Droid.Effects
{
    public class ShadowEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            if (global::Android.OS.Build.VERSION.SdkInt >= global::Android.OS.BuildVersionCodes.Lollipop)
            {
                var control = this.Control ?? this.Container;
                // Elevation comes from the shadow size attached to the element, and TranslationZ
                // adds a fixed 20 on top, so the view's Z is the shadow size plus 20 pixels.
                var shadowSize = (float)ZennoVex.Effects.ViewEffects.GetShadowSize(Element);
                control.Elevation = shadowSize;
                control.TranslationZ = 20;
            }
        }

        protected override void OnDetached()
        {
            if (global::Android.OS.Build.VERSION.SdkInt >= global::Android.OS.BuildVersionCodes.Lollipop)
            {
                try
                {
                    // Both values are reset to 0, and any exception during the reset is ignored.
                    var control = this.Control ?? this.Container;

                    control.Elevation = 0;
                    control.TranslationZ = 0;
                }
                catch { }
            }
        }

        protected override void OnElementPropertyChanged(PropertyChangedEventArgs e)
        {
        }

        private Drawable GetShadowBackground()
        {
            var shape = new GradientDrawable();
            shape.SetShape(ShapeType.Rectangle);
            shape.SetColor(Color.Lime.ToAndroid());
            return shape;
        }
    }
}
