/*
 * Registers the "ZennoVex" resolution group and the RoundedEffect for Android, so the effect
 * resolves as "ZennoVex.RoundedEffect". Attaching and detaching change nothing on the view. The
 * nested ClipOutlineProvider supplies a rounded-rectangle outline that a view can use for clipping
 * or shadows.
 */
using Android.Graphics;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ZennoVex.CustomViews;
using ZennoVex.Droid.Effects;
using View = Android.Views.View;

[assembly: ResolutionGroupName("ZennoVex")]
[assembly: ExportEffect(typeof(RoundedEffect), "RoundedEffect")]
namespace ZennoVex.Droid.Effects
{
    public class RoundedEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
        }

        protected override void OnDetached()
        {
        }

        public class ClipOutlineProvider : ViewOutlineProvider
        {
            private readonly int _cornerRadius;

            public ClipOutlineProvider(int cornerRadius)
            {
                _cornerRadius = cornerRadius;
            }

            public override void GetOutline(View view, Outline outline)
            {
                // The outline spans the view's full current width and height, with corners of the
                // given radius in pixels.
                outline.SetRoundRect(0, 0, view.Width, view.Height, _cornerRadius);
            }
        }
    }
}
