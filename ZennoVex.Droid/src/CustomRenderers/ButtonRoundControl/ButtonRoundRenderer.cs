/*
 * Renders ButtonRound on Android as a one-line native button with a generated background drawable
 * and a long-press command. SetColors derives the text colors and the drawable from the element's
 * colors, corner radius and corner flags; it runs on every child draw and whenever BackgroundColor
 * changes, while corner flag changes only request a redraw. Accessibility events fill in a spoken
 * description from Tag and Text, and detaching from the window puts the AutomationId back as the
 * description.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using Android.Views.Accessibility;
using Android.Widget;
using System;
using System.ComponentModel;
using ZennoVex.Controls.ButtonRoundControl;
using ZennoVex.Droid.CustomRenderers.ButtonRoundControl;
using ZennoVex.Droid.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Button = Xamarin.Forms.Button;
using Color = Xamarin.Forms.Color;
using View = Android.Views.View;

[assembly: ExportRenderer(typeof(ButtonRound), typeof(ButtonRoundRenderer))]
namespace ZennoVex.Droid.CustomRenderers.ButtonRoundControl
{
    public class ButtonRoundRenderer : ButtonRenderer
    {
        public ButtonRoundRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
            var view = (ButtonRound)Element;
            if (view is null || Control is null)
            {
                return;
            }

            // One line only; DrawChild adds an end ellipsis once the button grows past MaxWidth.
            Control.SetMaxLines(1);

            // Attached only when there was no previous element, so a renderer that receives a new
            // element keeps a single handler.
            if (e.OldElement is null)
            {
                // The lambda reads the current element when it runs, so the command and parameter
                // come from that element.
                Control.LongClick += (b, c) => { var current = Element as ButtonRound; current?.LongpressCommand?.Execute(current.CommandParameter); };
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == ButtonRound.IsRoundedLeftCornersProperty.PropertyName
                || e.PropertyName == ButtonRound.IsRoundedRightCornersProperty.PropertyName)
            {
                // Corner flags change the drawable's shape; the redraw reaches DrawChild, which
                // rebuilds the background through SetColors.
                Invalidate();
            }

            if (e.PropertyName == VisualElement.BackgroundColorProperty.PropertyName)
            {
                SetColors();
            }
        }

        public override bool OnRequestSendAccessibilityEvent(View child, AccessibilityEvent e)
        {
            if (MiscUtils.IsAccessibilityEnabled(Context) && child != null)
            {
                if (e.EventType == EventTypes.ViewHoverEnter || e.EventType == EventTypes.ViewAccessibilityFocused)
                {
                    // A description is filled in only when no accessible name is set but an
                    // AutomationId exists.
                    if (string.IsNullOrEmpty(AutomationProperties.GetName(Element)) && !string.IsNullOrEmpty(Element.AutomationId))
                    {
                        // Spoken text is Tag, then Text, then a period, e.g. Tag "Step 2" and Text
                        // "Next" give "Step 2 Next."; a null Tag leaves a leading space.
                        child.ContentDescription = $"{(Element as ButtonRound)?.Tag} {Element.Text}.";
                    }
                }
            }
            return base.OnRequestSendAccessibilityEvent(child, e);
        }

        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();

            // Restores the AutomationId as the description, replacing any Tag and Text description
            // set during accessibility events.
            if (!string.IsNullOrEmpty(Element.AutomationId))
            {
                Control.ContentDescription = Element.AutomationId;
            }
        }

        private void SetColors()
        {
            var buttonRound = (ButtonRound)Element;
            var notPressed = buttonRound.BackgroundColor.ToAndroid();

            // Transparent or white backgrounds use the border color as the drawable's second color
            // and a stateful text color; any other background keeps a fixed TextColor and uses the
            // background adjusted by ModifyColor(0.8f).
            if (buttonRound.BackgroundColor == Color.Transparent || buttonRound.BackgroundColor == Color.White)
            {
                notPressed = buttonRound.BorderColor.ToAndroid();

                // A negative attribute means the state must be absent, and the first matching row
                // wins, so TextColor shows only when none of pressed, focused or selected holds;
                // each of those states shows white.
                var colorStates = new int[][]
                {
                    new[] { -Android.Resource.Attribute.StatePressed, -Android.Resource.Attribute.StateFocused, -Android.Resource.Attribute.StateSelected },
                    new[] { Android.Resource.Attribute.StatePressed },
                    new[] { Android.Resource.Attribute.StateFocused },
                    new[] { Android.Resource.Attribute.StateSelected }
                };
                var colors = new int[]
                {
                    buttonRound.TextColor.ToAndroid().ToArgb(),
                    Color.White.ToAndroid().ToArgb(),
                    Color.White.ToAndroid().ToArgb(),
                    Color.White.ToAndroid().ToArgb()
                };

                Control.SetTextColor(new ColorStateList(colorStates, colors));
            }
            else
            {
                Control.SetTextColor(buttonRound.TextColor.ToAndroid());
                notPressed = notPressed.ModifyColor(0.8f);
            }

            // Passes the background color, the color chosen above, the border color, 1 dp and
            // CornerRadius converted to pixels, and which corners are rounded.
            var canvasDrawable = ShapeUtils.GenerateDrawable(
                buttonRound.BackgroundColor.ToAndroid(),
                notPressed,
                buttonRound.BorderColor.ToAndroid(),
                Context.DpToPixel(1),
                Context.DpToPixel(buttonRound.CornerRadius),
                buttonRound.IsRoundedLeftCorners,
                buttonRound.IsRoundedRightCorners);

#pragma warning disable CS0618
            Control.SetBackground(canvasDrawable);
#pragma warning restore CS0618
        }

        protected override bool DrawChild(Canvas canvas, View child, long drawingTime)
        {
            var buttonRound = (ButtonRound)Element;

            // MaxWidth is in dp and Control.Width in pixels, so the limit is scaled by density:
            // MaxWidth 100 at density 2.0 clamps once the control is wider than 200 px, setting
            // WidthRequest to 100 and ellipsizing the end.
            if (buttonRound.MaxWidth > 0 && Control.Width > buttonRound.MaxWidth * Resources.DisplayMetrics.Density)
            {
                buttonRound.WidthRequest = buttonRound.MaxWidth;
                Control.Ellipsize = TextUtils.TruncateAt.End;
            }

            // Rebuilds the background drawable on every child draw, not only on BackgroundColor
            // changes.
            SetColors();
            return base.DrawChild(canvas, child, drawingTime);
        }
    }
}
