/*
 * Error codes for product actions, the same pair of members and keys as the inspected category
 * errors.
 */
namespace ZennoVex.Services.App.Validators.UseBy
{
    using ZennoVex.Services.App.Models.UseBy;
    using ZennoVex.Services.App.Subscriptions;
    using System.ComponentModel;

    /// <summary>
    /// default(ProductActionErrors) is EntityNotAvailable, value 0, though the attribute names
    /// UnexpectedError.
    /// </summary>
    [DefaultValue(ProductActionErrors.UnexpectedError)]
    public enum ProductActionErrors
    {
        [ErrorDescription("MobileEntityNoLongerAvailable")]
        EntityNotAvailable,

        [ErrorDescription("MobileUnexpectedServerError")]
        UnexpectedError
    }
}
