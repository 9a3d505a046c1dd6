/*
 * Code-behind for a Xamarin.Forms page that builds its XAML layout and reads its binding context
 * as a typed view model.
 */
using ZennoVex.ViewModels.StoreVisits.Tasks;
using Xamarin.Forms;
using Syncfusion.ListView.XForms;

namespace ZennoVex.Views.StoreVisits.Tasks
{
    public partial class StoreVisitTasksPage
    {
        /// <summary>
        /// Null when BindingContext is unset or holds another type, because `as` does not throw.
        /// </summary>
        public StoreVisitTasksViewModel ViewModel => BindingContext as StoreVisitTasksViewModel;

        public StoreVisitTasksPage()
        {
            InitializeComponent();
        }
    }
}
