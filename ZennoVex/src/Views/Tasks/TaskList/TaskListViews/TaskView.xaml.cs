/*
 * Code-behind for a Syncfusion list of tasks. It adds or removes a single grouping by each task's
 * GroupName, and passes flag taps to the view model found on the content's binding context.
 * Outside landscape tablet mode it clears any selection right away, and it cancels swipes that
 * start without item data.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using Syncfusion.DataSource.Extensions;
using ZennoVex.Controls.SfListViewExtension;
using ZennoVex.Services.Utilities.Device;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.TaskList.TaskListViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaskView : ContentView
    {
        /// <summary>
        /// Looked up again on each access; it is null when the content has no binding context of
        /// this type, which is why callers use ?. on it.
        /// </summary>
        private ViewModels.TaskViews.BaseTasksListViewModel baseTasksListViewModel =>
            (Content as BindableObject)?.BindingContext as ViewModels.TaskViews.BaseTasksListViewModel;

        public TaskView()
        {
            InitializeComponent();
        }

        public void AddGrouping()
        {
            // Adds a descriptor only when none exists, so repeated calls never stack a second
            // grouping.
            if (!TaskViewListView.DataSource.GroupDescriptors.Any())
            {
                TaskViewListView.DataSource.GroupDescriptors.Add(new Syncfusion.DataSource.GroupDescriptor()
                {
                    PropertyName = "GroupKey",
                    KeySelector = (object x) => (x as Models.Tasks.TaskViewTaskVm)?.GroupName,
                    Comparer = new GroupKeyComparer()
                });
            }
        }

        public void RemoveGrouping()
        {
            if (TaskViewListView.DataSource.GroupDescriptors.Any())
            {
                TaskViewListView.DataSource.GroupDescriptors.Clear();
            }
        }

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            TaskViewListView.ResetSwipe(true);
            // The tapped view's binding context goes to the command as its parameter; any open
            // swipe is closed first.
            baseTasksListViewModel?.ToggleTaskFlagCommand.Execute((sender as View)?.BindingContext);
        }

        private void ListView_OnSelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            if (!DeviceService.IsLandscapeTabletMode)
            {
                ClearSelecting();
            }
        }

        private void ClearSelecting()
        {
            // Queued on the main thread instead of cleared inside the selection-changed handler.
            Device.BeginInvokeOnMainThread(() =>
            {
                TaskViewListView.SelectedItems.Clear();
            });
        }

        private void ListView_OnSwipeStarted(object sender, Syncfusion.ListView.XForms.SwipeStartedEventArgs e)
        {
            // A swipe on a row with null item data is cancelled before it opens.
            if (e.ItemData == null)
            {
                e.Cancel = true;
            }
        }
    }
}
