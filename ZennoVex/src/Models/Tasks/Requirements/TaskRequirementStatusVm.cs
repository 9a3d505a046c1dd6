using System.ComponentModel;
using ZennoVex.Resources;

namespace ZennoVex.Models.Tasks.Requirements
{
    /// <summary>
    /// The view side of RequirementStatus, with the same values.
    /// </summary>
    [DefaultValue(TaskRequirementStatusVm.Unknown)]
    public enum TaskRequirementStatusVm
    {
        [Description(AppStringKeys.MobileNotCompleted)]
        NotCompleted = 0,

        [Description(AppStringKeys.MobileCompleted)]
        Completed = 1,

        Unknown = 2
    }
}
