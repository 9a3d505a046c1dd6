using System.ComponentModel;
using ZennoVex.Resources;

namespace ZennoVex.Models.UseBy
{
    /// <summary>
    /// The view side of ProductAction: the shared members keep its values, since a deferred action casts the ordinal.
    /// Undo, Processing, Reduced and OffShown are shown by the list only.
    /// </summary>
    [DefaultValue(ProductActionVm.Unknown)]
    public enum ProductActionVm
    {
        Unknown = 0,

        [Description(AppStringKeys.MobileEnterDate)]
        EnterDate = 0x1,

        [Description(AppStringKeys.MobileReduce)]
        Reduce = 0x2,

        [Description(AppStringKeys.MobileDiscard)]
        DiscardAndEnterDate = 0x3,

        [Description(AppStringKeys.MobileOffShow)]
        OffShow = 4,

        [Description(AppStringKeys.MobileDone)]
        Done = 0x64,

        [Description(AppStringKeys.MobileUndo)]
        Undo = 0x65,

        [Description(AppStringKeys.MobileProcessing)]
        Processing = 0x66,

        [Description(AppStringKeys.MobileReduced)]
        Reduced = 0x67,

        [Description(AppStringKeys.MobileOffShow)]
        OffShown = 0x68
    }

    /// <summary>
    /// The view side of ProductState, with the same values; None is NotDone.
    /// </summary>
    [DefaultValue(ProductStateVm.None)]
    public enum ProductStateVm
    {
        None = 0,

        Done = 1,

        OffShow = 2,

        Reduced = 3
    }

    /// <summary>
    /// The view side of InspectionStatus, with the same values; Loading (-1) holds until the inspection is read.
    /// </summary>
    public enum InspectionStatusVm
    {
        Loading = -1,

        NotStarted = 0,

        [Description(AppStringKeys.MobileInProgress)]
        InProgress = 1,

        AutoSubmitted = 2,

        ManualSubmitted = 3,

        [Description(AppStringKeys.MobileOverdue)]
        Overdue = 4
    }

    /// <summary>
    /// How far the products of a category are done, as ProductCategoryVm.Status works it out.
    /// </summary>
    public enum ProductCategoryStatus
    {
        NotStarted = 0,

        InProgress = 1,

        Complete = 2
    }
}
