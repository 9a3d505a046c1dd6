/*
 * Gives each quick walk status a filter label key through Description. Only Draft, Submitted and
 * Closed also carry a Status attribute with an image and a label key. Because this is a Flags
 * enum, a filter value can combine bits; for example, Draft|Closed is 5.
 */
using System.ComponentModel;
using ZennoVex.Resources;
using ZennoVex.Models.Common;

namespace ZennoVex.Models.QuickWalks
{
    /// <summary>
    /// The view side of QuickWalkStatus, with the same values: All = Draft|Submitted|Closed.
    /// </summary>
    [DefaultValue(QuickWalkStatusVm.None)]
    [System.Flags]
    public enum QuickWalkStatusVm
    {
        [Description(AppStringKeys.MobileAll)]
        All = 7,

        [Description(AppStringKeys.MobileFilterDraft)]
        [Status(AppImages.QwStatusDraft, AppStringKeys.MobileDraft, true, true)]
        Draft = 1,

        [Description(AppStringKeys.MobileFilterSubmitted)]
        [Status(AppImages.QwStatusSubmitted, AppStringKeys.MobileFilterSubmitted, true, true)]
        Submitted = 2,

        [Description(AppStringKeys.MobileFilterClosed)]
        [Status(AppImages.QwStatusClosed, AppStringKeys.MobileFilterClosed)]
        Closed = 4,

        /// <summary>
        /// As -1 this value has every bit set, so a bit test such as (NotCreated &amp; Closed) ==
        /// Closed is true for it.
        /// </summary>
        [Description(AppStringKeys.MobileNotCreated)]
        NotCreated = -1,

        None = 0
    }
}
