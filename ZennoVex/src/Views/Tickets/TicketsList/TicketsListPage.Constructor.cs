/*
 * Builds a Xamarin.Forms page from its XAML file and tags it with attributes from the app's
 * navigation services.
 */
using ZennoVex.Services.Navigation;
using ZennoVex.Services.Navigation.Attributes;

namespace ZennoVex.Views.Tickets.TicketsList {
    [Xamarin.Forms.Xaml.XamlFilePath("Views/Tickets/TicketsList/TicketsListPage.xaml")]
    [Root(NavigationStack.NotDefined)]
    [Master]
    public partial class TicketsListPage : Views.BaseViews.BasePage {
        public TicketsListPage () {
            // Loads the XAML and creates its controls, so they exist only after this call.
            InitializeComponent ();
        }
    }
}
