/*
 * XAML-compiled page on BasePage; its constructor only loads the layout.
 */
using ZennoVex.Views.BaseViews;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.MobileIron
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MobileIronFailedPage : BasePage
    {
        public MobileIronFailedPage()
        {
            // Builds the controls declared in the paired XAML.
            InitializeComponent();
        }
    }
}
