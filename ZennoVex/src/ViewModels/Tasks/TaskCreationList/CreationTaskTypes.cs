/*
 * Lists the task kinds offered for creation, with None = 0.
 */
namespace ZennoVex.ViewModels.Tasks.TaskCreationList
{
    public enum CreationTaskTypes
    {
        None = 0,

        Task = 1,

        RecurringTask = 2,

        QuickTask = 3
    }
}
