/*
 * Queries attachments by owning entity, alone or in bulk, or by synchronization guid, on top of
 * the deferrable repository.
 */
namespace ZennoVex.Services.Data.Repositories.Common
{
    using ZennoVex.Services.Data.Models.Common;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface IAttachmentRepository : IDeferrableRepository<AttachmentData>
    {
        /// <summary>
        /// When type is left at its null default, these calls are made with no type argument.
        /// </summary>
        Task<IList<AttachmentData>> GetAll(string owningEntityId, string type = null);

        /// <summary>
        /// Takes a collection of owner ids and returns the attachments for all of them in one list.
        /// </summary>
        Task<IList<AttachmentData>> GetAllByOwningEntityIds(IEnumerable<string> owningEntityIds);

        Task<AttachmentData> GetBySynchronizationGuid(string synchronizationGuid);

        Task<AttachmentData> GetFirst(string owningEntityId, string type = null);
    }
}
