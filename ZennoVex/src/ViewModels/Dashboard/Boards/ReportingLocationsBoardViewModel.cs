/*
 * Task board for reporting locations: sets its name, icons and the ReportingLocationTasks view
 * type, and assigns that type before calling InitViews and InitSections.
 */
using ZennoVex.Models.Dashboard;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.TaskViews;

namespace ZennoVex.ViewModels.Dashboard.Boards
{
    public class ReportingLocationsBoardViewModel : BaseTaskBoardViewModel
    {
        public ReportingLocationsBoardViewModel(DashboardViewModel parent)
            : base(parent)
        {
            BoardName = AppStrings.ReportingLocations;
            ActivatedIcon = "dashboard_btn_reporting_active.png";
            DeactivatedIcon = "dashboard_btn_reporting.png";
            TaskViewType = TaskViewTypes.ReportingLocationTasks;
            InitViews();
            InitSections();
        }
    }
}
