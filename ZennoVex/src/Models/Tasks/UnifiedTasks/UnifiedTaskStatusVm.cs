/*
 * Gives each unified status both a Description key and a Status attribute; DefaultValue is only
 * metadata, but default(UnifiedTaskStatusVm) is 0 anyway, which is All.
 */
using System.ComponentModel;
using ZennoVex.Resources;
using ZennoVex.Models.Common;

namespace ZennoVex.Models.Tasks.UnifiedTasks
{
    /// <summary>
    /// The view side of UnifiedTaskStatus, with the same values.
    /// </summary>
    [DefaultValue(UnifiedTaskStatusVm.All)]
    public enum UnifiedTaskStatusVm
    {
        /// <summary>
        /// All passes null where the other members pass an icon.
        /// </summary>
        [Description(AppStringKeys.MobileAll)]
        [Status(null, AppStringKeys.MobileAll)]
        All = 0,

        [Description(AppStringKeys.MobileOpen)]
        [Status(AppImages.StatusOpenIcon, AppStringKeys.MobileOpen, true, true)]
        Open = 1,

        [Description(AppStringKeys.MobileClosed)]
        [Status(AppImages.StatusClosedIcon, AppStringKeys.MobileClosed)]
        Closed = 2,

        /// <summary>
        /// This key is MobileCompleted, not the MobileComplete key that TaskViewTaskStatusVm uses.
        /// </summary>
        [Description(AppStringKeys.MobileCompleted)]
        [Status(AppImages.StatusCompletedIcon, AppStringKeys.MobileCompleted)]
        Completed = 3
    }
}
