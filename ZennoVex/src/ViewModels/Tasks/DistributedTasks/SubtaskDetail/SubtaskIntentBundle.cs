/*
 * Carries what the subtask detail screen needs: the ids, flags that limit its actions, and
 * optionally the subtask itself so it need not be fetched.
 */
namespace ZennoVex.ViewModels.Tasks.DistributedTasks.SubtaskDetail
{
    using ZennoVex.Models.Tasks.Subtasks;

    public class SubtaskIntentBundle
    {
        public string TaskId { get; set; }
        
        public string SubtaskId { get; set; }
        
        public bool IsReadOnly { get; set; }
        
        public bool IsCanBeReopened { get; set; }

        public SubtaskVm SubtaskData { get; set; }
        
        public bool IsCorporate { get; set; }
        
        public bool IsRecurring { get; set; }
    }
}
