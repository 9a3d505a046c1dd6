/*
 * Task view model for a previous custom form answer, adding assignee text, a predistributed task
 * id and a section name.
 */
using ZennoVex.Models.Tasks;
using ZennoVex.Models.Tasks.DistributedTasks;

namespace ZennoVex.Models.CustomForms
{
    public class CustomFormPreviousAnswerFieldTaskVm : TaskVm<DistributedTaskStatusVm>
    {
        public string AssignedToStr { get; set; }
        public string PreDistributedTaskId { get; set; }
        public string SectionName { get; set; }
    }
}
