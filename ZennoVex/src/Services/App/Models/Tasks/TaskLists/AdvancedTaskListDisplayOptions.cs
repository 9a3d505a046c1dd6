/*
 * Filter and sort settings for the advanced task list. The constructor starts the list on
 * Distributed tasks of type All, sorted by due date in descending order. The extra location,
 * owner, department and category filters start out null.
 */
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Models.Tasks.TaskLists
{
    public class AdvancedTaskListDisplayOptions
        : TaskListDisplayOptions<AdvancedTaskStatus, AdvancedTaskType, AdvancedTaskListSortingType>
    {
        public AdvancedTaskListDisplayOptions()
        {
            Status = new Filter<AdvancedTaskStatus> { Value = AdvancedTaskStatus.Distributed };
            Type = new Filter<AdvancedTaskType> { Value = AdvancedTaskType.All };
            Sorting = new Sorting<AdvancedTaskListSortingType>
            {
                Order = Order.Descending,
                SortType = AdvancedTaskListSortingType.DueDate
            };
        }

        public Location Location { get; set; }

        public User Owner { get; set; }

        public CorporateDepartment CorporateDepartment { get; set; }

        public DistributionDepartment DistributionDepartment { get; set; }

        /// <summary>
        /// Defaults to All on its own, independently of the Type filter set in the constructor.
        /// </summary>
        public AdvancedTaskType AssignedToType { get; set; } = AdvancedTaskType.All;
        
        public TaskCategory Category { get; set; }
    }
}
