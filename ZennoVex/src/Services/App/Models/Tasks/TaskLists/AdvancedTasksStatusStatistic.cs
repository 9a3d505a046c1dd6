/*
 * Holds task counts for each advanced task status, with GetCountFor mapping a status value to its
 * matching counter.
 */
namespace ZennoVex.Services.App.Models.Tasks.TaskLists
{
    public class AdvancedTasksStatusStatistic
    {
        public int DraftCount { get; set; }
        public int ReadyToDistributeCount { get; set; }

        public int DistributedCount { get; set; }
        public int ClosedCount { get; set; }

        public int ReopenedCount { get; set; }

        public int AwaitingReviewCount { get; set; }

        public int TemplateCount { get; set; }

        public int Closed30Count { get; set; }

        public int ScheduledTasksCount { get; set; }

        public int AllCount { get; set; }

        /// <summary>
        /// Each listed status returns its own counter; for example, Closed30 gives Closed30Count.
        /// Any status without a case falls to default and yields 0, including an int cast to
        /// AdvancedTaskStatus that names no member. AllCount is never returned by this method.
        /// </summary>
        public int GetCountFor(AdvancedTaskStatus status)
        {
            switch (status)
            {
                case AdvancedTaskStatus.ScheduledTasks:
                    return ScheduledTasksCount;
                case AdvancedTaskStatus.Draft:
                    return DraftCount;
                case AdvancedTaskStatus.ReadyToDistribute:
                    return ReadyToDistributeCount;
                case AdvancedTaskStatus.Distributed:
                    return DistributedCount;
                case AdvancedTaskStatus.Closed:
                    return ClosedCount;
                case AdvancedTaskStatus.Reopened:
                    return ReopenedCount;
                case AdvancedTaskStatus.AwaitingReview:
                    return AwaitingReviewCount;
                case AdvancedTaskStatus.Template:
                    return TemplateCount;
                case AdvancedTaskStatus.Closed30:
                    return Closed30Count;
                default:
                    return 0;
            }
        }
    }
}
