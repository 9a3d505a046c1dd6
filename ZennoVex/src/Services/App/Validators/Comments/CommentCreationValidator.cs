/*
 * Accepts every comment creation: neither state is inspected, and an empty ValidationResult is
 * returned as an already completed task.
 */
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Validators.Comments
{
    public class CommentCreationValidator : IValidator<Comment, CommentCreationErrors>
    {
        public Task<ValidationResult<CommentCreationErrors>> Validate(Comment oldState, Comment newState)
        {
            var validationResult = new ValidationResult<CommentCreationErrors>();

            return Task.FromResult(validationResult);
        }
    }
}
