/*
 * Shows task-creation items in a grouped list view and, outside landscape tablet mode, clears each
 * selection right after it is made, so items never stay selected there.
 */
using System.Collections.Generic;
using System.Reactive.Linq;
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
    public partial class CreationTaskView : ContentView
    {
        public CreationTaskView()
        {
            InitializeComponent();
            // Groups items by their GroupName and orders the groups with GroupKeyComparer; an item
            // that is not a TaskListItemVm gets a null key.
            TasksCreationListView.DataSource.GroupDescriptors.Add(new GroupDescriptor()
            {
                PropertyName = nameof(TaskListItemVm.GroupKey),
                KeySelector = (object x) => (x as TaskListItemVm)?.GroupName,
                Comparer = new GroupKeyComparer()
            });
        }
        
        private void ListView_OnSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // The selection is kept in landscape tablet mode and cleared in every other mode.
            if (!DeviceService.IsLandscapeTabletMode)
            {
                // The clear is queued on the main thread instead of changing SelectedItems inside
                // the selection event.
                Device.BeginInvokeOnMainThread(() =>
                {
                    TasksCreationListView.SelectedItems.Clear();
                });
            }
        }
    }
    
}
