/*
 * Task sort keys numbered in order: DueDate 0, the default, WorkEffort 1, Priority 2.
 */
using System.ComponentModel;
using ZennoVex.Extensions;

namespace ZennoVex.Models.Common
{
    public enum TaskSortingTypeVm
    {
        [Description("MobileSortFilterDueDate")]
        DueDate,
        
        [Description("MobileSortFilterWorkEffort")]
		WorkEffort,

		[Description("MobileSortFilterPriority")]
        Priority,
    }
}
