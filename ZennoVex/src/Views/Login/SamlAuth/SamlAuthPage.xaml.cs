/*
 * Connects a full-screen web sign-in view to a SamlAuthViewModel: a completed sign-in with a token
 * starts authentication, loading a URL containing "landingpage" sets the view model's waiting
 * flag, and a failure is passed on.
 */
using System;
using ZennoVex.Controls.WebViewAuth;
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.ViewModels.Login.SamlAuth;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Login.SamlAuth
{
 [XamlCompilation(XamlCompilationOptions.Compile),FullScreen]
    public partial class SamlAuthPage : BasePage
    {
        public SamlAuthViewModel ViewModel => BindingContext as SamlAuthViewModel;

        public SamlAuthPage()
        {
            InitializeComponent();
        }

        public override void Initialize()
        {
            base.Initialize();

            // Keeps any view model already bound and creates one only when none is set.
            if (ViewModel == null)
            {
                BindingContext = new SamlAuthViewModel();
            }
        }

        public override void Dispose()
        {
            WebViewAuth.Completed -= WebView_Completed;
            WebViewAuth.Failed -= WebViewAuth_OnFailed;

            WebViewAuth.Loaded -= WebView_Loaded;

            base.Dispose();
        }

        private async void WebView_Completed(object sender, CompleteEventArgs e)
        {
            // Blank tokens are ignored; otherwise the web view is hidden before authentication is
            // awaited.
            if (string.IsNullOrWhiteSpace(e?.Token) || ViewModel == null)
                return;

            WebViewAuth.IsVisible = false;
            await ViewModel.Authenticate(e.Token, e.RefreshToken);
        }

        private void WebView_Loaded(object sender, LoadEventArgs e)
        {
            // ToLower makes the match case-insensitive; a null event or URL leaves the flag
            // unchanged.
            if (e?.UrlRequest?.ToLower().Contains("landingpage") == true && ViewModel != null)
                ViewModel.IsWaitForCompleting = true;
            System.Console.WriteLine(e?.UrlRequest);
        }

        private void WebViewAuth_OnFailed(object sender, EventArgs e)
        {
            ViewModel.Failed();
        }
    }
}
