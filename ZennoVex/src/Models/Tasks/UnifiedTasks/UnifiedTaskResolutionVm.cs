using System.ComponentModel;
using ZennoVex.Resources;

namespace ZennoVex.Models.Tasks.UnifiedTasks
{
    /// <summary>
    /// The view side of UnifiedTaskResolution, with the same values; None (-1) is a task with no resolution yet.
    /// </summary>
    [DefaultValue(UnifiedTaskResolutionVm.All)]
    public enum UnifiedTaskResolutionVm
    {
        [Description(AppStringKeys.MobileTaskResolutionUnresolved)]
        None = -1,

        [Description(AppStringKeys.MobileAll)]
        All = 0,

        [Description(AppStringKeys.MobileNotComplete)]
        NotComplete = 1,

        [Description(AppStringKeys.MobileComplete)]
        Complete = 2,

        [Description(AppStringKeys.MobileTaskResolutionNa)]
        NotApplicable = 4,

        [Description(AppStringKeys.MobileClosed)]
        Closed = 8
    }
}
