/*
 * Error codes for completing a requirement, covering its rating and work effort.
 */
namespace ZennoVex.Services.App.Validators.Tasks.Requirements
{
    using Subscriptions;
    using System.ComponentModel;

    [DefaultValue(CompleteRequirementErrors.UnexpectedError)]
    public enum CompleteRequirementErrors
    {
        [ErrorDescription("MobileRequirementAlreadyCompleted")]
        RequirementAlreadyCompleted,

        [ErrorDescription("MobilePleaseSelectAtleastOneStar", true)]
        RatingNotSet,

        /// <summary>
        /// RatingNotChanged and WorkEffortNotChanged carry no ErrorDescription, unlike the other
        /// members, and they keep values 2 and 4 from their position.
        /// </summary>
        RatingNotChanged,

        [ErrorDescription("MobileWorkEffortNotEntered")]
        WorkEffortNotSet,

        WorkEffortNotChanged,

        [ErrorDescription("MobileUnexpectedServerError")]
        UnexpectedError
    }
}
