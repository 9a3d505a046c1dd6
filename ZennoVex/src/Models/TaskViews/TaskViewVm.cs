/*
 * Carries the saved settings and filters of one task view, plus a region of passing parameters.
 * Values in that region start initialized, while most filter lists below start null. Only
 * IsSelected raises a change notification; everything else is a plain property.
 */
using System;
using System.Collections.Generic;
using ZennoVex.Models.Common;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.Models.TaskViews
{
    public class TaskViewVm : IdVm, IMarkedNameDataItem
    {
        #region Passing Params
        public TaskViewTypeVm TaskType { get; set; } = TaskViewTypeVm.Tasks;
        /// <summary>
        /// DateTime.Today is read when the instance is created, so the default is that day's local
        /// date at midnight.
        /// </summary>
        public System.DateTime ArchiveDueIn { get; set; } = System.DateTime.Today;
        /// <summary>
        /// Maps each due option to its option lists; as a Dictionary it holds at most one entry per
        /// key, and Add with an existing key throws.
        /// </summary>
        public Dictionary<TaskViewDueVm, TaskViewOptionsVm_old> DueOptions { get; set; } = new Dictionary<TaskViewDueVm, TaskViewOptionsVm_old>();
        public List<TaskViewArchiveDueOptionVm> ArchiveDates { get; set; } = new List<TaskViewArchiveDueOptionVm>();
        #endregion

        public long CategoryId { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Unlike IsSelected, IsMarked is a plain property, so setting it does not notify bound
        /// views.
        /// </summary>
        public bool IsMarked { get; set; }

        private bool _isSelected;
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        public bool FeatureAsTab { get; set; }
        public int AssigneeId { get; set; }
        public string AssignedToFilterOperator { get; set; }
        public bool IsDesc { get; set; }
        public bool IncludePercentCompleted { get; set; }
        /// <summary>
        /// These lists have no initializer and stay null until assigned, so readers must check for
        /// null.
        /// </summary>
        public List<int> DueRanges { get; set; }
        public List<int> DueStatuses { get; set; }
        public int? LevelId { get; set; }
        public int LocationOption { get; set; }
        public int LocationId { get; set; }
        public bool OnlyMyLevel { get; set; }
        public string OrderBy { get; set; }
        public int OwnerId { get; set; }
        public int OwnerOption { get; set; }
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
        public bool IsFlagged { get; set; }
        public List<string> LockedFilters { get; set; }
        public Dictionary<string, string> LockedFiltersValues { get; set; }
        public TaskViewDueVm ActiveDue { get; set; }
    }
}
