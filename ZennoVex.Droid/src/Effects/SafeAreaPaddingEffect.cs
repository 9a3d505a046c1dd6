/*
 * Android side of SafeAreaPaddingEffect for Layouts. On attach, it remembers the layout's own
 * padding. When the cross-platform effect on the element has IsTopPadding set, it adds 20 units to
 * the top. The padding is recomputed whenever the app resumes or the page orientation changes. On
 * detach, it unsubscribes from both static app events and restores the remembered padding.
 */
using System;
using System.Linq;
using Android.OS;
using Plugin.CurrentActivity;
using ZennoVex.Droid.Effects;
using ZennoVex.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportEffect(typeof(SafeAreaPaddingEffect), "SafeAreaPaddingEffect")]
namespace ZennoVex.Droid.Effects
{
    /// <summary>
    /// Adds extra padding at the top so the view is not cut by the notch.
    /// </summary>
    public class SafeAreaPaddingEffect : PlatformEffect
    {
        /// <summary>
        /// The layout's own padding, stored on attach; the effect pads relative to it and restores
        /// it on detach.
        /// </summary>
        private Xamarin.Forms.Thickness _padding;

        protected override void OnAttached()
        {
            try
            {
                // These are static events holding this instance, so OnDetached must unsubscribe or
                // the effect stays alive and keeps adjusting the layout.
                ZennoVexApp.AppResumed += ZennoVexAppOnAppResumed;
                ZennoVexApp.PageOrientationChanged += PageOrientationChanged;
                if (Element is Layout layout)
                {
                    _padding = layout.Padding;
                }
                SetupPadding();
            }
            catch (Exception e)
            {
                // Failures are reported through TrackError without rethrowing, so an error does
                // not break attaching the element.
                e.TrackError(throwError: false);
            }
        }

        private void ZennoVexAppOnAppResumed(object sender, EventArgs e)
        {
            SetupPadding();
        }

        private void PageOrientationChanged(object sender, EventArgs e)
        {
            SetupPadding();
        }

        private void SetupPadding()
        {
            if (Element is Layout layout)
            {
                // Settings come from the cross-platform effect instance on the element; without
                // one, the padding is left as it is.
                var effect = (ZennoVex.Effects.SafeAreaPaddingEffect)Element.Effects.FirstOrDefault(e => e is ZennoVex.Effects.SafeAreaPaddingEffect);

                if (effect == null)
                {
                    return;
                }

                if (effect.IsTopPadding)
                {
                    // Built from the stored padding rather than the current one, so repeated calls
                    // do not stack: a stored top of 10 always gives 30. When IsTopPadding is
                    // false, the padding is not touched.
                    layout.Padding = new Xamarin.Forms.Thickness(_padding.Left, _padding.Top + 20, _padding.Right, _padding.Bottom);
                }
            }
        }

        protected override void OnDetached()
        {
            ZennoVexApp.PageOrientationChanged -= PageOrientationChanged;
            ZennoVexApp.AppResumed -= ZennoVexAppOnAppResumed;
            if (Element is Layout layout)
            {
                layout.Padding = _padding;
            }
        }
    }
}
