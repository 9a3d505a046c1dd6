/*
 * A list cell whose layout and bindings come from its compiled XAML, loaded in the constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Templates.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TicketListCellView : ViewCell
    {
        public TicketListCellView()
        {
            InitializeComponent();
        }
    }
}
