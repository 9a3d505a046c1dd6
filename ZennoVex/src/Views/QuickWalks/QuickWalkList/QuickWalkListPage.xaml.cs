/*
 * Page that creates its own view model when none is bound and gives it callbacks, so the view
 * model can drive the list view. The callbacks set the selected item and switch grouping by group
 * name on or off. Initialize reassigns these callbacks on every call, but creates and initializes
 * a view model only once.
 */
using System.Linq;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using ZennoVex.Controls.SfListViewExtension;
using ZennoVex.ViewModels.QuickWalks.QuickWalkList;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.Services.Navigation;
using ZennoVex.Models.QuickWalks;
using ZennoVex.Views.BaseViews;

namespace ZennoVex.Views.QuickWalks.QuickWalkList
{
    [Root(NavigationStack.NotDefined)]
    [Master]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuickWalkListPage : BasePage
    {
        /// <summary>
        /// Null whenever the binding context is not a QuickWalkListViewModel, which Initialize
        /// relies on to decide whether to create one.
        /// </summary>
        public QuickWalkListViewModel ViewModel => BindingContext as QuickWalkListViewModel;
        
        public QuickWalkListPage()
        {
            InitializeComponent();
        }

        public override void Initialize()
        {
            if (ViewModel == null)
            {
                BindingContext = new QuickWalkListViewModel();
                
                ViewModel.Initialize();
                ViewModel.OnInitialized();
            }

            // Assigned outside the null check, so a view model bound from elsewhere also gets the
            // page's callbacks.
            ViewModel.OnSelectionChanged = OnSelectionChanged;
            ViewModel.OnRemoveGrouping = RemoveGrouping;
            ViewModel.OnAddGrouping = AddGrouping;
            
            base.Initialize();
        }

        private void OnSelectionChanged(QuickWalkVm selectedItem)
        {
            QwListView.SelectedItem = selectedItem;
        }
        
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // ViewModel is derived from BindingContext, so bindings to it are told to refresh
            // here.
            OnPropertyChanged(nameof(ViewModel));
        }

        private void AddGrouping()
        {
            // The guard keeps at most one group descriptor, so repeated calls do not add nested
            // grouping levels.
            if (!QwListView.DataSource.GroupDescriptors.Any())
            {
                QwListView.DataSource.GroupDescriptors.Add(
                    new GroupDescriptor()
                    {
                        PropertyName = "GroupKey",
                        KeySelector = (x) => (x as QuickWalkVm)?.GroupName,
                        Comparer = new GroupKeyComparer()
                    });
            }
        }

        private void RemoveGrouping()
        {
            if (QwListView.DataSource.GroupDescriptors.Any())
            {
                QwListView.DataSource.GroupDescriptors.Clear();
            }
        }
    }
}
