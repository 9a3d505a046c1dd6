/*
 * Contract for storing and reading entity snapshots tied to a deferred action id, and for pairing
 * a local id with an entity through SyncId.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models;

namespace ZennoVex.Services.App.Services
{
    public interface IDeferrableService<TDomain> where TDomain : IEntity
    {
        Task SyncId(string localId, TDomain entity);
        /// <summary>
        /// Each state call carries an actionId alongside the entity or its id.
        /// </summary>
        Task InsertDeferredActionState(TDomain actionState, string actionId);
        Task<TDomain> GetDeferredActionState(string id, string actionId);
        Task DeleteDeferredActionState(TDomain actionState, string actionId);
        Task InsertAllDeferredActionStates(IList<TDomain> actionStates, string actionId);
    }
}
