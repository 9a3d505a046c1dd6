/*
 * Recurring task counts by status, with GetCountFor picking the counter for a given status.
 */
namespace ZennoVex.Services.App.Models.Tasks.TaskLists
{
    public class RecurringTasksStatusesStatistic
    {
        public int ActiveCount { get; set; }

        public int CompletedCount { get; set; }

        public int DraftsCount { get; set; }

        public int OnHoldCount { get; set; }

        public int AllCount { get; set; }

        /// <summary>
        /// Draft reads DraftsCount and Complete reads CompletedCount, so the status names and
        /// counter names differ in form. Active and OnHold map directly, and any other value
        /// returns 0.
        /// </summary>
        public int GetCountFor(RecurringTaskListStatus status)
        {
            switch (status)
            {
                case RecurringTaskListStatus.Draft:
                    return DraftsCount;
                case RecurringTaskListStatus.Active:
                    return ActiveCount;
                case RecurringTaskListStatus.OnHold:
                    return OnHoldCount;
                case RecurringTaskListStatus.Complete:
                    return CompletedCount;
                default:
                    return 0;
            }
        }
    }
}
