/*
 * Runs the creation of a comment as a deferred action. The comment is inserted into the local
 * store at once and deleted again if the action is undone. When the action runs against the
 * server, the remote comment is created. The cached list for the comment's owning entity and type
 * is then rebuilt, so that the server copy, completed with data its response lacks, takes the
 * place of the local one. Each service is looked up in ResolverContainer on every property access.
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
using System.Linq;
using System.Threading.Tasks;

namespace ZennoVex.Services.App.Strategies.Comments
{
    /// <summary>
    /// Comment creation strategy.
    /// </summary>
    public class CommentCreationStrategy: DefaultDeferredActionStrategy<Comment, CommentCreationErrors>
    {
        public CommentCreationStrategy(DeferredActionType deferredActionType) : base(deferredActionType)
        {
        }
        protected ICommentService CommentService => ResolverContainer.Resolve<ICommentService>();
        protected IUserProfileService UserProfileService => ResolverContainer.Resolve<IUserProfileService>();
        protected ICommentDataService DataService => ResolverContainer.Resolve<ICommentDataService>();

        protected override IValidator<Comment, CommentCreationErrors> Validator => ResolverContainer.Resolve<IValidator<Comment, CommentCreationErrors>>();
        protected override IDeferrableService<Comment> DeferrableService => CommentService;

        protected override string BuildDeferredActionTitle(DeferredAction<Comment> action)
        {
            // Texts over 35 characters are cut to their first 30 characters plus "... ". A
            // 40-character text gives 30 characters and the ellipsis, while a text of 31 to 35
            // characters is returned whole.
            if (action.NewState.Text.Length > 35)
            {
                return action.NewState.Text.Substring(0, 30) + "... ";
            }

            return action.NewState.Text;
        }

        protected override async Task PerformLocalAction(DeferredAction<Comment> action)
        {
            var comment = action.NewState;

            await CommentService.Insert(comment);
        }

        protected override async Task UndoLocalAction(DeferredAction<Comment> action)
        {
            var comment = action.NewState;

            await CommentService.Delete(comment);
        }

        protected override async Task PerformServerAction(DeferredAction<Comment> action,
            OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            var localComment = action.NewState;

            var serverComment = await CommentService.CreateRemote(action.NewState, apiStateChangedDelegate);
            // A null result from the remote call ends the action here, and the local comment and
            // the cache are left untouched.
            if (serverComment == null) return;
            
            // Refresh all comment cache
            var allComments = (await CommentService.GetAll(localComment.OwningEntityId, localComment.Type)).ToList();
            // The local copy is found by Id and dropped, so it is not listed twice once the server
            // copy is added. If no entry matches, Remove gets null and the list stays as it is.
            allComments.Remove(allComments.FirstOrDefault(x => x.Id == action.NewState.Id));

            // New comment from server do note have attachments info. Get from cache and add to serverComment
            var attachments = await ResolverContainer.Resolve<IAttachmentService>().GetAllByOwningEntityIds(new System.Collections.Generic.List<string> { localComment.UniqueGuid });
            serverComment.Attachments = attachments;
            serverComment.Type = localComment.Type;

            //New comment from server does not hold profile picture link, take it from the
            //UserProfile cache, which is updated by the user image dependency
            serverComment.Creator = UserProfileService.Profile;

            serverComment.GroupId = localComment.GroupId;

            allComments.Add(serverComment);

            // The whole list for this owner and type is written back, so the cache ends up holding
            // the server copy in place of the local one.
            await CommentService.ReplaceAll(localComment.OwningEntityId,localComment.Type, allComments);
        }
    }
}
