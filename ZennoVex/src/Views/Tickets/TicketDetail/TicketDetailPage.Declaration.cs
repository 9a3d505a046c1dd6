using ZennoVex.Resources;
using ZennoVex.ViewModels.Tickets.TicketDetail;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tickets.TicketDetail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TicketDetailPage : BasePage
    {
    }
}
