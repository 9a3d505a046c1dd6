/*
 * Quick task counts by status, readable per status through GetCountFor.
 */
namespace ZennoVex.Services.App.Models.Tasks.TaskLists
{
    public class QuickTasksStatusStatistic
    {
        public int DistributedCount { get; set; }
        public int CompletedInLast30DaysCount { get; set; }
        public int ClosedCount { get; set; }
        public int AllCount { get; set; }

        /// <summary>
        /// Closed, CompletedInLast30Days and Distributed map to their own counters. Any other
        /// status value returns 0, so AllCount is not reachable here.
        /// </summary>
        public int GetCountFor(QuickTaskListStatus status)
        {
            switch (status)
            {
                case QuickTaskListStatus.Closed:
                    return ClosedCount;
                case QuickTaskListStatus.CompletedInLast30Days:
                    return CompletedInLast30DaysCount;
                case QuickTaskListStatus.Distributed:
                    return DistributedCount;
                default:
                    return 0;
            }
        }
    }
}
