/*
 * Gives each distributed task status a Status attribute with an image key and a string key, where
 * None has a null image. After None the values are powers of two from 1 to 8. NotComplete shows
 * the open icon and label.
 */
using System.ComponentModel;
using ZennoVex.Resources;
using ZennoVex.Models.Common;

namespace ZennoVex.Models.Tasks.DistributedTasks
{
    /// <summary>
    /// The view side of DistributedTaskStatus, with the same values.
    /// </summary>
    [DefaultValue(DistributedTaskStatusVm.None)]
    public enum DistributedTaskStatusVm
    {
        [Status(null, AppStringKeys.MobileNone)]
        None = 0,

        [Status(AppImages.StatusOpenIcon, AppStringKeys.MobileOpen, true, true)]
        NotComplete = 1,

        [Status(AppImages.StatusCompletedIcon, AppStringKeys.MobileCompleted)]
        Complete = 2,

        [Status(AppImages.StatusNaIcon, AppStringKeys.MobileNa)]
        NA = 4,

        [Status(AppImages.StatusClosedIcon, AppStringKeys.MobileClosed)]
        ForceClosed = 8
    }
}
