using System.ComponentModel;
using ZennoVex.Resources;

namespace ZennoVex.Models.Tasks.TaskLists
{
    /// <summary>
    /// The sections of the task creation list; the ordinal orders the sections, queued first.
    /// </summary>
    public enum TaskCreationGroup
    {
        [Description(AppStringKeys.MobileQueuedTasks)]
        Queued,

        [Description(AppStringKeys.MobileDistributionInProgress)]
        DistributionInProgress,

        [Description(AppStringKeys.MobileActive)]
        RecuringActive,

        [Description(AppStringKeys.MobileDistributedTasks)]
        Distributed,
    }
}
