/*
 * Makes Labels that have an AutomationId read their text to accessibility services. While
 * accessibility is enabled, a hover-enter or accessibility-focus event from a child sets that
 * child's content description to the label's text before the event is passed on. When the renderer
 * leaves the window, the description is set back to the AutomationId.
 */
using Android.Content;
using Android.Views.Accessibility;
using ZennoVex.Droid.CustomRenderers;
using ZennoVex.Droid.Utilities;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Label), typeof(ReadableLabelRenderer))]
namespace ZennoVex.Droid.CustomRenderers
{
    public class ReadableLabelRenderer : LabelRenderer
    {
        public ReadableLabelRenderer(Context context) : base(context)
        {
        }

        public override bool OnRequestSendAccessibilityEvent(Android.Views.View child, AccessibilityEvent e)
        {
            // Acts only when the Context extension reports accessibility as enabled and the
            // request comes from an actual child view.
            if (Context.IsAccessibilityEnabled() is true && child != null)
            {
                if (e.EventType == EventTypes.ViewHoverEnter || e.EventType == EventTypes.ViewAccessibilityFocused)
                {
                    if (string.IsNullOrEmpty(Element.AutomationId) is false)
                    {
                        child.ContentDescription = Element.Text;
                    }
                }
            }
            // Base is always called so the event keeps propagating, whether or not the description
            // was changed.
            return base.OnRequestSendAccessibilityEvent(child, e);
        }

        protected override void OnDetachedFromWindow()
        {
            base.OnDetachedFromWindow();
            // Labels without an AutomationId are left alone here too, matching the condition used
            // when the text is set.
            if (string.IsNullOrEmpty(Element.AutomationId) is false)
            {
                Control.ContentDescription = Element.AutomationId;
            }
        }
    }
}
