/*
 * A ContentView whose whole layout comes from its paired XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.BaseViews.Fragments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NavigationBar : ContentView
    {
        public NavigationBar()
        {
            // Builds the XAML-declared children; without this call the view has no content.
            InitializeComponent();
        }
    }
}
