/*
 * Code-behind for a XAML page compiled at build time, tagged with the FullScreen attribute, built
 * on BasePage.
 */
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Login.LoginPreferences
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [FullScreen]
    public partial class LoginPreferencesPage : BasePage
    {
        public LoginPreferencesPage()
        {
            // Builds the page's XAML-defined elements; they are unavailable until this runs.
            InitializeComponent();
        }
    }
}
