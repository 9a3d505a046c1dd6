/*
 * A repository for Realm objects that can carry deferred actions. It separates local from
 * non-local entities and keeps deferred action state copies of them.
 */
namespace ZennoVex.Services.Data.Repositories
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using Models;
    using Realms;

    public interface IDeferrableRepository<TData> : IRepository<TData>
        where TData : RealmObject, IDeferrableData
    {
        Task<IList<TData>> GetAllLocal();

        Task<IList<TData>> GetAllByIdsWithDeferredActions(IEnumerable<string> ids);

        Task<IList<TData>> GetAllNonLocal();

        Task DeleteAllNonLocal();

        /// <summary>
        /// These three members read, insert and delete one stored state copy of an entity.
        /// </summary>
        Task<TData> GetDeferredActionState(string id);

        Task InsertDeferredActionState(TData data);

        Task DeleteDeferredActionState(TData entity);

        /// <summary>
        /// Both take a LINQ expression predicate plus an action id to select which stored states to
        /// read or delete.
        /// </summary>
        Task<IList<TData>> GetAllDeferredActionStates(Expression<Func<TData, bool>> predicate, string actionId);

        Task DeleteAllDeferredActionState(Expression<Func<TData, bool>> predicate, string actionId);
    }
}
