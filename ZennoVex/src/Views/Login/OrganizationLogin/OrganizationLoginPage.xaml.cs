/*
 * Full-screen login page bound to an organization login view model, which Initialize creates only
 * when no matching binding context was set beforehand.
 */
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Login.OrganizationLogin;
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Login.OrganizationLogin
{
    [FullScreen]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrganizationLoginPage : BasePage
    {
        /// <summary>
        /// Hides the base ViewModel; the as cast yields null if BindingContext is unset or another
        /// type.
        /// </summary>
        public new OrganizationLoginViewModel ViewModel => BindingContext as OrganizationLoginViewModel;


        public OrganizationLoginPage()
        {
            InitializeComponent();
        }

        public override void Initialize()
        {
            base.Initialize();
            // Keeps any view model assigned before Initialize runs.
            if (ViewModel == null)
            {
                BindingContext = new OrganizationLoginViewModel();
            }
        }

    }
}
