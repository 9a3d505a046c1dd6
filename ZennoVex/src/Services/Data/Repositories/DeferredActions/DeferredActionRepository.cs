/*
 * Stores and queries the queue of deferred actions. Queue order is ascending Priority, then
 * ascending Order. GetAllOrdered and GetFirstAvailable apply that order after fetching through the
 * inherited GetAll. GetFirstAvailable skips entries whose RetryDate has not yet passed, unless
 * forced. Other methods look up entries by action id, strategy id, or a set of action ids.
 * FirstRelatedActionsAheadInQueue finds a related entry with a lower Order than the given action.
 */
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.Data.Core;
using ZennoVex.Services.Data.Models.DeferredActions;
using System;
using System.Collections.Generic;
using System.Linq;
using Realms;

namespace ZennoVex.Services.Data.Repositories.DeferredActions
{
    internal class DeferredActionRepository : Repository<DeferredActionData>, IDeferredActionRepository
    {
        public async System.Threading.Tasks.Task<IList<DeferredActionData>> GetAllOrdered()
        {
            // Sorting happens in memory after GetAll returns, so the stored order does not matter.
            return (await GetAll())
                .OrderBy(t => t.Priority)
                .ThenBy(t => t.Order)
                .ToList();
        }

        public async System.Threading.Tasks.Task<DeferredActionData> GetFirstAvailable(bool forced = false)
        {
            IQueryable<DeferredActionData> queryResult;
            if (forced)
            {
                // Forced mode ignores RetryDate, so an entry still waiting for its retry time can
                // be returned.
                queryResult = await GetAll<object>();
            }
            else
            {
                // Only entries whose RetryDate is earlier than the current UTC time are eligible.
                queryResult = await GetAll<object>(x => x.RetryDate < DateTimeOffset.UtcNow);
            }

            return queryResult
                .OrderBy(t => t.Priority)
                .ThenBy(t => t.Order)
                .FirstOrDefault();
        }

        public async System.Threading.Tasks.Task<DeferredActionData> GetFirstByActionId(string actionId)
        {
            // The Id selector is passed as the second argument of the inherited Get alongside the
            // ActionId predicate.
            return await Get<string>(x => x.ActionId == actionId, t => t.Id);
        }

        public async System.Threading.Tasks.Task<DeferredActionData> GetFirstForReplace(string actionId, string currentId)
        {
            // The entry with the same ActionId is found while the entry at currentId is excluded,
            // with Order passed as the second argument to Get.
            return await Get<long>(x => x.ActionId == actionId && x.Id != currentId, t => t.Order);
        }

        public async System.Threading.Tasks.Task<DeferredActionData> FirstRelatedActionsAheadInQueue(BaseDeferredAction action, IList<string> relatedActionIds)
        {
            // An empty id list returns null at once, before the Realm instance is opened.
            if (relatedActionIds.Count == 0)
            {
                return null;
            }

            var realm = await GetRealmInstanceAsync();
            var query = new RealmQueryBuilder<DeferredActionData>()
                                .In(nameof(DeferredActionData.ActionId), relatedActionIds)
                                .Build(realm);

            // The action's Id, turned into a number by ToLong, is compared with the Order field to
            // find entries queued before it.
            var order = action.Id.ToLong();
            return query
                .Where(x => x.Order < order)
                .FirstOrDefault(x => x.Id != action.Id);
        }

        public async System.Threading.Tasks.Task<IList<DeferredActionData>> GetAllByStrategyId(string strategyId)
        {
            return (await GetAll(x => x.StrategyId == strategyId)).ToList();
        }

        public async System.Threading.Tasks.Task<int> CountAllByStrategyId(string strategyId)
        {
            // The matches are fetched through GetAll and then counted.
            return (await GetAll(x => x.StrategyId == strategyId)).Count;
        }

        public async System.Threading.Tasks.Task<IList<DeferredActionData>> GetAllByActionIds(IList<string> actionIds)
        {
            var realm = await GetRealmInstanceAsync();
            return new RealmQueryBuilder<DeferredActionData>()
                                .In(nameof(DeferredActionData.ActionId), actionIds)
                                .Build(realm)
                                .ToList();
        }
    }
}
