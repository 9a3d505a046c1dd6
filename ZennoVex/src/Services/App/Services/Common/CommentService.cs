/*
 * Keeps comments on owning entities in step between the remote API, a local data store and a
 * deferred-action queue. For comments that are not store-visit comments, the server is called
 * first and the returned copy is written locally. Store-visit comments are filled in on the device
 * and queued as deferred creation, edit or delete actions. Bulk methods pass either
 * caller-supplied lists or lists fetched from the server through SynchronizeAsync, so local
 * replacement runs on the same path as a remote sync. ReplaceAllInternal fixes attachment URLs, or
 * adds loaded attachments, according to the comment type before replacing the stored rows for an
 * owner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Services.Common;
using ZennoVex.Services.App.Models;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Services.StoreVisits;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Common;
using ZennoVex.Services.Data.Services.Common;

namespace ZennoVex.Services.App.Services.Common
{
    internal class CommentService : DeferrableService<Comment, CommentData>, ICommentService
    {
        public DataSetTemplate CommentsByOwningEntityIdAndType => DataService.CommentsByOwningEntityIdAndType;
        public DataSetTemplate CommentsByOwningEntityIdGroupIdAndType => DataService.CommentsByOwningEntityIdGroupIdAndType;
        /// <summary>
        /// These members hide the base members and cast them to the comment-specific interfaces, so
        /// they depend on the base holding the instances passed to the constructor.
        /// </summary>
        protected new ICommentApiService ApiService => (ICommentApiService)base.ApiService;
        protected new ICommentDataService DataService => (ICommentDataService)base.DataService;

        /// <summary>
        /// Resolved from the locator on every access, so the current profile is read each time a
        /// comment is stamped.
        /// </summary>
        protected IUserProfileService UserProfileService
            => Locator.Current.GetService<IUserProfileService>();

        /// <summary>
        /// Resolved once, when the service is constructed, and reused by every later
        /// ReplaceAllInternal call.
        /// </summary>
        private readonly IAttachmentService _attachmentService
            = Locator.Current.GetService<IAttachmentService>();

        internal CommentService(ICommentDataService dataService, ICommentApiService apiService)
            : base(dataService, apiService)
        {

        }

        public async Task<Comment> AddOrUpdateComment(Comment comment)
        {
            if (comment.Type != CommentType.StoreVisit)
            {
                // Online path: the server response is stamped with the current user's profile and
                // then inserted locally. A QuickTask comment is stored under DistributedTask, so a
                // later GetAll with DistributedTask finds it.
                return await SynchronizeAsync(
                    () => ApiService.AddOrUpdateComment(
                        comment.Type,
                        comment,
                        comment.OwningEntityId,
                        comment.GroupId),
                    async (serverComment) =>
                    {
                        serverComment.Creator = UserProfileService.Profile;

                        // Overwrites the server-assigned id with the id the caller already holds,
                        // so the stored row keeps the caller's identity.
                        if (comment.Id != null)
                        {
                            serverComment.Id = comment.Id;
                        }

                        return await DataService.Insert(
                            comment.OwningEntityId,
                            comment.Type == CommentType.QuickTask ? CommentType.DistributedTask : comment.Type,
                            serverComment);
                    }, useOffline: true);
            }

            // Only StoreVisit comments reach this point. The caller's object is mutated and
            // returned whatever the queue outcome, because the RunAsync result is discarded.
            await RunAsync(async () =>
            {
                comment.Creator = UserProfileService.Profile;
                comment.CreatedAt = DateTime.Now;
                // A comment without an id gets a fresh GUID, which the TryParse check below then
                // classifies as a creation.
                comment.Id = comment.Id ?? Guid.NewGuid().ToString();
                comment.IsLocal = true;

                // Always true here, because every other type returned above. When no visit is
                // found, the title is null and the patterns are formatted with null names.
                if (comment.Type == CommentType.StoreVisit)
                {
                    var visit = await Locator.Current.GetService<IStoreVisitService>()
                        .Get(comment.OwningEntityId);
                    comment.ActionDataTitle = visit?.CustomFormName;
                    comment.ActionDataInfo = StringHelper.Format(
                        AppStrings.ConductedByColonPattern,
                        visit?.ConductorName);
                    comment.ActionDataAdditionalInfo = StringHelper.Format(
                        AppStrings.LocationColonPattern,
                        visit?.LocationName);
                }

                DeferredAction<Comment> deferredAction;
                // A GUID-shaped id counts as local and unsent, so it queues a creation with no old
                // state. Any other id counts as a server id, so it queues an edit carrying the
                // stored version. For example, "3f2b…-…" parses and gives CommentCreation, while
                // "12345" does not and gives CommentEdit.
                if (Guid.TryParse(comment.Id, out _))
                {
                    deferredAction = new DeferredAction<Comment>
                    {
                        NewState = comment,
                        OldState = null,
                        Type = DeferredActionType.CommentCreation
                    };
                }
                else
                {
                    var oldComment = await DataService.Get(comment.Id);
                    deferredAction = new DeferredAction<Comment>
                    {
                        NewState = comment,
                        OldState = oldComment,
                        Type = DeferredActionType.CommentEdit
                    };
                }

                return await DeferredActionService.EnqueueDeferredAction(deferredAction, DeferredActions.DeferredActionService.DefaultExpiresInSeconds);
            });

            return comment;
        }

        /// <summary>
        /// A null comment is ignored, not passed to the data layer.
        /// </summary>
        public async Task Insert(Comment comment)
        {
            if (comment == null)
            {
                return;
            }

            await UpdateDataAsync(DataService.Insert, comment);
        }

        /// <summary>
        /// Clears attachments on the caller's own object before sending, and stores nothing
        /// locally; only the API result is returned.
        /// </summary>
        public async Task<Comment> CreateRemote(Comment comment,
            OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            comment.Attachments = null;

            return await CallApiAsync(
                () => ApiService.AddOrUpdateComment(
                    comment.Type,
                    comment,
                    comment.OwningEntityId,
                    comment.GroupId),
                apiStateChangedDelegate,
                true);
        }

        public async Task<bool> DeleteRemote(Comment comment, OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            // The local row is deleted only through the sync callback. The method returns false
            // when the sync yields no result.
            return (await SynchronizeAsync(
                () => ApiService.DeleteComment(
                    comment.Type,
                    comment.Id,
                    comment.OwningEntityId),
                async (SuccessOperationDto model) => await DataService.Delete(comment),
                apiStateChangedDelegate,
                useOffline: true))?.Success
                   ?? false;
        }

        public async Task Delete(Comment comment)
        {
            if (comment == null)
            {
                return;
            }

            await UpdateDataAsync(DataService.Delete, comment);
        }

        public async Task<IList<Comment>> GetAll(string owningEntityId, CommentType type)
        {
            return await RunAsync(() => DataService.GetAllByOwningEntityIdAndType(owningEntityId, type));
        }

        public async Task ReplaceAll(string owningEntityId, CommentType type, IEnumerable<Comment> dataComments)
        {
            // Wraps the supplied list in a ready-made response, so SynchronizeAsync only runs the
            // local replacement. The owner id is passed as ReplaceAllInternal's first argument,
            // with no separate owning entity id.
            await SynchronizeAsync(
                () => Task.FromResult(new ResponseMetaData<IEnumerable<Comment>> { Response = dataComments }),
                async (comments) => await ReplaceAllInternal(owningEntityId, null, type, comments),
                useOffline: true);
        }

        public async Task DeleteAll(List<Comment> deleteComments)
        {
            await UpdateDataAsync(DataService.DeleteAll, deleteComments);
        }

        public async Task DeleteAllByOwningEntitiesAndType<T>(IList<T> owningEntities, CommentType type)
            where T : IEntity
        {
            // The "fetch" step reads matching comments from the local store rather than the API,
            // then deletes them in the callback.
            await SynchronizeAsync(
                async () =>
                {
                    var dataComments = await DataService.GetAllByOwningEntityIdsAndType(
                        owningEntities.Select(x => x.Id),
                        type);
                    return new ResponseMetaData<IList<Comment>> { Response = dataComments };
                },
                async (model) => await DataService.DeleteAll(model),
                useOffline: true);
        }

        public async Task ReplaceAllByOwningEntitiesAndType<T>(IEnumerable<Comment> allComments, IList<T> owningEntities,
            CommentType type) where T : IEntity
        {
            // Deletes every stored comment of this type for the given owners, inserts the supplied
            // list, and merges both data set ids so that both changes are reported.
            await SynchronizeAsync(
                () => Task.FromResult(new ResponseMetaData<IEnumerable<Comment>> { Response = allComments }),
                async (comments) =>
                {
                    var deletedDataSetId = await DataService.DeleteAllByOwningEntityIdsAndType(
                        owningEntities.Select(x => x.Id), type);
                    return (await DataService.InsertAll(comments)).Merge(deletedDataSetId);
                },
                useOffline: true);
        }

        public async Task<IList<Comment>> SynchronizeAll(string id,
            CommentType type, string owningEntityId)
        {
            // id selects the server list and the stored rows to replace. owningEntityId is used
            // only when ReplaceAllInternal loads DistributedTask attachments.
            return await SynchronizeAsync(
                async () => await ApiService.GetAll(id, type),
                async (model) => await ReplaceAllInternal(id, owningEntityId, type, model),
                useOffline: true);
        }

        public async Task<bool> DeleteComment(Comment comment)
        {
            // Online path, the same as DeleteRemote but without a state callback.
            if (comment.Type != CommentType.StoreVisit)
            {
                var deleteResult = await SynchronizeAsync(
                    () => ApiService.DeleteComment(
                        comment.Type,
                        comment.Id,
                        comment.OwningEntityId),
                    async (SuccessOperationDto model) => await DataService.Delete(comment),
                    useOffline: true);
                return deleteResult?.Success ?? false;
            }

            // StoreVisit comments are stamped and queued as a CommentDelete action in the same way
            // as creations. Success means the queue returned a non-null result.
            var deferredComment = await RunAsync(async () =>
            {
                comment.Creator = UserProfileService.Profile;
                comment.CreatedAt = DateTime.Now;
                comment.Id = comment.Id ?? Guid.NewGuid().ToString();
                comment.IsLocal = true;

                if (comment.Type == CommentType.StoreVisit)
                {
                    var visit = await Locator.Current.GetService<IStoreVisitService>()
                        .Get(comment.OwningEntityId);
                    comment.ActionDataTitle = visit?.CustomFormName;
                    comment.ActionDataInfo = StringHelper.Format(
                        AppStrings.ConductedByColonPattern,
                        visit?.ConductorName);
                    comment.ActionDataAdditionalInfo = StringHelper.Format(
                        AppStrings.LocationColonPattern,
                        visit?.LocationName);
                }

                var deferredAction =
                    new DeferredAction<Comment>
                    {
                        NewState = comment,
                        OldState = null,
                        Type = DeferredActionType.CommentDelete
                    };

                return await DeferredActionService.EnqueueDeferredAction(deferredAction, DeferredActions.DeferredActionService.DefaultExpiresInSeconds);
            });

            return deferredComment != null;
        }

        private async Task<DataSetId> ReplaceAllInternal(string id, string owningEntityId,
            CommentType type, IEnumerable<Comment> model)
        {
            switch (type)
            {
                case CommentType.Ticket:
                {
                    foreach (var comment in model)
                    {
                        // Each Ticket attachment gets a URL built from the attachment and the
                        // ticket id, and Key is set to that URL.
                        foreach (var commentAttachment in comment.Attachments)
                        {
                            commentAttachment.Url = AttachmentHelper.GetCommonTicketAttachmentUrl(
                                commentAttachment, id);
                            commentAttachment.Key = commentAttachment.Url;
                        }
                    }
                }
                    break;
                case CommentType.DistributedTask:
                    // Attachments are loaded once for the owner. Each comment with a non-empty
                    // UniqueGuid gets a new list holding only the attachments whose OwningEntityId
                    // equals that UniqueGuid. Other comments, and all comments when nothing was
                    // loaded, keep their attachments.
                    var attachments = await _attachmentService
                        .LoadDistributedTaskCommentAttachments(owningEntityId);
                    if (attachments.Any())
                    {
                        foreach (var comment in model)
                        {
                            if (!string.IsNullOrEmpty(comment.UniqueGuid))
                            {
                                comment.Attachments = new List<Attachment>();
                                (comment.Attachments as List<Attachment>)?
                                    .AddRange(attachments
                                        .Where(x => x.OwningEntityId == comment.UniqueGuid));
                            }
                        }
                    }

                    break;
                case CommentType.KnowledgeBase:
                {
                    foreach (var comment in model)
                    {
                        foreach (var commentAttachment in comment.Attachments)
                        {
                            commentAttachment.Url = AttachmentHelper.GetCommonKBCommentAttachmentUrl(id,
                                commentAttachment);
                            commentAttachment.Key = commentAttachment.Url;
                        }

                        // Knowledge-base comments, like news comments below, are flagged public as
                        // they are stored.
                        comment.IsPublicComment = true;
                    }
                }
                    break;
                case CommentType.News:
                {
                    foreach (var comment in model)
                    {
                        foreach (var commentAttachment in comment.Attachments)
                        {
                            commentAttachment.Url = AttachmentHelper.GetCommonNewsCommentAttachmentUrl(id,
                                commentAttachment);
                            commentAttachment.Key = commentAttachment.Url;
                        }

                        comment.IsPublicComment = true;
                    }
                }
                    break;
            }

            // Types with no case in the switch are stored unchanged.
            return await DataService.ReplaceAll(model, id, type);
        }
    }
}
