using System.ComponentModel;
using ZennoVex.Resources;
using ZennoVex.Models.Common;

namespace ZennoVex.Models.Tasks.CorporateTasks
{
    /// <summary>
    /// The view side of RecurringTaskStatus, with the same values.
    /// </summary>
    public enum RecurringTaskStatusVm
    {
        [Status(null, AppStringKeys.MobileNone)]
        None = 0,

        [Status(AppImages.QwStatusDraft, AppStringKeys.MobileDraft, false, true)]
        Draft = 1,

        [Status(AppImages.StatusOpenIcon, AppStringKeys.MobileActive, false, true)]
        Active = 2
    }
}
