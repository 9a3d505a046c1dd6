using System.ComponentModel;
using ZennoVex.Resources;

namespace ZennoVex.Models.Tasks.CorporateTasks
{
    /// <summary>
    /// The view side of DistributionType, with the same values.
    /// </summary>
    public enum DistributionTypeVm
    {
        [Description(AppStringKeys.MobileLocation)]
        Location = 0x0,

        [Description(AppStringKeys.MobileIndividual)]
        Individual = 0x1,

        [Description(AppStringKeys.MobileCommunication)]
        Communication = 0x2,

        [Description(AppStringKeys.MobileUser)]
        User = 0x3
    }
}
