/*
 * A full-screen login error page that gives itself a default view model during initialization if
 * none has been bound yet.
 */
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Login.Error;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Login.Error
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [FullScreen]
    public partial class LoginErrorPage : BasePage
    {
        /// <summary>
        /// Returns null when the binding context is unset or holds another type, which is what
        /// Initialize checks for.
        /// </summary>
        public LoginErrorViewModel ViewModel => BindingContext as LoginErrorViewModel;

        public LoginErrorPage()
        {
            InitializeComponent();
        }

        public override void Initialize()
        {
            base.Initialize();

            // A view model already assigned before this point is kept and not replaced.
            if (ViewModel == null)
            {
                BindingContext = new LoginErrorViewModel();
            }
        }
    }
}
