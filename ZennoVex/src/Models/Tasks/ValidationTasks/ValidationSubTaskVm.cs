/*
 * Plain data holder for one validation subtask row's counts and percent complete, plus a computed
 * statistics caption.
 */
using ZennoVex.Resources;

namespace ZennoVex.Models.Tasks.ValidationTasks
{
    public class ValidationSubTaskVm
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

        /// <summary>
        /// Built from the total, open, completed and not-applicable counts only, so closed and
        /// resolution counts never appear; a null count prints as empty text. Example: 10, 3, 5, 2
        /// give "10 {SubtasksLower} (3 {ActiveLower}, 5 {CompleteLower}, 2 {NALower})".
        /// </summary>
        public string SubtasksCountStatistic { get => $"{this.TotalSubTasksCount} {AppStrings.SubtasksLower} ({this.OpenSubTasksCount} {AppStrings.ActiveLower}, {this.CompletedSubTasksCount} {AppStrings.CompleteLower}, {this.NotApplicableSubTasksCount} {AppStrings.NALower})"; }
    }
}
