/*
 * Code-behind for a login page derived from BasePage, tagged FullScreen, whose XAML is compiled at
 * build time.
 */
using Xamarin.Forms.Xaml;
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.Views.BaseViews;

namespace ZennoVex.Views.Login.SharedLoginSAML
{
    [FullScreen]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SharedLoginSAMLPage : BasePage
    {
        public SharedLoginSAMLPage()
        {
            // Builds the controls declared in the page's XAML; without this call the page stays
            // empty.
            InitializeComponent();
        }
    }
}
