/*
 * Xamarin.Forms page that loads its compiled XAML and exposes its binding context as the filter
 * view model.
 */
using ZennoVex.Resources;
using ZennoVex.ViewModels.StoreVisits.StoreVisitList;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.StoreVisits.StoreVisitList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterStoreVisitsPage : BaseViews.BasePage
    {
        /// <summary>
        /// Yields null, rather than throwing, when the binding context is unset or of another type.
        /// </summary>
        public FilterStoreVisitsViewModel ViewModel => BindingContext as FilterStoreVisitsViewModel;

        public FilterStoreVisitsPage()
        {
            InitializeComponent();
        }
    }
}
