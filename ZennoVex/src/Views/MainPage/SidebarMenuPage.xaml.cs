/*
 * Shows the sidebar menu bound to its own view model, and hides the sidebar through the navigation
 * service from Splat's locator when the tapped item equals the view model's selected item.
 */
using Splat;
using Syncfusion.ListView.XForms;
using ZennoVex.Controls.CustomPage;
using ZennoVex.Services.Navigation;
using ZennoVex.ViewModels.MainPage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.MainPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SidebarMenuPage : ZennoVexPage
    {
        public SidebarMenuPage()
        {
            InitializeComponent();

            Parent = Application.Current;
            BindingContext = new SidebarMenuViewModel();
        }

        public SidebarMenuViewModel ViewModel => BindingContext as SidebarMenuViewModel;

        private void SfListView_OnItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e)
        {
            // A non-SidebarMenuItem tap casts to null, so this matches only when nothing is
            // selected.
            var viewModel = ViewModel.SelectedMenuItem == (e.ItemData as SidebarMenuItem);
            if (viewModel)
            {
                Locator.Current.GetService<INavigationService>().HideSidebarMenu();
            }
        }
    }
}
