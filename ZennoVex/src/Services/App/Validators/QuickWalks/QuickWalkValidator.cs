/*
 * Error codes for changing a quick walk's status, creating one and deleting one.
 */
namespace ZennoVex.Services.App.Validators.QuickWalks
{
    using System.ComponentModel;

    [DefaultValue(QuickWalkChangeStatusErrors.UnexpectedError)]
    public enum QuickWalkChangeStatusErrors
    {
        /// <summary>
        /// UnexpectedError is listed first here and in QuickWalkDeleteErrors, so it has value 0 and
        /// matches default(T), but in QuickWalkCreationErrors it comes last with value 3.
        /// </summary>
        [ErrorDescription("MobileUnexpectedServerError")]
        UnexpectedError,

        [ErrorDescription("MobileQuickWalkNotAvailable")]
        QuickWalkNotAvailable,

        [ErrorDescription("MobileQuickWalkAlreadyClosed")]
        QuickWalkAlreadyClosed,

        [ErrorDescription("MobileQuickWalkAlreadySubmitted")]
        QuickWalkAlreadySubmitted,

        /// <summary>
        /// The member name and its description key differ; this value maps to
        /// MobileQuickWalkCannotBeSubmitted.
        /// </summary>
        [ErrorDescription("MobileQuickWalkCannotBeSubmitted")]
        QuickWalkPastDueDates,

        [ErrorDescription("MobileQuickWalkNoTasks")]
        QuickWalkNoTasks
    }

    /// <summary>
    /// The first three members reuse the same keys as their namesakes in
    /// QuickWalkChangeStatusErrors.
    /// </summary>
    [DefaultValue(QuickWalkCreationErrors.UnexpectedError)]
    public enum QuickWalkCreationErrors
    {
        [ErrorDescription("MobileQuickWalkNotAvailable")]
        QuickWalkNotAvailable,

        [ErrorDescription("MobileQuickWalkAlreadyClosed")]
        QuickWalkAlreadyClosed,

        [ErrorDescription("MobileQuickWalkAlreadySubmitted")]
        QuickWalkAlreadySubmitted,

        [ErrorDescription("MobileUnexpectedServerError")]
        UnexpectedError
    }

    [DefaultValue(QuickWalkDeleteErrors.UnexpectedError)]
    public enum QuickWalkDeleteErrors
    {
        [ErrorDescription("MobileUnexpectedServerError")]
        UnexpectedError,

        [ErrorDescription("MobileQuickWalkNotAvailable")]
        QuickWalkNotAvailable
    }
}
