/*
 * Error codes for comment creation, with UnexpectedError as the only member and the attribute
 * default.
 */
namespace ZennoVex.Services.App.Validators.Comments
{
    using System.ComponentModel;

    [DefaultValue(CommentCreationErrors.UnexpectedError)]
    public enum CommentCreationErrors
    {
        [ErrorDescription("MobileUnexpectedServerError")]
        UnexpectedError
    }
}
