/*
 * Code-behind for a login page that shows no navigation bar and binds to a
 * SharedDeviceAuthViewModel. Initialize makes sure that view model exists, OnAppearing passes it a
 * layout height, and the list and menu handlers reset selection or forward removals to it.
 */
using System;
using ZennoVex.Controls.LoggedUserList;
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.ViewModels.BaseViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.ViewModels.Login.SharedDeviceAuth;
namespace ZennoVex.Views.Login.SharedDeviceAuth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [FullScreen]
    public partial class SharedDeviceAuthPage
    {
        /// <summary>
        /// Yields null when the binding context is unset or of another type, so callers must check
        /// it.
        /// </summary>
        public SharedDeviceAuthViewModel ViewModel => BindingContext as SharedDeviceAuthViewModel;

        public SharedDeviceAuthPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
        }

        public override void Initialize()
        {
            base.Initialize();

            // Keeps any view model bound earlier and creates one only when none is present, so
            // ViewModel is non-null on the next line.
            if (ViewModel == null)
            {
                BindingContext = new SharedDeviceAuthViewModel();
            }

            ViewModel.IsBackHandled = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            
            if (ViewModel != null)
            {
                // Read when the page appears, so the height may not yet reflect the final layout.
                ViewModel.HeightForUsersVariantsLogin = UsersVariantsLoginStackLayout.Height;
            }
        }

        void ListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var listView = (LoggedUserList)sender;
            // Clearing the selection lets the same row be tapped again and raise a new selection
            // change.
            listView.SelectedItem = null;
        }

        private void MenuItem_Remove(object sender, EventArgs e)
        {
            var menuItem = sender as MenuItem;

            // Senders that are not menu items are ignored; the item's CommandParameter is passed
            // to the remove command unchanged.
            if (menuItem == null)
            {
                return;
            }

            ViewModel.UserRemoveCommand.Execute(menuItem.CommandParameter);
        }
    }
}
