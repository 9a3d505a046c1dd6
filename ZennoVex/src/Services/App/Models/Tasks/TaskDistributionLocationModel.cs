/*
 * Holds one location's settings in a task distribution: optional start date, due date and work
 * effort, and whether the location is excluded.
 */
using System;

namespace ZennoVex.Services.App.Models.Tasks
{
    /// <summary>
    /// Per-store settings within a location distribution.
    /// </summary>
    public class TaskDistributionLocationModel
    {
        public long LocationId { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? DueDate { get; set; }
        public long? EstimatedWorkEffort { get; set; }
        public bool IsExcluded { get; set; }
    }
}
