using System.ComponentModel;

namespace ZennoVex.Models.Tasks.CorporateTasks
{
    /// <summary>
    /// How a corporate task is distributed; values match the server's DistributionType.
    /// </summary>
    public enum DistributionTypeVm
    {
        [Description("MobileLocationTask")]
        Location = 0x0,

        [Description("MobileIndividualTask")]
        Individual = 0x1,

        [Description("MobileCommunicationTask")]
        Communication = 0x2,

        [Description("MobileUser")]
        User = 0x3
    }
}
