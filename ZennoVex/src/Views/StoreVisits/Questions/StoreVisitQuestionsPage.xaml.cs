/*
 * Code-behind for a Xamarin.Forms page that exposes its binding context as a typed view model and
 * clears list selections as soon as they happen.
 */
using ZennoVex.ViewModels.StoreVisits.Questions;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;

namespace ZennoVex.Views.StoreVisits.Questions
{
    public partial class StoreVisitQuestionsPage : BasePage
    {
        /// <summary>
        /// Null when the binding context is unset or of another type.
        /// </summary>
        public StoreVisitQuestionsViewModel ViewModel => BindingContext as StoreVisitQuestionsViewModel;

        public StoreVisitQuestionsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Resetting to null leaves no row selected.
        /// </summary>
        void ListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}
