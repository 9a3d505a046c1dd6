/*
 * Per-type task counts for the advanced task list, plus an overall count that is stored, not
 * summed here.
 */
namespace ZennoVex.Services.App.Models.Tasks.TaskLists
{
    public class AdvancedTaskListTypesStatistic
    {
        public int RoleTasksCount { get; set; }
        public int UserTasksCount { get; set; }
        public int StoreVisitTasksCount { get; set; }
        public int AllCount { get; set; }
    }
}
