using System;

namespace ZennoVex.Models.Tasks
{
    /// <summary>
    /// The due date, due time and overdue flag that a task's status icon and label depend on.
    /// </summary>
    public interface ITaskVm
    {
        DateTime? DueDate { get; }

        TimeSpan? DueTime { get; }

        bool IsOverdue { get; }
    }
}
