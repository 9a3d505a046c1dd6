/*
 * Error codes for updating custom forms, one set tied to store visits and one to distributed
 * tasks.
 */
namespace ZennoVex.Services.App.Validators.CustomForms
{
    using System.ComponentModel;

    /// <summary>
    /// UnexpectedError comes last, so it has value 4 here, while default(CustomFromUpdateErrors) is
    /// StoreVisitNotAvailable, value 0.
    /// </summary>
    [DefaultValue(CustomFromUpdateErrors.UnexpectedError)]
    public enum CustomFromUpdateErrors
    {
        [ErrorDescription("MobileStoreVisitNotAvailable")]
        StoreVisitNotAvailable,

        [ErrorDescription("MobileStoreVisitCompleted")]
        StoreVisitCompleted,

        /// <summary>
        /// Shares the MobilePermissionsLevelChanged key with the NoPermissions members of the store
        /// visit error enums.
        /// </summary>
        [ErrorDescription("MobilePermissionsLevelChanged")]
        NoConudctorPermissions,

        [ErrorDescription("MobileNotConductorError")]
        NotConductorForStoreVisit,

        [ErrorDescription("MobileUnexpectedServerError")]
        UnexpectedError
    }

    /// <summary>
    /// Here UnexpectedError is value 2, after the two distributed task members.
    /// </summary>
    [DefaultValue(TaskCustomFromUpdateErrors.UnexpectedError)]
    public enum TaskCustomFromUpdateErrors
    {
        [ErrorDescription("MobileTaskNotAvailable")]
        DistributedTaskNotAvailable,

        [ErrorDescription("MobileTaskInWrongStatus")]
        DistributedTaskInWrongStatus,

        [ErrorDescription("MobileUnexpectedServerError")]
        UnexpectedError
    }
}
