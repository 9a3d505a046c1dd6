/*
 * Code-behind for a ticket filter page that builds its compiled XAML, exposes the binding context
 * as a typed view model and keeps list rows from staying selected.
 */
using ZennoVex.ViewModels.Tickets.TicketFilter;
using ZennoVex.Views.BaseViews;
using ZennoVex.Resources;
using ZennoVex.Controls.DropDownControl;
using ZennoVex.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Templates.Panels;

namespace ZennoVex.Views.Tickets.TicketFilter
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TicketFilterPage : BasePage
    {
        /// <summary>
        /// Yields null when the binding context is unset or of another type, so callers must check
        /// it.
        /// </summary>
        public TicketFilterViewModel ViewModel => BindingContext as TicketFilterViewModel;

        public TicketFilterPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clearing the selection straight away removes the highlight and lets the same row be
        /// tapped again.
        /// </summary>
        void ListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}
