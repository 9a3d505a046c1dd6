using System.ComponentModel;
using ZennoVex.Resources;

namespace ZennoVex.Models.Tasks
{
    /// <summary>
    /// The view side of Priority, with the same values; each Description is the key of its label.
    /// </summary>
    [DefaultValue(PriorityVm.None)]
    public enum PriorityVm
    {
        [Description(AppStringKeys.MobileNone)]
        None = -1,

        [Description(AppStringKeys.MobileTaskPriorityLow)]
        Low = 1,

        [Description(AppStringKeys.MobileTaskPriorityNormal)]
        Normal = 2,

        [Description(AppStringKeys.MobileTaskPriorityHigh)]
        High = 4,

        [Description(AppStringKeys.MobileTaskPriorityCritical)]
        Critical = 8,

        [Description(AppStringKeys.MobileAll)]
        All = 15
    }
}
