/*
 * Shows store visits in a Syncfusion list and lets the view model drive it through callbacks that
 * add or clear grouping and set the selected row. When the list's ItemsSource changes, the page
 * reads the display options and, for ascending schedule-date sorting, scrolls so the first visit
 * dated today or earlier sits near the top. Row offsets come from the list's internal row heights,
 * read by reflection. The callbacks only take effect once Initialize has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZennoVex.Models.StoreVisits;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.App.Services.StoreVisits;
using ZennoVex.Services.Navigation;
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.Services.Utilities.Permissions;
using ZennoVex.ViewModels.StoreVisits.StoreVisitList;
using ZennoVex.Views.BaseViews;
using Splat;
using Syncfusion.DataSource;
using Syncfusion.GridCommon.ScrollAxis;
using Syncfusion.ListView.XForms;
using Syncfusion.ListView.XForms.Control.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Controls.SfListViewExtension;

namespace ZennoVex.Views.StoreVisits.StoreVisitList
{
    [Master]
    [Root(NavigationStack.NotDefined)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StoreVisitListPage : BasePage
    {
        /// <summary>
        /// Animation is allowed only when the target offset is below 1.1 times the visible height;
        /// with a 500-high scroll view, only offsets under 550 animate.
        /// </summary>
        private const double SCROLL_TO_THRESHOLD = 1.1;

        /// <summary>
        /// Set after a scroll, so only the first scroll animates and later ones jump; cleared
        /// whenever no scroll target applies.
        /// </summary>
        private bool isScrolled;

        public IPermissionService PermissionService => Locator.Current.GetService<IPermissionService>();

        public StoreVisitListViewModel ViewModel => BindingContext as StoreVisitListViewModel;

        public StoreVisitListPage()
        {
            InitializeComponent();

            // Users without conductor permission for store visits get no header.
            if (!PermissionService.HasConductorPermissionsOfStoreVisits())
            {
                HeaderView = null;
            }
        }

        public override void Initialize()
        {
            // A view model already bound by the caller is kept rather than replaced.
            if (ViewModel == null)
            {
                BindingContext = new StoreVisitListViewModel();
            }

            // These delegates let the view model change grouping and selection without holding a
            // reference to the list.
            ViewModel.OnAddGrouping = AddGrouping;
            ViewModel.OnRemoveGrouping = RemoveGrouping;
            ViewModel.OnSelectionChanged = OnSelectionChanged;
            ViewModel.OnAddGrouping = AddGrouping;
            ViewModel.OnRemoveGrouping = RemoveGrouping;

            base.Initialize();
        }

        private void OnSelectionChanged(StoreVisitShortVm selectedItem)
        {
            Device.BeginInvokeOnMainThread(() => { SvListView.SelectedItem = selectedItem; });
        }

        private void View_OnSizeChanged(object sender, EventArgs e)
        {
            UpdatePopupMenu();
        }

        private void UpdatePopupMenu()
        {
            PopupMenu.AnchorView = BarView;
        }

        void AddGrouping()
        {
            // The guard keeps repeated calls from stacking descriptors; rows are grouped by
            // GroupName and the groups ordered by GroupKeyComparer.
            if (!SvListView.DataSource.GroupDescriptors.Any())
            {
                SvListView.DataSource.GroupDescriptors.Add(new GroupDescriptor()
                {
                    PropertyName = nameof(StoreVisitShortVm.GroupKey),
                    KeySelector = item => (item as StoreVisitShortVm)?.GroupName,
                    Comparer = new GroupKeyComparer()
                });
            }
        }

        void RemoveGrouping()
        {
            if (SvListView.DataSource.GroupDescriptors.Any())
            {
                SvListView.DataSource.GroupDescriptors.Clear();
            }
        }

        private void SvListView_OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ItemsSource")
            {
                // Queued on the main thread, so the scroll runs after this handler returns.
                Device.BeginInvokeOnMainThread(ScrollListView);
            }
        }

        private async void ScrollListView()
        {
            StoreVisitsDisplayingOptions storeVisitsDisplayingOptions =
                await Locator.Current.GetService<IStoreVisitService>().GetDisplayOptions();
            // The binding context may have been cleared during the await, in which case nothing is
            // updated.
            if (ViewModel == null)
            {
                return;
            }

            if (SvListView.DataSource.Items != null &&
                storeVisitsDisplayingOptions.Sorting.SortType == StoreVisitSortType.ScheduleDate &&
                storeVisitsDisplayingOptions.Sorting.Order == Order.Ascending)
            {
                // Visits without a schedule date compare as false and are excluded.
                var notfutureSvArray = SvListView.DataSource.Items
                    ?.Where(x => (x as StoreVisitShortVm)?.ScheduleDate?.Date <= DateTime.Today).ToArray();
                
                if (notfutureSvArray.Any())
                {
                    PerformScroll(notfutureSvArray, !isScrolled);
                    isScrolled = true;
                }
                else
                {
                    isScrolled = false;
                }
            }
            else
            {
                isScrolled = false;
            }

            // Runs in every branch, after the scroll decision.
            ViewModel?.UpdateSplitPage();
        }

        private void PerformScroll(object[] notfutureSvArray, bool animate)
        {
            var scrollHeight = CalculateScroll(notfutureSvArray);

            if (scrollHeight > 0)
            {
                SvListView.GetScrollView()
                    .ScrollToAsync(0, scrollHeight,
                        animate &&
                        SvListView.GetScrollView().Height * SCROLL_TO_THRESHOLD > scrollHeight);
            }
        }

        private double CalculateScroll(object[] notfutureSvArray)
        {
            // DisplayItems can include group headers, so this index counts display rows; minus 1
            // targets the row before the match. A match at index 5 gives 4; a missing match gives
            // -2, and 0 or -2 produce no scroll.
            var scrollItemNumber = SvListView.DataSource.DisplayItems
                .IndexOf(notfutureSvArray.FirstOrDefault()) - 1;
            double scrollHeight = 0;

            if (scrollItemNumber > 0)
            {
                var bindingFlags = System.Reflection.BindingFlags.NonPublic |
                                   System.Reflection.BindingFlags.Instance;

                // Per-row heights are not public, so the internal VisualContainer and its
                // RowHeights are read by reflection.
                var visualContainer = (VisualContainer) SvListView.GetType()
                    .GetProperty("VisualContainer", bindingFlags)?
                    .GetValue(SvListView);

                var rowHeights = (LineSizeCollection) visualContainer.GetType()
                    .GetProperty("RowHeights", bindingFlags)?.GetValue(visualContainer);

                int i = 0;

                // With rows of 60 and a target of 4, the sum is 240, then half of row 3 is taken
                // off, giving 210, so the preceding row stays half visible.
                for (; i < scrollItemNumber; i++)
                {
                    scrollHeight += rowHeights[i];
                }

                if (scrollHeight > 0)
                {
                    scrollHeight -= rowHeights[i - 1] / 2;
                }

                // When all rows fit inside the list there is nothing to scroll, so the offset is
                // dropped.
                if (visualContainer.Height <= SvListView.Height)
                {
                    scrollHeight = 0;
                }
            }

            return scrollHeight;
        }
    }
}
