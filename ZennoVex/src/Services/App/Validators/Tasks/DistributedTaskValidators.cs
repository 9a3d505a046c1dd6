/*
 * Error codes for distributed tasks, covering status changes, reassignment, pre-creation checks
 * and subtask status changes. Each member maps to a localization key, and a few pass a second true
 * argument to ErrorDescription.
 */
namespace ZennoVex.Services.App.Validators.Tasks
{
    using System.ComponentModel;
    using Subscriptions;

    /// <summary>
    /// UnexpectedError is the last of ten members, so it is value 9, while
    /// default(DistributedTaskChangeStatusErrors) is TaskAlreadyReopened, value 0.
    /// </summary>
    [DefaultValue(DistributedTaskChangeStatusErrors.UnexpectedError)]
    public enum DistributedTaskChangeStatusErrors
    {
        [ErrorDescription("MobileTaskAlreadyReopened")]
        TaskAlreadyReopened,

        [ErrorDescription("MobileTaskAlreadyCompleted")]
        TaskAlreadyCompleted,

        [ErrorDescription("MobileTaskAlreadyForceClosed")]
        TaskAlreadyForceClosed,

        [ErrorDescription("MobileTaskAlreadyMarkedAsNA")]
        TaskAlreadyMarkedAsNA,

        [ErrorDescription("MobileTaskForceClosed")]
        TaskForceClosed,

        [ErrorDescription("MobileParentTaskForceClosed")]
        ParentTaskForceClosed,

        /// <summary>
        /// This member and the two after it are the only ones in this enum that pass true as the
        /// second ErrorDescription argument.
        /// </summary>
        [ErrorDescription("MobileCantCompleteBeforeStart", true)]
        FutureStartDate,

        [ErrorDescription("MobileThisTaskCannotBeCompletedUntilSV", true)]
        LinkedStoreVisitNotCompleted,

        [ErrorDescription("MobileTaskShouldBeAssignedBeforeCompletion", true)]
        TaskShouldBeAssigned,

        [ErrorDescription("MobileUnexpectedServerError")]
        UnexpectedError
    }

    /// <summary>
    /// Reassignment has only one error code, so every failure here maps to the unexpected server
    /// error key.
    /// </summary>
    [DefaultValue(DistributedTaskChangeAssigneeErrors.UnexpectedError)]
    public enum DistributedTaskChangeAssigneeErrors
    {
        [ErrorDescription("MobileUnexpectedServerError")]
        UnexpectedError
    }

    /// <summary>
    /// Covers checks before creating a distributed task: permissions, and whether there are any
    /// locations or users to distribute to.
    /// </summary>
    [DefaultValue(PreDistributedTaskCreationErrors.UnexpectedError)]
    public enum PreDistributedTaskCreationErrors
    {
        [ErrorDescription("MobilePermissionsLevelChanged")]
        NoPermissions,

        [ErrorDescription("MobileNoLocationsToDistribute")]
        NoLocations,

        [ErrorDescription("MobileNoUsersToDistribute")]
        NoUsers,

        [ErrorDescription("MobileUnexpectedServerError")]
        UnexpectedError
    }

    /// <summary>
    /// Shares several keys with the task status enum but adds subtask-specific ones, such as parent
    /// completion and due date sequencing.
    /// </summary>
    [DefaultValue(SubtaskChangeStatusErrors.UnexpectedError)]
    public enum SubtaskChangeStatusErrors
    {
        [ErrorDescription("MobileTaskAlreadyReopened")]
        TaskAlreadyReopened,

        [ErrorDescription("MobileTaskAlreadyCompleted")]
        TaskAlreadyCompleted,

        [ErrorDescription("MobileTaskAlreadyMarkedAsNA")]
        TaskAlreadyMarkedAsNa,

        /// <summary>
        /// The subtask future start date uses its own key, MobileThisSubtaskHasFutureStartDate,
        /// rather than the task key MobileCantCompleteBeforeStart.
        /// </summary>
        [ErrorDescription("MobileThisSubtaskHasFutureStartDate", true)]
        FutureStartDate,

        [ErrorDescription("MobileParentTaskForceClosed")]
        ParentTaskForceClosed,

        [ErrorDescription("MobileParentTaskCompleted")]
        ParentTaskCompleted,

        [ErrorDescription("MobileTaskNotAvailable")]
        DistributedTaskNotAvailable,

        /// <summary>
        /// One of two members in this enum that pass true as the second ErrorDescription argument.
        /// </summary>
        [ErrorDescription("MobileSubtasksShouldBeSequencedByDueDate", true)]
        SubtasksShouldBeSequencedByDueDate,
        
        [ErrorDescription("MobilePermissionsLevelChanged")]
        NoPermissions,

        [ErrorDescription("MobileUnexpectedServerError")]
        UnexpectedError
    }
}
