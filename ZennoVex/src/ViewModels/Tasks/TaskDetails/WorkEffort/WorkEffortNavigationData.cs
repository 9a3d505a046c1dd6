/*
 * Carries the work-effort requirement handed to the work-effort screen when it opens.
 */
using ZennoVex.Models.Tasks.Requirements;

namespace ZennoVex.ViewModels.Tasks.TaskDetails.WorkEffort
{
    public class WorkEffortNavigationData
    {
        public ActualWorkEffortRequirementVm RequirementVm { get; set; }
    }
}
