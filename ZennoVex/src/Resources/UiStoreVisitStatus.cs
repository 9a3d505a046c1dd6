/*
 * Ties each store visit state to the image and text key the view shows for it, through its Status
 * attribute; None carries no attribute and is the default.
 */
using System.ComponentModel;
using ZennoVex.Models.Common;

namespace ZennoVex.Resources
{
    /// <summary>
    /// The view side of StoreVisitStatus, with the same values.
    /// </summary>
    [DefaultValue(UiStoreVisitStatus.None)]
    public enum UiStoreVisitStatus
    {
        None = 0,

        [Status(AppImages.SvStatusScheduled, AppStringKeys.MobileScheduled, true, true)]
        Scheduled = 1,

        [Status(AppImages.SvStatusInProgress, AppStringKeys.MobileInProgress, true, true)]
        InProgress = 2,

        /// <summary>
        /// Completed leaves out the two boolean arguments that Scheduled and InProgress pass as
        /// true.
        /// </summary>
        [Status(AppImages.SvStatusCompleted, AppStringKeys.MobileCompleted)]
        Completed = 4
    }
}
