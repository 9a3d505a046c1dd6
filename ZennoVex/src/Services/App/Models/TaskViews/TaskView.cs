/*
 * Holds one saved task view on the app side: its name and tab flag, the due settings, sort order
 * and paging, and the filters it applies to tasks.
 */
using System;
using System.Collections.Generic;

namespace ZennoVex.Services.App.Models.TaskViews
{
    /// <summary>
    /// A saved task view with its filters, between TaskViewDto and TaskViewVm.
    /// </summary>
    public class TaskView : Entity
    {
        public TaskViewTypes TaskType { get; set; }
        /// <summary>
        /// This is a non-nullable DateTime, so an unset view holds DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime ArchiveDueIn { get; set; }
        public TaskViewDue ActiveDue { get; set; }
        public bool IsFlagged { get; set; }
        public long CategoryId { get; set; }
        public string Name { get; set; }
        public bool FeatureAsTab { get; set; }
        public int AssigneeId { get; set; }
        public string AssignedToFilterOperator { get; set; }
        public bool IsDesc { get; set; }
        public bool IncludePercentCompleted { get; set; }
        public List<int> DueRanges { get; set; }
        public List<int> DueStatuses { get; set; }
        /// <summary>
        /// LevelId alone is nullable, so only it can record no value; the other ids and options
        /// start at 0.
        /// </summary>
        public int? LevelId { get; set; }
        public int LocationOption { get; set; }
        public int LocationId { get; set; }
        public bool OnlyMyLevel { get; set; }
        public string OrderBy { get; set; }
        public int OwnerId { get; set; }
        public int OwnerOption { get; set; }
        /// <summary>
        /// None of the lists or the dictionary are created here, so each is null until assigned,
        /// and readers must allow for that.
        /// </summary>
        public List<int> Priorities { get; set; }
        public List<int> Resolutions { get; set; }
        public List<long> RolesIds { get; set; }
        public int Show { get; set; }
        public List<int> Statuses { get; set; }
        public List<int> TaskTypes { get; set; }
        public bool ShowOverdueTasksForToday { get; set; }
        public int SectionsToPrint { get; set; }
        public int Skip { get; set; }
        public int Take { get; set; }
        public string SearchText { get; set; }
        public List<string> LockedFilters { get; set; }
        public Dictionary<string, string> LockedFiltersValues { get; set; }
    }
}
