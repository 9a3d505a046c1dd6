/*
 * Pairs a list of unified tasks with counts grouped first by due category and then by count kind.
 */
using System.Collections.Generic;
using ZennoVex.Services.App.Models.Tasks;

namespace ZennoVex.Services.App.Models.TaskViews
{
    public class TaskViewData : Entity
    {
        public IList<UnifiedTask> Items { get; set; }
        /// <summary>
        /// Counts starts as an empty map, so callers can add to it without a null check.
        /// </summary>
        public Dictionary<TaskViewDue, Dictionary<TaskViewDueCount, int>> Counts { get; set; } = new Dictionary<TaskViewDue, Dictionary<TaskViewDueCount, int>>();
    }
}
