/*
 * Task board for location tasks: sets its name, icons and the LocationTasks view type, and assigns
 * that type before calling InitViews and InitSections.
 */
using ZennoVex.Models.Dashboard;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.TaskViews;

namespace ZennoVex.ViewModels.Dashboard.Boards
{
    public class LocationTaskBoardViewModel : BaseTaskBoardViewModel
    {
        public LocationTaskBoardViewModel(DashboardViewModel parent)
            : base(parent)
        {
            BoardName = AppStrings.LocationTasks;
            ActivatedIcon = "dashboard_btn_location_active.png";
            DeactivatedIcon = "dashboard_btn_location.png";
            TaskViewType = TaskViewTypes.LocationTasks;
            InitViews();
            InitSections();
        }
    }
}
