/*
 * Full-screen Xamarin.Forms login page that makes sure a view model is bound and resets its
 * back-handling flag. On each appearance it gives the view model a callback that focuses the
 * password field after a short pause.
 */
using System;
using System.Threading.Tasks;
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Login.SimpleAuth;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Login.SimpleAuth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [FullScreen]
    public partial class SimpleAuthPage : BasePage
    {
        public SimpleAuthViewModel ViewModel => BindingContext as SimpleAuthViewModel;

        public SimpleAuthPage()
        {
            InitializeComponent();
        }

        public override void Initialize()
        {
            base.Initialize();
            // A view model bound from outside is kept. ViewModel reads BindingContext, so this
            // assignment is what makes the next line non-null.
            if (ViewModel == null)
            {
                BindingContext = new SimpleAuthViewModel();
            }

            ViewModel.IsBackHandled = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel?.PrepareLoginScreenForLastLoggedUser(FocusPasswordEntry);
        }

        private async Task FocusPasswordEntry()
        {
            // Focus is asked for after a 250 ms pause and marshalled to the main thread, since
            // focusing touches the native control.
            await Task.Delay(250);
            Device.BeginInvokeOnMainThread(() => PasswordEntry.Focus());
        }

        private void Entry_OnCompleted(object sender, EventArgs e)
        {
            // Runs the delayed focus on the thread pool without awaiting it, so the completion
            // handler returns at once.
            Task.Run(FocusPasswordEntry);
        }

        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }
    }
}
