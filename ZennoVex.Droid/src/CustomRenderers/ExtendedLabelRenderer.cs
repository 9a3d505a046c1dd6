/*
 * Renders ExtendedLabel and pushes its font, size and text decorations onto the native TextView.
 * UpdateUi runs once when the element is attached. It runs again when the text, placeholder,
 * shadow, underline or strike-through properties change. Fonts are resolved by TrySetFont, which
 * tries the assets folder, then a file path, then the default typeface, so a font that cannot be
 * loaded never throws out of the renderer.
 */
using System;
using System.ComponentModel;
using Android.Graphics;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ZennoVex.CustomViews;
using ZennoVex.Droid.CustomRenderers;

[assembly: ExportRenderer(typeof(ExtendedLabel), typeof(ExtendedLabelRenderer))]
namespace ZennoVex.Droid.CustomRenderers
{
    public class ExtendedLabelRenderer : LabelRenderer
    {
        public ExtendedLabelRenderer(Android.Content.Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
         
            // Hard cast: this renderer is exported only for ExtendedLabel, and any other element
            // type would throw InvalidCastException here.
            var view = (ExtendedLabel)Element;
            var control = Control;
            UpdateUi(view, control);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            var view = Element as ExtendedLabel;
            if (view != null && 
                e.PropertyName == Xamarin.Forms.Label.TextProperty.PropertyName ||
                e.PropertyName == Xamarin.Forms.Label.FormattedTextProperty.PropertyName ||
                e.PropertyName == ExtendedLabel.PlaceholderProperty.PropertyName ||
                e.PropertyName == ExtendedLabel.FormattedPlaceholderProperty.PropertyName ||
                e.PropertyName == ExtendedLabel.IsDropShadowProperty.PropertyName ||
                e.PropertyName == ExtendedLabel.IsStrikeThroughProperty.PropertyName ||
                e.PropertyName == ExtendedLabel.IsUnderlineProperty.PropertyName)
            {
                // Control can be null before the native view exists, so updates are skipped until
                // it does.
                var control = Control;
                if (control != null)
                {
                    UpdateUi(view, control);
                }
            }
        }

        private void UpdateUi(ExtendedLabel view, TextView control)
        {
            // FontName takes precedence; FontNameAndroid is used only when FontName is empty, and
            // it is passed through without an extension being added.
            if (string.IsNullOrEmpty(view.FontName) is false)
            {
                var fontName = view.FontName;

                // Appends ".ttf" unless a dot sits exactly four characters from the end: "Lato"
                // becomes "Lato.ttf", "Lato.otf" is kept, and "Lato.woff2" becomes
                // "Lato.woff2.ttf".
                if (fontName.LastIndexOf(".", StringComparison.OrdinalIgnoreCase) != fontName.Length - 4)
                {
                    fontName += ".ttf";
                }

                control.Typeface = TrySetFont(fontName);
            }
            else if (string.IsNullOrEmpty(view.FontNameAndroid) is false)
            {
                control.Typeface = TrySetFont(view.FontNameAndroid);
            }

            // Zero or negative sizes keep the control's current size; Android's TextSize setter
            // treats the value as scaled pixels.
            if (view.FontSize > 0)
            {
                control.TextSize = (float)view.FontSize;
            }

            // Each flag is set or cleared on every pass so turning the property off removes the
            // decoration, and the bitwise operations leave the other paint flags untouched.
            if (view.IsUnderline)
            {
                control.PaintFlags |= PaintFlags.UnderlineText;
            }
            else
            {
                control.PaintFlags &= ~PaintFlags.UnderlineText;
            }

            if (view.IsStrikeThrough)
            {
                control.PaintFlags |= PaintFlags.StrikeThruText;
            }
            else
            {
                control.PaintFlags &= ~PaintFlags.StrikeThruText;
            }
        }

        /// <summary>
        /// Always returns a typeface: first the asset "fonts/&lt;name&gt;", then a file at the
        /// relative path "fonts/&lt;name&gt;", and Typeface.Default if both throw, logging each
        /// failure to the console.
        /// </summary>
        private Typeface TrySetFont(string fontName)
        {
            try
            {
                return Typeface.CreateFromAsset(Context.Assets, $"fonts/{fontName}");
            }
            catch (Exception error1)
            {
                System.Console.WriteLine($"not found in assets. Exception: {error1}");

                try
                {
                    return Typeface.CreateFromFile($"fonts/{fontName}");
                }
                catch (Exception error2)
                {
                    System.Console.WriteLine($"not found by file. Exception: {error2}");
                    return Typeface.Default;
                }
            }
        }
    }
}
