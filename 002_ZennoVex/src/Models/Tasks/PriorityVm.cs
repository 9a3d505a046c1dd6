using System.ComponentModel;

namespace ZennoVex.Models.Tasks
{
    /// <summary>
    /// Task priority as shown in the app; values match the server's Priority.
    /// </summary>
    public enum PriorityVm
    {
        [Description("MobileNone")]
        None = -1,

        [Description("MobileTaskPriorityLow")]
        Low = 1,

        [Description("MobileTaskPriorityNormal")]
        Normal = 2,

        [Description("MobileTaskPriorityHigh")]
        High = 4,

        [Description("MobileTaskPriorityCritical")]
        Critical = 8
    }
}
