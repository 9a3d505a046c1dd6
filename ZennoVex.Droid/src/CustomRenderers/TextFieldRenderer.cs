/*
 * Renders every Entry with the extracted fullscreen keyboard UI turned off, on top of whatever IME
 * options the base renderer already set. Whenever IsFocused changes, in either direction, it waits
 * 500 ms and then asks the IKeyboardProvider from the Splat locator to invalidate its listener.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using Android.Content;
using Android.Views.InputMethods;
using Splat;
using ZennoVex.Droid.CustomRenderers;
using ZennoVex.Providers.Keyboard;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Entry), typeof(TextFieldRenderer))]
namespace ZennoVex.Droid.CustomRenderers
{
    public class TextFieldRenderer : EntryRenderer
    {
        public TextFieldRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);
            if (Control != null) 
            {
                // OR-ing keeps the existing IME action; only the NoExtractUi flag is added.
                Control.ImeOptions = Control.ImeOptions | (ImeAction)ImeFlags.NoExtractUi;
            }
        }

        protected async override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == "IsFocused")
            {
                // The provider call runs 500 ms after the focus change; several focus changes
                // within that window each schedule their own call.
                await Task.Delay(500);

                Locator.Current.GetService<IKeyboardProvider>().InvalidateListener();
            }
        }
    }
}
