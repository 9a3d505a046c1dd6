/*
 * Gives each corporate task status a Status attribute with an image key and a string key, where
 * None has a null image. Some statuses show alike: ReadyToDistribute and ScheduledToDistribute
 * share the scheduled icon and label, and Distributed and AwaaitingReview share the open ones.
 */
using System.ComponentModel;
using ZennoVex.Resources;
using ZennoVex.Models.Common;

namespace ZennoVex.Models.Tasks.CorporateTasks
{
    /// <summary>
    /// The view side of CorporateTaskStatus, with the same values.
    /// </summary>
    [DefaultValue(CorporateTaskStatusVm.None)]
    public enum CorporateTaskStatusVm
    {
        [Status(null, AppStringKeys.MobileNone)]
        None = 0,

        [Status(AppImages.QwStatusDraft, AppStringKeys.MobileDraft, false, true)]
        Draft = 1,

        [Status(AppImages.StatusScheduled, AppStringKeys.MobileScheduled, false, true)]
        ReadyToDistribute = 2,

        /// <summary>
        /// -1 sits outside the power-of-two run from 1 to 0x40 that the other non-zero members use.
        /// </summary>
        [Status(AppImages.StatusScheduled, AppStringKeys.MobileScheduled, false, true)]
        ScheduledToDistribute = -1,

        [Status(AppImages.StatusOpenIcon, AppStringKeys.MobileOpen, true, true)]
        Distributed = 0x4,

        [Status(AppImages.StatusClosedIcon, AppStringKeys.MobileClosed)]
        Closed = 0x8,

        [Status(AppImages.StatusReopenedIcon, AppStringKeys.MobileReopened, true, true)]
        Reopened = 16,

        [Status(AppImages.StatusOpenIcon, AppStringKeys.MobileOpen, true, true)]
        AwaaitingReview = 32,

        [Status(AppImages.StatusCompletedIcon, AppStringKeys.MobileCompleted)]
        Completed = 0x40
    }
}
