/*
 * Renders CustomEditor as a native Android EditText with app-specific styling. When an element is
 * attached, it turns off the fullscreen extracted keyboard UI and sets the text colour from the
 * element's colour string. It also strips the native background and, if asked, the inner padding.
 * With IsScrollEnabled, the text scrolls inside the field with a scrollbar, and DroidTouchListener
 * keeps an enclosing scrolling container from taking over drags that start in the field.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using ZennoVex.Droid.CustomRenderers;
using ZennoVex.CustomViews;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomEditor), typeof(CustomEditorRenderer))]
namespace ZennoVex.Droid.CustomRenderers
{
    public class CustomEditorRenderer: EditorRenderer
    {
        public CustomEditorRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null)
            {
                var element = e.NewElement as CustomEditor;
                Control.ImeOptions = (Android.Views.InputMethods.ImeAction)Android.Views.InputMethods.ImeFlags.NoExtractUi;

                var color = new Android.Graphics.Color();
                // An empty or null EditorColor falls back to black; otherwise the string goes to
                // Color.ParseColor, which accepts forms such as "#RRGGBB" or "#AARRGGBB" and
                // throws for text it cannot parse.
                if (string.IsNullOrEmpty(element.EditorColor))
                {
                    color = Android.Graphics.Color.Black;
                }
                else
                {
                    color = Android.Graphics.Color.ParseColor(element.EditorColor);
                }
                Control.SetTextColor(color);

                // Clearing the background removes the platform EditText drawable, including its
                // underline.
                Control.Background = null;
                if (element.NoInnerPadding)
                {
                    Control.SetPadding(0, 0, 0, 0);
                }

                if(element.IsScrollEnabled)
                {
                    var editText = Control;
                    editText.OverScrollMode = OverScrollMode.Never;
                    editText.ScrollBarStyle = ScrollbarStyles.OutsideInset;
                    editText.SetOnTouchListener(new DroidTouchListener());
                    Control.VerticalScrollBarEnabled = true;

                    // ScrollingMovementMethod lets the text content scroll inside the field when
                    // it is taller than the view.
                    Control.MovementMethod = new Android.Text.Method.ScrollingMovementMethod();
                    Control.ScrollBarStyle = ScrollbarStyles.OutsideInset;

                    // InitializeScrollbars needs a TypedArray; one obtained with no attributes
                    // sets the scrollbars up with default values, and it is recycled right after
                    // because TypedArrays are pooled.
                    TypedArray typedArray = Control.Context.Theme.ObtainStyledAttributes(new int[0]);
                    InitializeScrollbars(typedArray);
                    typedArray.Recycle();
                }
            }
        }
    }

    /// <summary>
    /// Touch listener that keeps parent views from intercepting a gesture while it lasts, so a drag
    /// inside the editor scrolls the editor rather than a surrounding scroll view.
    /// </summary>
    public class DroidTouchListener : Java.Lang.Object, Android.Views.View.IOnTouchListener
    {
        public bool OnTouch(Android.Views.View v, MotionEvent e)
        {
            v.Parent?.RequestDisallowInterceptTouchEvent(true);
            // Once the gesture ends with an up action, parents may intercept touches again.
            if ((e.Action & MotionEventActions.Up) != 0 && (e.ActionMasked & MotionEventActions.Up) != 0)
            {
                v.Parent?.RequestDisallowInterceptTouchEvent(false);
            }
            // Returning false leaves the event unconsumed, so the EditText still handles it for
            // cursor placement, selection and scrolling.
            return false;
        }
    }
}
