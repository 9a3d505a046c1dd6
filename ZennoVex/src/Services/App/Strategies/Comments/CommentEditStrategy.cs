/*
 * Deferred-action strategy for saving a comment: it applies the new comment locally at once, can
 * undo that, and later posts it to the server and swaps the server copy into the locally stored
 * list. Services are resolved from the Splat locator on each access, and the comment service also
 * acts as the deferrable service for action state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Realms;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.App.Validators;
using ZennoVex.Services.App.Validators.Comments;
using ZennoVex.Services.Data.Services.Common;

namespace ZennoVex.Services.App.Strategies.Comments
{
    public class CommentEditStrategy : DefaultDeferredActionStrategy<Comment, CommentCreationErrors>
    {
        public CommentEditStrategy(DeferredActionType deferredActionType) : base(deferredActionType)
        {
            
        }

        protected ICommentService CommentService => Locator.Current.GetService<ICommentService>();
        protected IUserProfileService UserProfileService => Locator.Current.GetService<IUserProfileService>();
        protected ICommentDataService DataService => Locator.Current.GetService<ICommentDataService>();
        protected override IValidator<Comment, CommentCreationErrors> Validator =>
            Locator.Current
                .GetService<IValidator<Comment, CommentCreationErrors>>();

        protected override IDeferrableService<Comment> DeferrableService =>
            CommentService;

        protected override string BuildDeferredActionTitle(DeferredAction<Comment> action)
        {
            var limit = 30;
            // Texts over 35 characters are cut to 30 plus an ellipsis, so 40 characters give 30
            // characters and "... "; texts of 31 to 35 characters are kept whole.
            if (action.NewState.Text.Length > 35)
            {
                return new string(action.NewState.Text.Take(limit).ToArray()) + "... ";
            }
            return action.NewState.Text;
        }

        protected override async Task PerformLocalAction(DeferredAction<Comment> action)
        {
            var localComment = action.NewState;
            await CommentService.Insert(localComment);
        }

        /// <summary>
        /// Removes the new state and, for an edit, puts back the previous version; with no OldState
        /// the comment simply disappears.
        /// </summary>
        protected override async Task UndoLocalAction(DeferredAction<Comment> action)
        {
            var localComment = action.NewState;
            await CommentService.Delete(localComment);
            if (action.OldState != null)
            {
                await CommentService.Insert(action.OldState);
            }
        }

        protected override async Task PerformServerAction(DeferredAction<Comment> action, OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            // Attachments are serialized before the remote call and deserialized onto the server
            // copy, so the stored comment carries its own copy of the local attachment list.
            var attaches = action.NewState.Attachments.Serialize();
             
            var localComment = action.NewState;
            var serverComment = await CommentService.CreateRemote(localComment, apiStateChangedDelegate);
            // A failed remote call leaves local storage unchanged.
            if (serverComment == null)
            {
                return;
            }

            var localComments =
                (await CommentService.GetAll(localComment.OwningEntityId, localComment.Type)).ToList();

            // The local entry with this id is dropped and the server copy is appended in its
            // place.
            localComments.Remove(localComments.FirstOrDefault(x => x.Id == action.NewState.Id));
            serverComment.Attachments = attaches.Deserialize<List<Attachment>>();
            // The server copy keeps the local id and type and takes the current user's profile as
            // creator before the whole list for the owning entity is replaced.
            serverComment.Id = localComment.Id;
            serverComment.Type = localComment.Type;
            serverComment.Creator = UserProfileService.Profile;
            localComments.Add(serverComment);
            await CommentService.ReplaceAll(localComment.OwningEntityId, localComment.Type, localComments);
        }
    }
}
