/*
 * Lets a LabelExtendedControl ask the native side for its measured text size and line height. When
 * an element is attached, the renderer assigns two callbacks on the control. The control can call
 * them later to measure its text with the native TextView's typeface and to read the line height
 * in device-independent units.
 */
#nullable enable

using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using ZennoVex.Controls.LabelExtended;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(ZennoVex.Controls.LabelExtended.LabelExtendedControl), typeof(ZennoVex.Droid.CustomRenderers.LabelExtended.LabelExtendedRenderer))]
namespace ZennoVex.Droid.CustomRenderers.LabelExtended
{
    public class LabelExtendedRenderer : LabelRenderer
    {
        public LabelExtendedRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            base.OnElementChanged(e);

            if (!(Element is LabelExtendedControl label))
            {
                return;
            }

            label.OnGetLabelSize = OnGetLabelSize;
            label.OnGetLineHeight = OnGetLineHeight;
        }

        /// <summary>
        /// Measures the label text in a throwaway TextView limited to WidthRequest. It returns the
        /// widest laid-out line as the width and the measured height as the height. It returns
        /// Size.Zero when the element is not a LabelExtendedControl or has no positive
        /// WidthRequest.
        /// </summary>
        Size OnGetLabelSize()
        {
            if (!(Element is LabelExtendedControl label))
            {
                return Size.Zero;
            }
            
            // If we aren't using something that could impact the width of the wrap, just return the default size
            if (label.WidthRequest <= 0)
            {
                return Size.Zero;
            }

            var textView = new TextView(global::Android.App.Application.Context)
            {
                Typeface = Control.Typeface
            };

            textView.SetText(label.Text, TextView.BufferType.Normal);
            textView.SetTextSize(global::Android.Util.ComplexUnitType.Px, (float)label.FontSize);

            // AtMost lets the text wrap at WidthRequest without stretching it to that width; the
            // height is unconstrained, so every line is laid out.
            var widthMeasure = MeasureSpec.MakeMeasureSpec((int)(label.WidthRequest), MeasureSpecMode.AtMost);
            var heightMeasure = MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
            textView.Measure(widthMeasure, heightMeasure);

            var actualWidth = 0d;

            // The width is that of the longest line, so wrapped text narrower than the request
            // reports its real width: lines of 180 and 140 in a request of 200 give 180.
            for (int i = 0; i < textView.Layout.LineCount; i++)
            {
                actualWidth = Math.Max(actualWidth, textView.Layout.GetLineWidth(i));
            }

            return new Size(actualWidth, textView.MeasuredHeight);
        }

        /// <summary>
        /// Converts the native line height from pixels to device-independent units: 44 px at
        /// density 2 gives 22.
        /// </summary>
        double OnGetLineHeight()
        {
            return Control.LineHeight / Resources.DisplayMetrics.Density;
        }
    }
}
