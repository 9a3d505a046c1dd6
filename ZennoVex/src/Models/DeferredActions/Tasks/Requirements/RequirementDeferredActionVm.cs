/*
 * Opens the distributed task detail for the requirement's TaskId, and takes its display text from
 * the shared task-related base.
 */
using ZennoVex.Services.Navigation;
using ZennoVex.Services.App.Models.Tasks.Requirements;
using ZennoVex.ViewModels.Tasks.DistributedTasks.DistributedTaskDetail;

namespace ZennoVex.Models.DeferredActions.Tasks.Requirements
{
    public class RequirementDeferredActionVm : TaskRelatedDeferredAction<Requirement>
    {
        public override void OpenRelatedScreen()
        {
            NavigationService.OpenAsync<ZennoVex.ViewModels.Tasks.DistributedTasks.DistributedTaskDetail.DistributedTaskDetailViewModel>(NewState.TaskId, null, false);
        }
    }
}
