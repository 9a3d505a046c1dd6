using Xamarin.Forms;

namespace ZennoVex.Controls.Popovers
{
    /// <summary>
    /// The view that hosts a Popup's content; the popup's owner sizes it.
    /// </summary>
    public class MultiPopupView : ContentView
    {
        public MultiPopupView()
        {
            HorizontalOptions = LayoutOptions.Center;
            VerticalOptions = LayoutOptions.Center;
        }
    }
}
