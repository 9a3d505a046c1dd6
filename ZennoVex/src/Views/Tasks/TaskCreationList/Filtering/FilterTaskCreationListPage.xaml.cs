/*
 * Code-behind for a XAML page that exposes its binding context as a typed view model.
 */
using ZennoVex.ViewModels.Tasks.TaskCreationList.Filtering;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.TaskCreationList.Filtering
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterTaskCreationListPage : BasePage
    {
        /// <summary>
        /// Returns null when BindingContext is unset or of another type, because of the as cast.
        /// </summary>
        public FilterTaskCreationListViewModel ViewModel => BindingContext as FilterTaskCreationListViewModel;

        public FilterTaskCreationListPage()
        {
            InitializeComponent();
        }
    }
}
