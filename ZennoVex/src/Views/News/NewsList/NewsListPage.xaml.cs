/*
 * Shows news items in a list grouped by each item's group name. The page builds and initializes
 * its own view model when it is shown without one. After each selection change, the selection is
 * cleared unless the device is in landscape tablet mode.
 */
using ZennoVex.Controls.SfListViewExtension;
using ZennoVex.Models.News;
using ZennoVex.Services.Navigation;
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.ViewModels.News.NewsList;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.News.NewsList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Master]
    [Root(NavigationStack.NotDefined)]
    public partial class NewsListPage
    {
        public NewsListViewModel ViewModel => BindingContext as NewsListViewModel;

        public NewsListPage()
        {
            InitializeComponent();

            // Groups are keyed by GroupName, even though PropertyName names GroupKey, and are
            // ordered by GroupKeyComparer. Any item that is not a NewsItemVm gets a null key.
            newsListView.DataSource.GroupDescriptors.Add(new GroupDescriptor
            {
                PropertyName = nameof(NewsItemVm.GroupKey),
                KeySelector = (x => (x as NewsItemVm)?.GroupName),
                Comparer = new GroupKeyComparer()
            });
        }

        public override void Initialize()
        {
            // A bound view model is kept as it is. Otherwise one is created and given
            // Initialize(null) and then OnInitialized before the base page initializes.
            if (ViewModel == null)
            {
                BindingContext = new NewsListViewModel();
                ViewModel.Initialize(null);
                ViewModel.OnInitialized();
            }

            base.Initialize();
        }

        private void ListView_OnSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // Outside landscape tablet mode, no selection is kept.
            if (!DeviceService.IsLandscapeTabletMode)
                ClearSelecting();
        }

        private void ClearSelecting()
        {
            // Posts the clear to the main thread so it runs after this handler, not inside it.
            Device.BeginInvokeOnMainThread(() => newsListView.SelectedItems.Clear());
        }
    }
}
