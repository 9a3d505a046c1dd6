using System.ComponentModel;

namespace ZennoVex.Models.UseBy
{
    /// <summary>
    /// Action on a use-by product. The first values match the server's ProductAction, since a stored
    /// action is cast by value; the rest are shown by the app only.
    /// </summary>
    public enum ProductActionVm
    {
        Unknown = 0,

        [Description("MobileEnterDate")]
        EnterDate = 0x1,

        [Description("MobileReduce")]
        Reduce = 0x2,

        [Description("MobileDiscard")]
        DiscardAndEnterDate = 0x3,

        [Description("MobileOffShow")]
        OffShow = 4,

        [Description("MobileDone")]
        Done = 0x64,

        [Description("MobileProcessing")]
        Processing = 0x65,

        [Description("MobileReduced")]
        Reduced = 0x66,

        [Description("MobileOffShow")]
        OffShown = 0x67,

        [Description("MobileUndo")]
        Undo = 0x68
    }
}
