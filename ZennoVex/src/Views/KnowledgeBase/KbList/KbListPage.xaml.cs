/*
 * Shows the knowledge-base list page, which binds its own KbListViewModel on Initialize when none
 * is already set, then runs the base page's initialization. Item selections are cleared right
 * away.
 */
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.Services.Navigation;
using Syncfusion.ListView.XForms;
using ZennoVex.Resources;
using ZennoVex.ViewModels.KnowledgeBase.KbList;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.KnowledgeBase.KbList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Master, Root(NavigationStack.NotDefined)]
    public partial class KbListPage : BasePage
    {
        public KbListViewModel ViewModel => BindingContext as KbListViewModel;

        public KbListPage()
        {
            InitializeComponent();
        }

        public override void Initialize()
        {

            // ViewModel reads null whenever BindingContext is not a KbListViewModel, so an
            // existing bound view model is kept and not re-initialized.
            if (ViewModel == null)
            {
                BindingContext = new KbListViewModel();
                ViewModel.Initialize(null);
                ViewModel.OnInitialized();
            }

            base.Initialize();
        }

        /// <summary>
        /// Resetting SelectedItem after each selection leaves no item marked as selected.
        /// </summary>
        private void ListView_OnItemSelected(object sender, ItemSelectionChangedEventArgs e) => ((SfListView)sender).SelectedItem = null;
    }
}
