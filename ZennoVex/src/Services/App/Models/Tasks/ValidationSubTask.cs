/*
 * Summary of a validation sub-task group, with counts of its sub-tasks by state and an overall
 * percent complete. All values are nullable and stored as given rather than computed.
 */
namespace ZennoVex.Services.App.Models.Tasks
{
    public class ValidationSubTask
    {
        public string Id { get; set; }
        
        public string Title { get; set; }

        public int? TotalSubTasksCount { get; set; }
        public int? OpenSubTasksCount { get; set; }
        public int? ClosedSubTasksCount { get; set; }
        public int? CompletedSubTasksCount { get; set; }
        public int? CompletedResolutionSubTasksCount { get; set; }
        public int? NotApplicableSubTasksCount { get; set; }

        public double? SubTasksPercentComplete { get; set; }
    }
}
