/*
 * Reads and deletes comment records by owning entity id and an integer type, for one owner or a
 * set of owners. Set-based methods build an In query on OwningEntityId through RealmQueryBuilder
 * and then narrow it by type. Deletion runs inside a Realm write transaction.
 */
using ZennoVex.Services.Data.Core;
using ZennoVex.Services.Data.Models.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZennoVex.Services.Data.Repositories.Common
{
    internal class CommentRepository : DeferrableRepository<CommentData>, ICommentRepository
    {
        public async Task<IList<CommentData>> GetAllByOwningEntityIdAndType(string taskId, int type)
        {
            return await GetAll(data => data.OwningEntityId == taskId && data.Type == type);
        }
        public async Task<IList<CommentData>> GetAllByOwningEntityIdsAndType(IEnumerable<string> ids, int type)
        {
            var realm = await GetRealmInstanceAsync();
            // The type condition is applied with LINQ Where after the In query is built, so both
            // conditions must hold for a comment to be returned.
            return new RealmQueryBuilder<CommentData>()
                .In(nameof(CommentData.OwningEntityId), ids)
                .Build(realm)
                .Where(x => x.Type == type)
                .ToList();
        }
        public async Task DeleteAllByOwningEntityIdsAndType(IEnumerable<string> ids, int type)
        {
            var realm = await GetRealmInstanceAsync();
            var query = new RealmQueryBuilder<CommentData>()
                .In(nameof(CommentData.OwningEntityId), ids)
                .Build(realm);

            // The query is only built outside the transaction. The deleting DeleteAllInternal call
            // must run inside realm.Write.
            realm.Write(() =>
            {
                DeleteAllInternal(realm, query.Where(x => x.Type == type));
            });
        }
    }
}
