/*
 * Task board for the user's own tasks: sets its name, icons and the MyTasks view type before
 * calling InitViews and InitSections.
 */
using ZennoVex.Models.Dashboard;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.TaskViews;

namespace ZennoVex.ViewModels.Dashboard.Boards
{
    public class TaskBoardViewModel : BaseTaskBoardViewModel
    {
        public TaskBoardViewModel(DashboardViewModel parent)
            : base(parent)
        {
            BoardName = AppStrings.MyTasks;
            ActivatedIcon = "dashboard_btn_tasks_active.png";
            DeactivatedIcon = "dashboard_btn_tasks.png";
            TaskViewType = TaskViewTypes.MyTasks;
            InitViews();
            InitSections();
        }
    }
}
