/*
 * Extends the generic data service for domain types constrained to IDeferrableEntity, adding id
 * syncing, local queries and storage of per-action states. Each state member takes an actionId
 * alongside the entity, id or predicate.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models;

namespace ZennoVex.Services.Data.Services
{
    public interface IDeferrableDataService<TDomain, TData> : IDataService<TDomain, TData> where TDomain : IDeferrableEntity
        where TData : IData
    {
        /// <summary>
        /// Takes the local id together with the entity and returns a DataSetId like other writes.
        /// </summary>
        Task<DataSetId> SyncId(string localId, TDomain entity);

        Task<IList<TDomain>> GetAllLocal();

        Task<IEnumerable<TDomain>> GetAllByIdsWithDeferredActions(IEnumerable<string> ids);

        Task<TDomain> Get(TDomain domain);

        Task<DataSetId> InsertDeferredActionState(TDomain actionState, string actionId);

        Task<TDomain> GetDeferredActionState(string id, string actionId);

        Task<DataSetId> DeleteDeferredActionState(TDomain actionState, string actionId);

        Task InsertAllDeferredActionStates(IList<TDomain> actionStates, string actionId);

        /// <summary>
        /// The predicate is an expression tree over TData rather than TDomain, so it filters on
        /// stored record fields.
        /// </summary>
        Task<List<TDomain>> GetAllDeferredActionStates(
            Expression<System.Func<TData, bool>> predicate, string actionId);

        Task DeleteAllDeferredActionStates(Expression<System.Func<TData, bool>> predicate, string actionId);
    }
}
