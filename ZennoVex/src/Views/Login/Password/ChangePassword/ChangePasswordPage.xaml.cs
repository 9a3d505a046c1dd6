/*
 * Code-behind for a full-screen change-password page on BasePage, whose constructor only loads its
 * XAML layout.
 */
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Login.Password.ChangePassword
{
    [FullScreen]
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class ChangePasswordPage : BasePage
    {
        public ChangePasswordPage()
        {
            // Builds the controls declared in the paired XAML, compiled ahead of time because of
            // XamlCompilation.
            InitializeComponent();
        }

    }
}
