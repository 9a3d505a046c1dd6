/*
 * Lists requirement types. Description gives a label key for four of them, while None, Comment,
 * TaskAssignee and Unknown carry none. The DefaultValue attribute names Unknown (7), yet
 * default(TaskRequirementType) is still None (0).
 */
using System.ComponentModel;
using ZennoVex.Resources;

namespace ZennoVex.Models.Tasks.Requirements
{
    /// <summary>
    /// The view side of RequirementType, with the same values.
    /// </summary>
    [DefaultValue(TaskRequirementType.Unknown)]
    public enum TaskRequirementType
    {
        None = 0,

        [Description(AppStringKeys.MobileCustomForm)]
        CustomForm = 1,

        [Description(AppStringKeys.MobileQualityRating)]
        QualityRating = 2,

        [Description(AppStringKeys.MobileActualWorkEffort)]
        ActualWorkEffort = 3,

        Comment = 4,

        [Description(AppStringKeys.MobileFileUpload)]
        FileUpload = 5,

        TaskAssignee = 6,

        Unknown = 7
    }
}
