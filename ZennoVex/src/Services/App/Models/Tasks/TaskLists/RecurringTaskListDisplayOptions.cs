/*
 * Filter and sort settings for the recurring task list. Unlike the generic task list options, it
 * has no type filter and no assignee. The constructor preselects Active status and a descending
 * sort by Id, while Category and Location start out null.
 */
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Models.Tasks.TaskLists
{
    public class RecurringTaskListDisplayOptions
    {
        public RecurringTaskListDisplayOptions()
        {
            Status = new Filter<RecurringTaskListStatus>
            {
                Value = RecurringTaskListStatus.Active
            };

            Sorting = new Sorting<RecurringTaskListSortingType>
            {
                Order = Order.Descending,
                SortType = RecurringTaskListSortingType.Id
            };
        }

        public Filter<RecurringTaskListStatus> Status { get; set; }

        public RecurringCategoryItem Category { get; set; }
        
        public Sorting<RecurringTaskListSortingType> Sorting { get; set; }
        
        public Location Location { get; set; }
    }
}
