/*
 * Declares the deferrable data service mapping Attachment domain objects to AttachmentData
 * records. Besides lookups by owning entity, type and synchronization guid, it exposes dataset
 * templates for those filter combinations, and each write returns a DataSetId.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Common;

namespace ZennoVex.Services.Data.Services.Common
{
    public interface IAttachmentDataService : IDeferrableDataService<Attachment, AttachmentData>
    {
        DataSetTemplate AttachmentsByOwningEntityId { get; }
        DataSetTemplate AttachmentsByEntityType { get; }
        DataSetTemplate AttachmentsByOwningEntityIdAndType { get; }

        Task<IList<Attachment>> GetAll(string owningEntityId, string type = null);
        Task<IList<Attachment>> GetAllByOwningEntityIds(IEnumerable<string> owningEntityIds);
        /// <summary>
        /// owningEntityId and type default to null and deleteLocal to false, so a bare call passes
        /// only the entity list.
        /// </summary>
        Task<DataSetId> ReplaceAll(IList<Attachment> entities, string owningEntityId = null, string type = null, bool deleteLocal = false);
        Task<DataSetId> DeleteAllByOwningEntityIds(List<string> owningEntityIds, IList<string> synchronizationGuids);
        Task<Attachment> GetBySynchronizationGuid(string synchronizationGuid);
        Task<Attachment> GetFirst(string owningEntityId, string type = null);
    }
}
