/*
 * Declares attachment handling across local storage and the remote API: lookups by owning entity,
 * synchronization, uploads for events, tickets and comments, deferred add, delete and move
 * actions, and local or remote bulk deletion. It extends INetworkingService and
 * ISynchronizationService, so it also reports API state and is a sender for IDataChangeListener.
 * Deferred operations return a DeferredAction carrying AttachmentsActionState, and moving is split
 * into a deferred entry point plus separate local and remote steps.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.Services.App.Models.UserProfile;

namespace ZennoVex.Services.App.Services.Common
{
    public interface IAttachmentService : INetworkingService, ISynchronizationService
    {
        /// <summary>
        /// These three templates filter by owning entity id and type, by owning entity id alone,
        /// and by entity type.
        /// </summary>
        Data.DataSet.DataSetTemplate AttachmentsByOwningEntityIdAndType { get; }
        Data.DataSet.DataSetTemplate AttachmentsByOwningEntityId { get; }
        Data.DataSet.DataSetTemplate AttachmentsByEntityType { get; }

        Task<Attachment> GetBySynchronizationGuid(string synchronizationGuid);

        /// <summary>
        /// The type argument defaults to null.
        /// </summary>
        Task<IList<Attachment>> GetAll(string owningEntityId, string type = null);

        /// <summary>
        /// There are three overloads: one owning entity with an optional parent and language,
        /// several owning entities as a params array, or a string type with one owning entity. A
        /// call passing a type and a single string binds to this first overload, treating the
        /// string as owningEntityId rather than parentId.
        /// </summary>
        Task<IList<Attachment>> SynchronizeAllAsync(AttachmentType attachmentType,
            string owningEntityId, string parentId = null, Language primaryLanguage = null);

        Task<IList<Attachment>> SynchronizeAllAsync(AttachmentType attachmentType, string parentId = null,
            params string[] owningEntityIds);

        Task<IList<Attachment>> SynchronizeAllAsync(string type, string owningEntityId);

        Task<IList<Attachment>> LoadKnowledgeBaseAttachments(string owningEntityId);

        Task<IList<Attachment>> LoadPredistributedTaskGalleryAttachmentsAsync(string entityId);

        Task<IList<Attachment>> LoadDistributedTaskCommentAttachments(string owningEntityId);

        /// <summary>
        /// An upload may also name a containing entity; containerEntityType defaults to
        /// TtEntityType.Unknown, and the optional delegate is handed API state changes.
        /// </summary>
        Task<IList<Attachment>> UploadAttachments(Attachment[] attachments, string entityId, 
            OnApiStateChangedDelegate onApiStateChangedDelegate = null, string containerEntityId = null,
            TtEntityType containerEntityType = TtEntityType.Unknown);

        /// <summary>
        /// The replace flag defaults to false on both add and delete; only adding takes a parent
        /// entity id.
        /// </summary>
        Task<DeferredAction<AttachmentsActionState>> AddAttachments(AttachmentType type, IAttachmentsOwner owner, Attachment[] attachments, string parentEntityId = null, bool replace = false);
        
        Task<DeferredAction<AttachmentsActionState>> DeleteAttachments(AttachmentType type, IAttachmentsOwner owner, Attachment[] attachments, bool replace = false);        

        /// <summary>
        /// Direct uploads take raw bytes and a file name. The comment variants also need the
        /// comment's GUID, and the store-visit variant has a deferred twin with the same signature.
        /// </summary>
        Task<Attachment> UploadEventAttachment(string owningEntityId, string fileName, byte[] fileArray);

        Task<Attachment> UploadTicketAttachment(string owningEntityId, string fileName, byte[] fileArray);

        Task<Attachment> UploadDistrTaskCommentAttachment(string owningEntityId, string commentGuid, string fileName, byte[] fileArray);

        Task<Attachment> UploadStoreVisitCommentAttachment(string owningEntityId, string commentGuid, string fileName, byte[] fileArray);

        Task<Attachment> UploadStoreVisitCommentAttachmentAsDeferred(string owningEntityId, string commentGuid, string fileName, byte[] fileArray);

        /// <summary>
        /// This overload takes bytes and an AttachmentType; the synchronous overload below takes a
        /// string type and no file content.
        /// </summary>
        Task<Attachment> PrepareAttachment(
            AttachmentType type,
            string fileName,
            byte[] fileArray,
            string entityId, 
            string parentEntityId = null);

        Attachment PrepareAttachment(string owningEntityId, string fileName, string type);

        Task ReplaceAll(IList<Attachment> attachments, string owningEntityId, string type = null);

        /// <summary>
        /// DeleteAllLocal returns no result, whereas DeleteAllRemote reports success and accepts an
        /// optional state delegate.
        /// </summary>
        Task DeleteAllLocal(IList<Attachment> attachments);

        Task<bool> DeleteAllRemote(IList<Attachment> attachments, OnApiStateChangedDelegate apiStateChangedDelegate = null);

        Task ReplaceAllCustomFormAttachments(
            List<Attachment> allAnswersAttachments, List<string> owningEntityIds);

        Task<IList<Attachment>> GetAllByOwningEntityIds(IEnumerable<string> owningEntityIds);

        /// <summary>
        /// Moving takes source and target ids with optional entity types; the local step works from
        /// old and new action states, and the remote step needs all four values plus a delegate.
        /// </summary>
        Task<DeferredAction<AttachmentsActionState>> MoveAttachments(
            string fromEntityId, string toEntityId, string fromEntityType = null, string toEntityType = null);

        Task MoveAttachmentsLocal(
            AttachmentsActionState oldState,
            AttachmentsActionState newState);
        Task<bool> MoveAttachmentsRemote(string fromEntityId, string fromEntityType, string toEntityId,
            string toEntityType, OnApiStateChangedDelegate apiStateChangedDelegate);
    }
}
