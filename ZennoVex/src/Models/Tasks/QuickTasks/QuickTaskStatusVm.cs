/*
 * Gives each quick task status a Status attribute with an image key and a string key. Values 0 to
 * 8 carry the same images and keys as DistributedTaskStatusVm, and Terminated = 16 is added.
 * Terminated reuses the closed icon of ForceClosed but has its own label key.
 */
using System.ComponentModel;
using ZennoVex.Resources;
using ZennoVex.Models.Common;

namespace ZennoVex.Models.Tasks.QuickTasks
{
    /// <summary>
    /// The view side of QuickTaskStatus, with the same values.
    /// </summary>
    [DefaultValue(QuickTaskStatusVm.None)]
    public enum QuickTaskStatusVm
    {
        [Status(null, AppStringKeys.MobileNone)]
        None = 0,

        [Status(AppImages.StatusOpenIcon, AppStringKeys.MobileOpen, true, true)]
        NotComplete = 0x1,

        [Status(AppImages.StatusCompletedIcon, AppStringKeys.MobileCompleted)]
        Complete = 0x2,

        [Status(AppImages.StatusNaIcon, AppStringKeys.MobileNa)]
        NA = 0x4,

        [Status(AppImages.StatusClosedIcon, AppStringKeys.MobileClosed)]
        ForceClosed = 8,

        [Status(AppImages.StatusClosedIcon, AppStringKeys.MobileTaskResolutionTerminated)]
        Terminated = 16
    }
}
