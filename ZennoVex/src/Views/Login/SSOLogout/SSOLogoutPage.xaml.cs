/*
 * Watches the full-screen page's web view loads and, when a loaded URL mentions a redirection,
 * logoff or logon step, shows loading and starts the view model's login flow once. Initialize
 * supplies a view model when none is bound; without one the load handler does nothing.
 */
using System;
using System.Threading.Tasks;
using ZennoVex.ViewModels.Login.SSOLogout;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.Controls.WebViewAuth;

namespace ZennoVex.Views.Login.SSOLogout
{
    [FullScreen]
    public partial class SSOLogoutPage : BasePage
    {
        /// <summary>
        /// Set on the first matching load and never cleared, so later matching loads only show
        /// loading again.
        /// </summary>
        private bool isLoggedOff;

        public SSOLogoutPage()
        {
            InitializeComponent();
        }

        public SSOLogoutViewModel ViewModel
        {
            get { return BindingContext as SSOLogoutViewModel; }
        }

        public override void Initialize()
        {
            base.Initialize();
            if (ViewModel == null)
            {
                BindingContext = new SSOLogoutViewModel();
            }
        }

        private async void WebView_Loaded(object sender, LoadEventArgs e)
        {
            // Lowercased so the checks below match any casing, for example LogOff.
            var result = e?.UrlRequest?.ToLower();

            if (result != null && ViewModel != null)
            {
                if (result.Contains("redirectionview") || result.Contains("logoff") || result.Contains("logon"))
                {
                    ViewModel.IsLoading = true;
                    if (!isLoggedOff)
                    {
                        isLoggedOff = true;
                        await Task.Delay(1000);
                        ViewModel?.CoordinatorLogin();
                    }
                }
            }
            Console.WriteLine(e?.UrlRequest);
        }
    }
}
