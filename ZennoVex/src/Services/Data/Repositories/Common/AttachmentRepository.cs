/*
 * Looks up stored attachment records by owning entity id, type, a set of owning entity ids, or a
 * client synchronization guid. Single-key lookups build a predicate and hand it to the inherited
 * GetAll or Get helpers. The set lookup opens the Realm instance itself and filters through
 * RealmQueryBuilder's In clause. GetAll and GetFirst choose their predicate in the same way from
 * which arguments are null.
 */
using ZennoVex.Services.Data.Core;
using ZennoVex.Services.Data.Models.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZennoVex.Services.Data.Repositories.Common
{
    internal class AttachmentRepository : DeferrableRepository<AttachmentData>, IAttachmentRepository
    {
        public async Task<IList<AttachmentData>> GetAll(string owningEntityId = null, string type = null)
        {
            // A null argument drops its condition only when the other one is set; if both are
            // null, the combined filter below matches just records whose owner id and type are
            // both null.
            if (type == null && owningEntityId != null)
            {
                return await GetAll(data => data.OwningEntityId == owningEntityId);
            }
            else if (type != null && owningEntityId == null)
            {
                return await GetAll(data => data.Type == type);
            }

            return await GetAll(data => data.OwningEntityId == owningEntityId && data.Type == type);
        }
        public async Task<IList<AttachmentData>> GetAllByOwningEntityIds(IEnumerable<string> owningEntityIds)
        {
            var realm = await GetRealmInstanceAsync();
            // The In clause matches any record whose OwningEntityId equals one of the given ids,
            // and ToList materializes the results before returning.
            return new RealmQueryBuilder<AttachmentData>()
                     .In(nameof(AttachmentData.OwningEntityId), owningEntityIds)
                     .Build(realm)
                     .ToList();
        }
        public async Task<AttachmentData> GetBySynchronizationGuid(string synchronizationGuid)
        {
            return await Get(data => data.ClientSynchronizationGuid == synchronizationGuid);
        }

        public async Task<AttachmentData> GetFirst(string owningEntityId, string type = null)
        {
            // Same predicate choice as GetAll, but Get yields a single record instead of a list.
            if (type == null && owningEntityId != null)
            {
                return await Get(data => data.OwningEntityId == owningEntityId);
            }
            else if (type != null && owningEntityId == null)
            {
                return await Get(data => data.Type == type);
            }
            return await Get(data => data.OwningEntityId == owningEntityId && data.Type == type);
        }
    }
}
