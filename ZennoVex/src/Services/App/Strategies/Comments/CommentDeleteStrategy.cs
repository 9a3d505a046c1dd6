/*
 * Runs the deletion of a comment as a deferred action, the mirror of the creation strategy. The
 * comment is removed from the local store at once, inserted again on undo, and deleted on the
 * server when the action runs remotely. Services are resolved from ResolverContainer on each
 * property access.
 */
using ZennoVex.Helpers;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Resolver;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.App.Validators;
using ZennoVex.Services.App.Validators.Comments;
using ZennoVex.Services.Data.Services.Common;
using System.Threading.Tasks;

namespace ZennoVex.Services.App.Strategies.Comments
{
    /// <summary>
    /// Comment delete strategy.
    /// </summary>
    public class CommentDeleteStrategy: DefaultDeferredActionStrategy<Comment, CommentCreationErrors>
    {
        public CommentDeleteStrategy(DeferredActionType deferredActionType) : base(deferredActionType)
        {
        }
        protected ICommentService CommentService => ResolverContainer.Resolve<ICommentService>();
        protected IUserProfileService UserProfileService => ResolverContainer.Resolve<IUserProfileService>();
        protected ICommentDataService DataService => ResolverContainer.Resolve<ICommentDataService>();

        protected override IValidator<Comment, CommentCreationErrors> Validator => ResolverContainer.Resolve<IValidator<Comment, CommentCreationErrors>>();
        protected override IDeferrableService<Comment> DeferrableService => CommentService;

        protected override string BuildDeferredActionTitle(DeferredAction<Comment> action)
        {
            // The title rule matches the creation strategy: texts longer than 35 characters become
            // their first 30 characters plus "... ".
            if (action.NewState.Text.Length > 35)
            {
                return action.NewState.Text.Substring(0, 30) + "... ";
            }

            return action.NewState.Text;
        }

        protected override async Task PerformLocalAction(DeferredAction<Comment> action)
        {
            var comment = action.NewState;

            await CommentService.Delete(comment);
        }

        protected override async Task UndoLocalAction(DeferredAction<Comment> action)
        {
            var comment = action.NewState;

            // Undo reinserts the same NewState object that PerformLocalAction deleted, so the
            // comment comes back with its fields as they were.
            await CommentService.Insert(comment);
        }

        protected override async Task PerformServerAction(DeferredAction<Comment> action,
            OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            var localComment = action.NewState;

            // Only the remote delete runs here, because PerformLocalAction has already removed the
            // local copy.
            await CommentService.DeleteRemote(localComment, apiStateChangedDelegate);
        }
    }
}
