using System.ComponentModel;

namespace ZennoVex.Models.Tasks.CorporateTasks
{
    /// <summary>
    /// The view side of StopDistribution, with the same values.
    /// </summary>
    public enum StopDistributionVm
    {
        Never = 1,

        AfterTimes = 2,

        OnDate = 3
    }
}
