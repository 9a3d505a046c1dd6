/*
 * Error codes for deleting a store visit and for changing its status.
 */
namespace ZennoVex.Services.App.Validators.StoreVisits
{
    using Subscriptions;
    using System.ComponentModel;

    [DefaultValue(DeleteStoreVisitErrors.UnexpectedError)]
    public enum DeleteStoreVisitErrors
    {
        [ErrorDescription("MobileStoreVisitNotAvailable")]
        StoreVisitNotAvailable,

        /// <summary>
        /// NoPermissions maps to the same permissions key in both enums in this file.
        /// </summary>
        [ErrorDescription("MobilePermissionsLevelChanged")]
        NoPermissions,

        [ErrorDescription("MobileUnexpectedServerError")]
        UnexpectedError
    }

    [DefaultValue(StoreVisitChangeStatusErrors.UnexpectedError)]
    public enum StoreVisitChangeStatusErrors
    {
        [ErrorDescription("MobileStoreVisitNotAvailable")]
        StoreVisitNotAvailable,

        [ErrorDescription("MobilePermissionsLevelChanged")]
        NoPermissions,

        /// <summary>
        /// The two status members cover completing an already completed visit and reopening an
        /// already reopened one.
        /// </summary>
        [ErrorDescription("MobileStoreVisitAlreadyCompleted")]
        StoreVisitAlreadyCompleted,

        [ErrorDescription("MobileStoreVisitAlreadyReopened")]
        StoreVisitAlreadyReopened,

        [ErrorDescription("MobileUnexpectedServerError")]
        UnexpectedError
    }
}
