/*
 * Error codes for actions on an inspected category: the entity is gone, or any other failure.
 */
namespace ZennoVex.Services.App.Validators.UseBy
{
    using ZennoVex.Services.App.Models.UseBy;
    using ZennoVex.Services.App.Subscriptions;
    using System.ComponentModel;

    /// <summary>
    /// default(InspectedCategoryActionErrors) is EntityNotAvailable, value 0, though the attribute
    /// names UnexpectedError.
    /// </summary>
    [DefaultValue(InspectedCategoryActionErrors.UnexpectedError)]
    public enum InspectedCategoryActionErrors
    {
        [ErrorDescription("MobileEntityNoLongerAvailable")]
        EntityNotAvailable,

        [ErrorDescription("MobileUnexpectedServerError")]
        UnexpectedError
    }
}
