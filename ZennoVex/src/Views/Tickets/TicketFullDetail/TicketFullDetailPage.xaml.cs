/*
 * Code-behind for a BasePage subclass whose constructor only loads its XAML-defined layout.
 */
using ZennoVex.Views.BaseViews;

namespace ZennoVex.Views.Tickets.TicketFullDetail
{
    public partial class TicketFullDetailPage : BasePage
    {
        public TicketFullDetailPage()
        {
            InitializeComponent();
        }
    }
}
