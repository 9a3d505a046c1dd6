/*
 * Extends the elastic search options with the active task view id, a sorting that defaults to
 * descending, and an archive date window.
 */
using System;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Models.TaskViews
{
    public class TaskViewOptions : ElasticOptions<TaskViewFacet>
    {
        public string ActiveTaskViewId { get; set; }

        public Sorting<TaskSortingType> Sorting { get; set; } = new Sorting<TaskSortingType>(Order.Descending);

        /// <summary>
        /// The archive window defaults to the full DateTime range, so it spans every representable
        /// date until it is narrowed.
        /// </summary>
        public DateTime ArchiveStartDate = DateTime.MinValue;
        public DateTime ArchiveEndDate = DateTime.MaxValue;
    }
}
