/*
 * A category filter value for recurring tasks, with a display title.
 */
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Models.Tasks.TaskLists
{
    public class RecurringCategoryItem
        : Filter<string>
    {
        public string Title { get; set; }
    }
}
