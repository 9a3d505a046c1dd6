/*
 * Draws a two-color gradient behind the children of a GradientContentView. The renderer builds one
 * GradientDrawable when an element is attached and refreshes its colors when the start or end
 * color changes. It calls Invalidate for size, orientation and chip-state changes so that
 * DrawChild runs again. DrawChild sets the drawable's bounds, type, orientation and corner radii,
 * and lets SetDisabledView swap in grey or white colors for a disabled ChipsSelectableTagView. It
 * then paints the drawable and draws the child on top.
 */
#nullable enable

using System;
using System.ComponentModel;
using Android.Views;
using Android.Graphics.Drawables;
using Xamarin.Forms.Platform.Android;
using ZennoVex.Controls.GradientContentView;
using ZennoVex.Extensions;
using FFImageLoading.Extensions;
using Android.Runtime;
using ZennoVex.Templates.Chips;

[assembly: Xamarin.Forms.ExportRenderer(typeof(ZennoVex.Controls.GradientContentView.GradientContentView), typeof(ZennoVex.Droid.CustomRenderers.GradientContentView.GradientContentViewRenderer))]
namespace ZennoVex.Droid.CustomRenderers.GradientContentView
{
    public class GradientContentViewRenderer : ViewRenderer<Controls.GradientContentView.GradientContentView, global::Android.Views.View>
    {
        public GradientContentViewRenderer(global::Android.Content.Context context) : base(context)
        {
        }

        /// <summary>
        /// Created in OnElementChanged and reused for every draw; it stays null until an element is
        /// attached.
        /// </summary>
        public GradientDrawable? GradientDrawable { get; set; }

        protected override void OnElementChanged(ElementChangedEventArgs<Controls.GradientContentView.GradientContentView> e)
        {
            base.OnElementChanged(e);
            if (Element != null)
            {
                // A new drawable is made for each attached element and seeded with its start and
                // end colors. Orientation, shape and corners are applied later, at draw time.
                GradientDrawable = new GradientDrawable();
                GradientDrawable.SetColors(new int[]
                {
                    Element.StartColor.ToAndroid(),
                    Element.EndColor.ToAndroid()
                });
            }
        }

        protected override void OnElementPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (GradientDrawable != null && Element != null)
            {
                // Color changes go straight into the drawable, and Invalidate then schedules a
                // redraw.
                if (e.PropertyName == Controls.GradientContentView.GradientContentView.StartColorProperty.PropertyName
                            || e.PropertyName == Controls.GradientContentView.GradientContentView.EndColorProperty.PropertyName)
                {
                    GradientDrawable.SetColors(new int[]
                    {
                        Element.StartColor.ToAndroid(),
                        Element.EndColor.ToAndroid()
                    });
                    Invalidate();
                }

                // These properties leave the drawable alone here. They only force a redraw, so
                // that DrawChild reapplies the bounds, the orientation and the disabled styling.
                // IsDisabled and IsSelected are matched by name only.
                if (e.PropertyName == Xamarin.Forms.VisualElement.WidthProperty.PropertyName
                             || e.PropertyName == Xamarin.Forms.VisualElement.HeightProperty.PropertyName
                             || e.PropertyName == Xamarin.Forms.VisualElement.WidthRequestProperty.PropertyName
                             || e.PropertyName == Xamarin.Forms.VisualElement.HeightRequestProperty.PropertyName
                             || e.PropertyName == Controls.GradientContentView.GradientContentView.OrientationProperty.PropertyName
                             || e.PropertyName == nameof(ChipsSelectableTagView.IsDisabled)
                             || e.PropertyName == nameof(ChipsSelectableTagView.IsSelected))
                {
                    Invalidate();
                }

            }
        }

        protected override bool DrawChild(global::Android.Graphics.Canvas canvas, global::Android.Views.View child, long drawingTime)
        {
            try
            {
                // The drawable is sized to the canvas clip area, so it fills the region being
                // drawn for this child.
                GradientDrawable!.Bounds = canvas.ClipBounds;

                // Radial gradients use a fixed radius of 1000 pixels. Other orientations use
                // top-to-bottom for Vertical and left-to-right for anything else.
                if (Element!.Orientation == GradientOrientation.Radial)
                {
                    GradientDrawable.SetGradientType(GradientType.RadialGradient);
                    GradientDrawable.SetGradientRadius(1000);
                }
                else
                {
                    GradientDrawable.SetOrientation(Element.Orientation == GradientOrientation.Vertical ?
                        GradientDrawable.Orientation.TopBottom :
                        GradientDrawable.Orientation.LeftRight);
                }


                // CornerRadius is in device-independent units, and multiplying by the density
                // gives pixels: 8 at density 2.75 gives 22. All eight values (x and y for each of
                // the four corners) use the same radius.
                var cornerRadius = Element.CornerRadius * Resources!.DisplayMetrics!.Density;
                GradientDrawable.SetCornerRadii(new[] { cornerRadius, cornerRadius, cornerRadius, cornerRadius, cornerRadius, cornerRadius, cornerRadius, cornerRadius });

                // The disabled colors override the gradient for this draw, and the normal colors
                // come back once the chip is enabled again.
                SetDisabledView();

                GradientDrawable.Draw(canvas);
                // The drawable is painted before the base call, so the gradient lies beneath the
                // child. Any exception is reported through TrackError, and false is returned in
                // place of the base result.
                return base.DrawChild(canvas, child, drawingTime);
            }
            catch (Exception exp)
            {
                exp.TrackError();
                return false;
            }
        }

        /// <summary>
        /// Changes only ChipsSelectableTagView elements. Disabled and unselected gives a white fill
        /// with a 1 dp grey outline. Disabled and selected gives a grey fill with the same outline.
        /// </summary>
        private void SetDisabledView()
        {
            if (Element is ChipsSelectableTagView ChipsSelectableTagView)
            {
                if (ChipsSelectableTagView.IsDisabled)
                {
                    if (!ChipsSelectableTagView.IsSelected)
                    {
                        GradientDrawable.SetColors(new int[]
                         { Android.Graphics.Color.White,Android.Graphics.Color.White });
                        GradientDrawable.SetStroke(UnitsExtensions.DpToPixels(1), new Android.Graphics.Color(146, 146, 146));
                    }
                    else
                    {
                        GradientDrawable.SetColors(new int[]
                                      { new Android.Graphics.Color(146, 146, 146), new Android.Graphics.Color(146, 146, 146)});
                        GradientDrawable.SetStroke(UnitsExtensions.DpToPixels(1), new Android.Graphics.Color(146, 146, 146));
                    }
                }
                else
                {
                    // An enabled chip gets back the element's own colors and a zero-width
                    // transparent stroke, which removes an outline left by an earlier disabled
                    // draw.
                    GradientDrawable!.SetColors(new int[]
                    {
                        Element.StartColor.ToAndroid(),
                        Element.EndColor.ToAndroid()
                    });
                    GradientDrawable.SetStroke(0, Android.Graphics.Color.Transparent);
                }
            }
        }
    }
}
