/*
 * Xamarin.Forms page that loads its XAML layout and exposes its binding context as a typed view
 * model.
 */
using ZennoVex.ViewModels.StoreVisits.Tasks;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;

namespace ZennoVex.Views.StoreVisits.Tasks
{
    public partial class StoreVisitQuestionTasksPage : BasePage
    {
        /// <summary>
        /// The as-cast yields null when BindingContext is unset or holds another type, so callers
        /// must check before use.
        /// </summary>
        public StoreVisitQuestionTasksViewModel ViewModel => BindingContext as StoreVisitQuestionTasksViewModel;

        public StoreVisitQuestionTasksPage()
        {
            InitializeComponent();
        }
    }
}
