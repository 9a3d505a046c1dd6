/*
 * Department-task board: sets its name, icons and task view type, then builds its view tabs and
 * due-date sections through the base class.
 */
using ZennoVex.Resources;
using TaskViewTypes = ZennoVex.Services.App.Models.TaskViews.TaskViewTypes;
namespace ZennoVex.ViewModels.Dashboard.Boards
{
    public class DepartmentTaskBoardViewModel : BaseTaskBoardViewModel
    {
        public DepartmentTaskBoardViewModel(DashboardViewModel parent) : base(parent)
        {
            BoardName = AppStrings.DepartmentTasks;
            ActivatedIcon = "dashboard_btn_departments_active.png";
            DeactivatedIcon = "dashboard_btn_departments.png";
            TaskViewType = TaskViewTypes.DepartmentTasks;
            // TaskViewType must already be set here, because both init calls read it.
            InitViews();
            InitSections();
        }
    }
}
