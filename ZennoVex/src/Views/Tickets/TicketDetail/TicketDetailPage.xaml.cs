/*
 * Code-behind for the ticket detail page: it reads its view model from the binding context, clears
 * list selection after each pick, and forwards menu taps to the view model's delete-follower
 * command.
 */
using ZennoVex.ViewModels.Tickets.TicketDetail;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tickets.TicketDetail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TicketDetailPage : BasePage
    {
        /// <summary>
        /// Null whenever the binding context is not a TicketDetailViewModel, because of the as
        /// cast.
        /// </summary>
        public TicketDetailViewModel ViewModel => BindingContext as TicketDetailViewModel;

        public TicketDetailPage()
        {
            InitializeComponent();
        }

        private void ListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var ctl = (ListView) sender;
            // Clearing the selection removes the highlight and lets the same row be selected
            // again.
            ctl.SelectedItem = null;
        }


        private void MenuItem_Complete(object sender, System.EventArgs e)
        {
            if (ViewModel == null)
                return;

            // The tap's parameter is passed unchanged as the command argument.
            ViewModel.DeleteFollowerCommand.Execute(
                ((TappedEventArgs)e).Parameter);
        }
    }
}
