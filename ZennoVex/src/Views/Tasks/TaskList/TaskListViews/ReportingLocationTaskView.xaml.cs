/*
 * Hosts a Syncfusion list of tasks that callers can group or ungroup at runtime, keeping at most
 * one group descriptor keyed on each item's group name. Taps reset any open swipe, then hand the
 * tapped view's binding context to the view model's flag-toggle command. Outside landscape tablet
 * mode selections are cleared right away, and swipes on rows without item data are cancelled.
 */
using System;
using System.Linq;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using ZennoVex.Controls.SfListViewExtension;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.ViewModels.TaskViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.TaskList.TaskListViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportingLocationTaskView : ContentView
    {
        /// <summary>
        /// Looked up on each access; null when the content's binding context is not a
        /// BaseTasksListViewModel, hence the null-conditional calls.
        /// </summary>
        private BaseTasksListViewModel baseTasksListViewModel => Content?.BindingContext as BaseTasksListViewModel;

        public ReportingLocationTaskView() => InitializeComponent();

        public void AddGrouping()
        {
            // Repeated calls add nothing, since a descriptor already exists.
            if (!ReportingLocationTaskViewListView.DataSource.GroupDescriptors.Any())
            {
                ReportingLocationTaskViewListView.DataSource.GroupDescriptors.Add(new GroupDescriptor {
                    PropertyName = "GroupKey",
                    KeySelector = (x) => {
                        // Items that are not TaskViewTaskVm get a null key.
                        return (x as Models.Tasks.TaskViewTaskVm)?.GroupName;
                    },
                    Comparer = new GroupKeyComparer()
                });
            }
        }

        public void RemoveGrouping()
        {
            if (ReportingLocationTaskViewListView.DataSource.GroupDescriptors.Any())
            {
                ReportingLocationTaskViewListView.DataSource.GroupDescriptors.Clear();
            }
        }

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            ReportingLocationTaskViewListView.ResetSwipe();
            baseTasksListViewModel?.ToggleTaskFlagCommand.Execute((sender as View)?.BindingContext);
        }

        private void ListView_OnSelectionChanged(object sender, Syncfusion.ListView.XForms.ItemSelectionChangedEventArgs e)
        {
            if (!DeviceService.IsLandscapeTabletMode)
            {
                ClearSelecting();
            }
        }

        /// <summary>
        /// Posted to the main thread instead of clearing inside the selection-changed handler.
        /// </summary>
        private void ClearSelecting() => Device.BeginInvokeOnMainThread(() => ReportingLocationTaskViewListView.SelectedItems.Clear());

        private void ListView_OnSwipeStarted(object sender, Syncfusion.ListView.XForms.SwipeStartedEventArgs e)
        {
            if (e.ItemData == null)
            {
                e.Cancel = true;
                return;
            }
        }
    }
}
