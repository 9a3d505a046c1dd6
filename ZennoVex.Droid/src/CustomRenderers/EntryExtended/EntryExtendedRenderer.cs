/*
 * Adjusts the native EditText for the Forms EntryExtended. It uses a signed decimal keypad when a
 * numeric keyboard needs a minus, disables the fullscreen extract editor, picks a cursor drawable
 * from CursorColor and uses a transparent background when HasBorder is false. After each focus
 * change it waits, then asks the keyboard provider from the Splat locator to invalidate its
 * listener.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views.InputMethods;
using Java.Lang;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Providers.Keyboard;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using EntryForms = ZennoVex.Controls.EntryExtended.EntryExtended;

[assembly: Xamarin.Forms.ExportRenderer(typeof(ZennoVex.Controls.EntryExtended.EntryExtended), typeof(ZennoVex.Droid.CustomRenderers.EntryExtended.EntryExtendedRenderer))]
namespace ZennoVex.Droid.CustomRenderers.EntryExtended {
    public class EntryExtendedRenderer : EntryRenderer {
        public EntryExtendedRenderer(Context context) : base(context) {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e) {
            base.OnElementChanged(e);
            // Assumes the element is an EntryExtended; HasNumericMinus only matters with the
            // Numeric keyboard.
            if (Element.Keyboard == Keyboard.Numeric && ((EntryForms)e.NewElement).HasNumericMinus) {
                // Add keyboard minus 
                Control.InputType = Android.Text.InputTypes.ClassNumber |
                           Android.Text.InputTypes.NumberFlagDecimal |
                           Android.Text.InputTypes.NumberFlagSigned;
            }
            // NoExtractUi keeps landscape editing in place instead of opening a fullscreen editor;
            // it is ORed in so existing IME options are kept.
            Control.ImeOptions = Control.ImeOptions | (ImeAction)ImeFlags.NoExtractUi;
            // Add cursor color
            SetCursorColor();

            //remove material line
            SetBorder();
        }

        protected override async void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == EntryForms.HasBorderProperty.PropertyName)
                SetBorder();

            // Runs both when focus is gained and when it is lost.
            if (e.PropertyName == EntryForms.IsFocusedProperty.PropertyName) {
                await Task.Delay(500); // avoid system show keyboard after show DateTimePicker
                Locator.Current.GetService<IKeyboardProvider>().InvalidateListener();
            }
        }

        /// <summary>
        /// Set Cursor color with resources
        /// </summary>
        private void SetCursorColor() {
            try {
                EntryForms element = (EntryForms)Element;
                // API 29 and later expose SetTextCursorDrawable; older versions get the resource
                // written through JNI into TextView's private mCursorDrawableRes field.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Q) {
                    // Only black and white (R, G and B all 1) map to drawables; any other color
                    // keeps the platform cursor.
                    if (element.CursorColor == Xamarin.Forms.Color.Black) {
                        Control.SetTextCursorDrawable(Resource.Drawable.text_cursor_normal);
                    } else if (element.CursorColor.R == 1 && element.CursorColor.G == 1 && element.CursorColor.B == 1) {
                        Control.SetTextCursorDrawable(Resource.Drawable.text_cursor_secondary);
                    }
                } else {
                    var editor_field_drawable = JNIEnv.GetFieldID(JNIEnv.FindClass(typeof(Android.Widget.TextView)), "mCursorDrawableRes", "I");
                    if (element.CursorColor == Xamarin.Forms.Color.Black) {
                        JNIEnv.SetField(Control.Handle, editor_field_drawable, Resource.Drawable.text_cursor_normal);
                    } else if (element.CursorColor.R == 1 && element.CursorColor.G == 1 && element.CursorColor.B == 1) {
                        JNIEnv.SetField(Control.Handle, editor_field_drawable, Resource.Drawable.text_cursor_secondary);
                    }
                }
            }
            catch(System.Exception ex) {
                // Failures are reported through TrackError instead of breaking renderer setup.
                ex.TrackError();
            }
        }

        /// <summary>
        /// Remove Material border
        /// </summary>
        private void SetBorder() {
            // An invisible stroked rectangle replaces the background, which removes the underline.
            // When HasBorder is true, the background is left as it is.
            if (!((EntryForms)Element).HasBorder) {
                ShapeDrawable shape = new ShapeDrawable(new Android.Graphics.Drawables.Shapes.RectShape());
                shape.Paint.Alpha = 0;
                shape.Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);
                Control?.SetBackground(shape);
            }
        }
    }
}
