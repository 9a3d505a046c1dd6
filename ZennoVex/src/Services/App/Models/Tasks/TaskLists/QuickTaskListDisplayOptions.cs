/*
 * Default display settings for the quick task list. The constructor preselects the Distributed
 * status, type All and a descending sort by due date. AssignedTo from the base class stays null.
 */
namespace ZennoVex.Services.App.Models.Tasks.TaskLists
{
    public class QuickTaskListDisplayOptions
        : TaskListDisplayOptions<QuickTaskListStatus, QuickTaskType, QuickTaskListSortingType>
    {
        public QuickTaskListDisplayOptions()
        {
            Status = new Common.Filter<QuickTaskListStatus>
            {
                Value = QuickTaskListStatus.Distributed
            };
            Type = new Common.Filter<QuickTaskType>
            {
                Value = QuickTaskType.All
            };
            Sorting = new Common.Sorting<QuickTaskListSortingType>
            {
                Order = Common.Order.Descending,
                SortType = QuickTaskListSortingType.DueDate
            };
        }
    }
}
