/*
 * Opens the distributed task detail for the task owning the first subtask in the state; an empty
 * subtask list passes a null id.
 */
using System.Linq;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.Services.Navigation;

namespace ZennoVex.Models.DeferredActions.Tasks
{
    public class SubtasksDeferredActionVm : TaskRelatedDeferredAction<SubtasksActionState>
    {
        public override void OpenRelatedScreen()
        {
            var taskId = NewState.Subtasks.FirstOrDefault()?.TaskId;
            NavigationService.OpenAsync<ZennoVex.ViewModels.Tasks.DistributedTasks.DistributedTaskDetail.DistributedTaskDetailViewModel>(taskId, null, false); 
        }
    }
}
