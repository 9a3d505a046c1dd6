/*
 * Login page shown full screen without a navigation bar that supplies its own view model in
 * Initialize when none was bound, puts focus on the user name entry when it appears, and moves
 * focus to the password entry once the user name is completed.
 */
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.ViewModels.Login.SharedLoginLocal;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using EntryExtended = ZennoVex.Controls.EntryExtended.EntryExtended;

namespace ZennoVex.Views.Login.SharedLoginLocal
{
    [FullScreen]
    public partial class SharedLoginLocalPage : BasePage
    {
        /// <summary>
        /// Null when the binding context is missing or of another type.
        /// </summary>
        public SharedLoginLocalViewModel ViewModel => BindingContext as SharedLoginLocalViewModel;
        
        public SharedLoginLocalPage()
        {
            NavigationPage.SetHasNavigationBar(this,false);
            InitializeComponent();
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            Device.BeginInvokeOnMainThread(() =>
            {
                UserNameEntry.Focus();
            });
        }


        public override void Initialize()
        {
            base.Initialize();
            // A view model bound before Initialize is kept rather than replaced.
            if (ViewModel == null)
            {
                BindingContext = new SharedLoginLocalViewModel();
            }
        }

        private void UserNameEntry_OnCompleted(object sender, System.EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                PasswordEntry.Focus();
            });
        }
    }
}
