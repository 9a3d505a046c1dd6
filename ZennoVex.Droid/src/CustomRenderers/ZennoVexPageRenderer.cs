/*
 * Renders every ContentPage and hides the soft keyboard when a touch ends outside any text field.
 * OnInterceptTouchEvent inspects each finger-up on the page and tests the touch point against the
 * focusable EditTexts found below. It calls the keyboard provider only when none of them contains
 * the point. The base result is always returned, so child views still receive the event.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Splat;
using ZennoVex.Droid.CustomRenderers;
using ZennoVex.Droid.Utilities;
using ZennoVex.Providers.Keyboard;
using ZennoVex.Views.Tasks;
using ZennoVex.Views.Tasks.CreateEdit;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.ContentPage), typeof(ZennoVex.Droid.CustomRenderers.ZennoVexPageRenderer))]
namespace ZennoVex.Droid.CustomRenderers
{
    public class ZennoVexPageRenderer : PageRenderer
    {
        public ZennoVexPageRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Page> e)
        {
            base.OnElementChanged(e);

            // Setup runs only for a first attach; element swaps and removal return early.
            if(e.OldElement != null || Element == null)
            {
                return;
            }

            if (Element != null)
            {
                // ViewGroups skip their own drawing by default; this turns drawing on for the page
                // view.
                SetWillNotDraw(false);
            }
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            if (ev.Action == MotionEventActions.Up)
            {
                // EditDescriptionPage is exempt from keyboard hiding.
                if (Element is EditDescriptionPage)
                {
                    return base.OnInterceptTouchEvent(ev);
                }
                var isViewClicked = false;
                // Stops at the first EditText whose area contains the screen coordinates RawX and
                // RawY; other focusable views are skipped.
                foreach (var focusable in GetFocusables(FocusSearchDirection.Down))
                {
                    if (focusable is EditText editText)
                    {
                        isViewClicked = MiscUtils.IsPointInsideView(editText, ev.RawX, ev.RawY);
                        if (isViewClicked)
                        {
                            break;
                        }
                    }
                }

                if (!isViewClicked)
                {
                    Locator.Current.GetService<IKeyboardProvider>().HideKeyboard();
                }
            }
            return base.OnInterceptTouchEvent(ev);
        }

        protected override void OnAttachedToWindow()
        {
        }

        protected override void OnDetachedFromWindow()
        {
        }
    }
}
