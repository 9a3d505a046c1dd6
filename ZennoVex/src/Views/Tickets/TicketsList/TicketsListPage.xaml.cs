/*
 * Shows the tickets list, creating and initializing its own view model when none is bound, and
 * clears the list's selection when the view model raises UnselectItems or an item is selected
 * outside landscape tablet mode.
 */
using Syncfusion.ListView.XForms;
using ZennoVex.Services.Navigation;
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.ViewModels.Tickets.TicketsList;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tickets.TicketsList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Master, Root(NavigationStack.NotDefined)]
    public partial class TicketsListPage : BasePage
    {
        public TicketsListViewModel ViewModel => BindingContext as TicketsListViewModel;

        public TicketsListPage()
        {
            InitializeComponent();
        }

        public override void Initialize()
        {
            // Only a missing view model is created here; a binding context assigned elsewhere is
            // kept and is not initialized by this page.
            if (ViewModel == null)
            {
                BindingContext = new TicketsListViewModel();
                ViewModel.Initialize(null);
                ViewModel.OnInitialized();
            }

            // Each Initialize call adds another handler.
            ViewModel.UnselectItems += UnselectListViewItems;

            base.Initialize();
        }  

        void ListView_OnSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // In landscape tablet mode the selection is kept; otherwise it is cleared right after
            // it changes.
            if (!DeviceService.IsLandscapeTabletMode)
            {
                ClearSelecting();
            }   
        }

        private void ClearSelecting()
        {
            UnselectListViewItems();
        }

        /// <summary>
        /// The clear is posted to the main thread, whichever thread raised the event.
        /// </summary>
        private void UnselectListViewItems() => Device.BeginInvokeOnMainThread(() => TicketsListPageListView.SelectedItems.Clear());
    }
}
