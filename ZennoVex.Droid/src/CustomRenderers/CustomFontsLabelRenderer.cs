/*
 * Applies a custom typeface to every Label that sets FontFamily, by loading an .otf file of that
 * name from the application's asset root. Labels with no element or an empty FontFamily keep what
 * the base LabelRenderer set up, and any failure while loading leaves the current typeface in
 * place.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using ZennoVex.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Label), typeof(CustomFontsLabelRenderer))]
namespace ZennoVex.Droid.CustomRenderers
{
    public class CustomFontsLabelRenderer : LabelRenderer
    {
        public CustomFontsLabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            if (string.IsNullOrEmpty(e.NewElement?.FontFamily) is false)
            {
                try
                {
                    // For example, FontFamily "Lato-Bold" loads the asset "Lato-Bold.otf"; no
                    // folder prefix or other extension is tried.
                    var typeface = Typeface.CreateFromAsset(Context.ApplicationContext.Assets, e.NewElement.FontFamily + ".otf");
                    Control.Typeface = typeface;
                }
                catch (Exception)
                {
                    //fail to load the font
                }
            }
        }
    }
}
