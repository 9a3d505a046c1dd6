/*
 * Code-behind for a content view whose paired XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.BaseViews.Fragments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupBar : ContentView
    {
        public PopupBar()
        {
            // Builds the XAML-defined children, which are unavailable before this call.
            InitializeComponent();
        }
    }
}
