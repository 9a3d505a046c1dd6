/*
 * Contract for attachment calls: reading attachments by gallery type or owning entity, uploading
 * single files for events or tickets and batches for an entity, deleting by keys, and moving
 * attachments between entities; it also exposes a settable access token.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.Api.Services.Common
{
    public interface IAttachmentApiService : IApiService
    {
        string AccessToken { get; set; }

        Task<ResponseMetaData<IList<Attachment>>> GetGalleryAttachments(string entityType);

        Task<ResponseMetaData<IList<Attachment>>> GetAttachments(string owningEntityId, string entityType);

        /// <summary>
        /// Overload that takes several owning entity ids in one call.
        /// </summary>
        Task<ResponseMetaData<IList<Attachment>>> GetAttachments(string[] owningEntityIds, string entityType);

        Task<ResponseMetaData<bool>> DeleteAll(IEnumerable<string> keys);

		Task<ResponseMetaData<Attachment>> UploadEventAttachment(string owningEntityId, string fileName, byte[] fileArray);

		Task<ResponseMetaData<Attachment>> UploadTicketAttachment(string owningEntityId, string fileName, byte[] fileArray);

		/// <summary>
		/// The container arguments are optional and default to null and TtEntityType.Unknown.
		/// </summary>
		Task<ResponseMetaData<IList<Attachment>>> UploadAttachments(string entityId, string isoCode,
            Attachment[] attachments, string containerEntityId = null, TtEntityType containerEntityType = TtEntityType.Unknown);

        Task<ResponseMetaData<bool>> MoveAttachments(string fromEntityId, string fromEntityType, string toOwningEntityId,
            string toEntityType);
    }
}
