/*
 * Counts of tasks by status: not started, started, completed and open. Each count may be null.
 */
namespace ZennoVex.Services.App.Models.Tickets
{
    public class TaskStatusStatisctics
    {        
        public long? NotStartedCount { get; set; }
        public long? StartedCount { get; set; }
        public long? CompletedCount { get; set; }
        public long? OpenCount { get; set; }
    }
}
