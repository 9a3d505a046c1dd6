/*
 * Gives each subtask status a Status attribute with an image key and a string key, where None has
 * a null image. Closed = 2 shows the completed icon and label, and Archive = 4 shows the closed
 * icon.
 */
using System.ComponentModel;
using ZennoVex.Resources;
using ZennoVex.Models.Common;

namespace ZennoVex.Models.Tasks.Subtasks
{
    /// <summary>
    /// The view side of SubtaskStatus, with the same values.
    /// </summary>
    [DefaultValue(SubtaskStatusVm.None)]
    public enum SubtaskStatusVm
    {
        [Status(null, AppStringKeys.MobileNone)]
        None = 0,

        [Status(AppImages.StatusOpenIcon, AppStringKeys.MobileOpen, true, true)]
        Open = 1,

        [Status(AppImages.StatusCompletedIcon, AppStringKeys.MobileCompleted)]
        Closed = 2,

        [Status(AppImages.StatusClosedIcon, AppStringKeys.MobileArchive)]
        Archive = 4
    }
}
