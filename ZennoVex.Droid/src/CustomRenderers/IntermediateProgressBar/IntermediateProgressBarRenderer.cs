/*
 * Registers this renderer for IntermediateProgressBar, so the native Android bar is created in
 * indeterminate mode and shows a looping animation instead of a filled amount.
 */
#nullable enable

using Xamarin.Forms.Platform.Android;
using Android.Content;
using AProgressBar = Android.Widget.ProgressBar;

[assembly: Xamarin.Forms.ExportRenderer(typeof(ZennoVex.Controls.IntermediateProgressBar.IntermediateProgressBar), typeof(ZennoVex.Droid.CustomRenderers.IntermediateProgressBar.IntermediateProgressBarRenderer))]
namespace ZennoVex.Droid.CustomRenderers.IntermediateProgressBar
{
    /// <summary>
    /// Progress bar that always runs in indeterminate mode.
    /// </summary>
    public class IntermediateProgressBarRenderer : ProgressBarRenderer
    {
        #region Constructors

        public IntermediateProgressBarRenderer(Context context) : base(context)
        {
        }

        #endregion

        #region Methods

        protected override AProgressBar CreateNativeControl()
        {
            AProgressBar aProgressBar = base.CreateNativeControl();
            // This is set right after the base creates the bar, so Android ignores the element's
            // Progress value and animates instead.
            aProgressBar.Indeterminate = true;
            return aProgressBar;
        }

        #endregion
    }
}
