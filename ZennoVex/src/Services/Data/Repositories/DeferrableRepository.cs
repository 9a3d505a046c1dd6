/*
 * Reads and writes Realm records that carry local and deferred-action flags, across two stores.
 * Queries on the main store go through the base repository's GetAll and DeleteAll, split by
 * IsLocal or narrowed to ids with pending deferred actions. Deferred action states live in a
 * separate Realm obtained from RealmHelper, and each write to that store runs inside a Realm.Write
 * transaction. One private query helper lets reading and bulk deletion select the same states.
 */
using System;
using Realms;
using ZennoVex.Services.Data.Core;
using System.Linq;
using System.Linq.Expressions;
using ZennoVex.Services.Data.Models;
using System.Threading.Tasks;
using System.Collections.Generic;
using ZennoVex.Extensions;

namespace ZennoVex.Services.Data.Repositories
{
    internal abstract class DeferrableRepository<T> : Repository<T>, IDeferrableRepository<T> where T : RealmObject, IDeferrableData
    {
        public async Task<IList<T>> GetAllLocal()
        {
            return await GetAll(x => x.IsLocal);
        }

        public async Task<IList<T>> GetAllByIdsWithDeferredActions(IEnumerable<string> ids)
        {
            var realm = await GetRealmInstanceAsync();

            // The id filter runs through the query builder against the Realm, the count check then
            // runs through LINQ on those results, and ToList materializes them before returning.
            var allById = new RealmQueryBuilder<T>()
           .In("Id", ids)
           .Build(realm);

            return allById.Where(x=>x.DeferredActionsCount > 0).ToList();

        }

        /// <summary>
        /// Explicit interface implementation, so it can only be called through
        /// IDeferrableRepository&lt;T&gt;.
        /// </summary>
        async Task<IList<T>> IDeferrableRepository<T>.GetAllNonLocal()
        {
            Expression<Func<T, bool>> predicate = x => !x.IsLocal;
            return await GetAll(predicate);
        }

        public async Task DeleteAllNonLocal()
        {
            Expression<Func<T, bool>> predicate = x => !x.IsLocal;
            await DeleteAll(predicate);
        }

        #region Deferred action state

        public async Task<T> GetDeferredActionState(string id)
        {
            var realm = await GetDeferredStatesRealmInstanceAsync();
            try
            {
                // Find looks up by primary key and yields null when no state exists for the id;
                // errors are tracked and then rethrown with their original stack.
                return realm.Find<T>(id);
            }
            catch (Exception ex)
            {
                ex.TrackError();
                throw;
            }
        }

        public async Task InsertDeferredActionState(T data)
        {
            var realm = await GetDeferredStatesRealmInstanceAsync();
            realm.Write(() =>
            {
                InsertInternal(data, realm);
            });
        }

        public async Task DeleteDeferredActionState(T data)
        {
            var realm = await GetDeferredStatesRealmInstanceAsync();
            realm.Write(() =>
            {
                DeleteInternal(data, realm);
            });
        }

        public async Task<IList<T>> GetAllDeferredActionStates(Expression<Func<T, bool>> predicate, string actionId)
        {
            var realm = await GetDeferredStatesRealmInstanceAsync();

            return GetAllDeferredActionStatesInternal(realm, predicate, actionId).ToList();
        }

        public async Task DeleteAllDeferredActionState(Expression<Func<T, bool>> predicate, string actionId)
        {
            var realm = await GetDeferredStatesRealmInstanceAsync();
            realm.Write(() =>
            {
                // The query is built on the same realm inside the write transaction, so the states
                // are selected and deleted together.
                DeleteAllInternal(realm, GetAllDeferredActionStatesInternal(realm, predicate, actionId));
            });
        }

        private IQueryable<T> GetAllDeferredActionStatesInternal(Realm realm, Expression<Func<T, bool>> predicate, string actionId)
        {
            // Contains is a substring match on Id, so any state that passes the caller's predicate
            // and whose Id embeds actionId is selected.
            return GetAll(realm, predicate).Where(x => x.Id.Contains(actionId));

        }

        private async Task<Realm> GetDeferredStatesRealmInstanceAsync()
        {
            return await RealmHelper.Instance.GetDeferredStatesRealmInstanceAsync();
        }
        #endregion


    }
}
