/*
 * Quick task counts by status, with the overall count stored as given rather than summed.
 */
namespace ZennoVex.Services.App.Models.Tasks.TaskLists
{
    public class QuickTaskListStatusesStatistic
    {
        public int DistributedCount { get; set; }
        public int CompletedCount { get; set; }
        public int ClosedCount { get; set; }
        public int AllCount { get; set; }
    }
}
