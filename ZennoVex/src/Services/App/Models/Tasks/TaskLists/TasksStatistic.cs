/*
 * Counts of tasks in each top-level task area, one integer per area, with no total field.
 */
namespace ZennoVex.Services.App.Models.Tasks.TaskLists
{
    public class TasksStatistic
    {
        public int DistributedTasksCount { get; set; }

        public int QuickTasksCount { get; set; }

        public int TaskTemplatesCount { get; set; }

        public int RecurringTasksCount { get; set; }

        public int MultiLevelTasksCount { get; set; }

        public int QuickWalksCount { get; set; }
    }
}
