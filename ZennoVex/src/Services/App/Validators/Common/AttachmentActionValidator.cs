/*
 * Error codes for attachment actions, copying and deleting, each member mapped to a localization
 * key through ErrorDescription.
 */
namespace ZennoVex.Services.App.Validators.Common
{
    using System.ComponentModel;
    using Subscriptions;

    /// <summary>
    /// The attribute names UnexpectedError as the default, but default(AttachmentsActionErrors) is
    /// OwningEntityNotAvailable, value 0, because members are numbered from 0 in order.
    /// </summary>
    [DefaultValue(AttachmentsActionErrors.UnexpectedError)]
    public enum AttachmentsActionErrors
    {
        [ErrorDescription("MobileEntityNoLongerAvailable")]
        OwningEntityNotAvailable,

        [ErrorDescription("MobileUnexpectedServerError")]
        UnexpectedError
    }

    /// <summary>
    /// Copying and deleting each have only UnexpectedError, so their default value and attribute
    /// default match.
    /// </summary>
    [DefaultValue(AttachmentsCopyActionErrors.UnexpectedError)]
    public enum AttachmentsCopyActionErrors
    {
        [ErrorDescription("MobileUnexpectedServerError")]
        UnexpectedError
    }

    [DefaultValue(AttachmentsDeleteActionErrors.UnexpectedError)]
    public enum AttachmentsDeleteActionErrors
    {
        [ErrorDescription("MobileUnexpectedServerError")]
        UnexpectedError
    }
}
