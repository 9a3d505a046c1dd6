/*
 * Generic base for task list settings, typing the status filter, type filter and sort by each
 * list's own enums. All four properties are null until set.
 */
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Models.Tasks.TaskLists
{
    public class TaskListDisplayOptions<TStatus, TType, TSortingType>
        : IAssigneeDisplayOptions
    {
        public Filter<TStatus> Status { get; set; }
        public Filter<TType> Type { get; set; }
        public Assignee AssignedTo { get; set; }

        public Sorting<TSortingType> Sorting { get; set; }
    }
}
