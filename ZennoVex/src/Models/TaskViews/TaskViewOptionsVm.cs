/*
 * Plain option holders for task views: a flag with a set of filter option lists, and dated
 * archive-due choices. Neither type raises change notifications.
 */
using System;
using System.Collections.Generic;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.Models.TaskViews
{
    public class TaskViewOptionsVm_old
    {
        public bool IsFlagged { get; set; }
        /// <summary>
        /// Every list property starts as an empty list, so callers can add items without a null
        /// check unless someone assigns null.
        /// </summary>
        public List<TaskViewArchiveDueOptionVm> ArchiveDues { get; set; } = new List<TaskViewArchiveDueOptionVm>();
        public List<MarkedNameItemVm> Dues { get; set; } = new List<MarkedNameItemVm>();
        public List<MarkedNameItemVm> Priorities { get; set; } = new List<MarkedNameItemVm>();
        public List<MarkedNameItemVm> Statuses { get; set; } = new List<MarkedNameItemVm>();
        public List<MarkedNameItemVm> Resolutions { get; set; } = new List<MarkedNameItemVm>();
        public List<MarkedNameItemVm> Types { get; set; } = new List<MarkedNameItemVm>();
        public List<MarkedNameItemVm> Assignees { get; set; } = new List<MarkedNameItemVm>();
        public List<MarkedNameItemVm> Roles { get; set; } = new List<MarkedNameItemVm>();
        public List<MarkedNameItemVm> Owners { get; set; } = new List<MarkedNameItemVm>();
        public List<MarkedNameItemVm> Categories { get; set; } = new List<MarkedNameItemVm>();
    }

    /// <summary>
    /// A single archive-due choice; TaskViewVm keeps these in ArchiveDates, and IsDefault flags a
    /// date as the default one.
    /// </summary>
    public class TaskViewArchiveDueOptionVm
    {
        public DateTime Date { get; set; }
        public bool IsDefault { get; set; }
    }
}
