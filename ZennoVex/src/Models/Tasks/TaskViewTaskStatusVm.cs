/*
 * Pairs each task-view status with an icon and a string key through its Status attribute; values
 * start at 1, so default(TaskViewTaskStatusVm), which is 0, names no status.
 */
using System.ComponentModel;
using ZennoVex.Resources;
using ZennoVex.Models.Common;

namespace ZennoVex.Models.Tasks
{
    /// <summary>
    /// The view side of TaskViewTaskStatus, with the same values.
    /// </summary>
    public enum TaskViewTaskStatusVm
    {
        [Status(AppImages.StatusOverdueIcon, AppStringKeys.MobileOverdue)]
        Overdue = 1,

        [Status(AppImages.StatusOpenIcon, AppStringKeys.MobileOpen, true, true)]
        Open = 2,

        /// <summary>
        /// NotComplete passes the same icon and the same two true arguments as Open, so only its
        /// string key sets it apart.
        /// </summary>
        [Status(AppImages.StatusOpenIcon, AppStringKeys.MobileNotComplete, true, true)]
        NotComplete = 3,

        [Status(AppImages.StatusNaIcon, AppStringKeys.MobileNa)]
        Na = 4,

        [Status(AppImages.StatusCompletedIcon, AppStringKeys.MobileComplete)]
        Complete = 5
    }
}
