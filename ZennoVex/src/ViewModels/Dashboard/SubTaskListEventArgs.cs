using System;
using System.Collections.Generic;
using ZennoVex.Models.Tasks;
using ZennoVex.Models.Tasks.Subtasks;

namespace ZennoVex.ViewModels.Dashboard
{
    /// <summary>
    /// The subtasks of one task row, with the row and its index, for the dashboard's subtask popup.
    /// </summary>
    public class SubTaskListEventArgs : EventArgs
    {
        public SubTaskListEventArgs(IEnumerable<SubtaskVm> tasks, TaskViewTaskVm taskItemModel, int? itemIndex)
        {
            Tasks = tasks;
            TaskItemModel = taskItemModel;
            ItemIndex = itemIndex;
        }

        public IEnumerable<SubtaskVm> Tasks { get; }

        public TaskViewTaskVm TaskItemModel { get; }

        public int? ItemIndex { get; }
    }
}
