/*
 * A recurring task category with its title and task count.
 */
namespace ZennoVex.Services.App.Models.Tasks.TaskLists
{
    public class RecurringTaskListCategoryStatistic
        : Entity
    {
        public string Title { get; set; }

        public int TaskCount { get; set; }
    }
}
