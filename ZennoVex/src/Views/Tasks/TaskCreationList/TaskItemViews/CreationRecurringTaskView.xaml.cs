/*
 * Sets up a list of recurring tasks whose items are grouped by group name at construction; outside
 * landscape tablet mode, any selection is cleared right after it is made.
 */
using System.Collections.Generic;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using Syncfusion.ListView.XForms;
using ZennoVex.Controls.SfListViewExtension;
using ZennoVex.Models.Tasks.TaskLists;
using ZennoVex.Services.Utilities.Device;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.TaskCreationList.TaskItemViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreationRecurringTaskView
    {
        public CreationRecurringTaskView()
        {
            InitializeComponent();

            // Items that are not TaskListItemVm get a null key; GroupKeyComparer sets the group
            // order.
            TasksCreationRecurringListView.DataSource.GroupDescriptors.Add(new GroupDescriptor()
            {
                PropertyName = "GroupKey",
                KeySelector = ((x) =>
                {
                    return (x as TaskListItemVm)?.GroupName;
                }),
                Comparer = new GroupKeyComparer()
            });
        }

        private void ListView_OnSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // Selection persists only in landscape tablet mode.
            if (!DeviceService.IsLandscapeTabletMode)
            {
                // Queues the clear, so SelectedItems is not changed while the selection event is
                // still being raised.
                Device.BeginInvokeOnMainThread(() =>
                {
                    TasksCreationRecurringListView.SelectedItems.Clear();
                });
            }
        }
    }
}
