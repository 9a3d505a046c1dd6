/*
 * Declares the asynchronous storage contract for deferred actions on top of the shared IRepository
 * for DeferredActionData. Its queries return data records, whole or ordered lists, single matches
 * by action id or replacement pair, and lists or counts by strategy id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.Data.Models.DeferredActions;

namespace ZennoVex.Services.Data.Repositories.DeferredActions
{
    public interface IDeferredActionRepository : IRepository<DeferredActionData>
    {
        Task<IList<DeferredActionData>> GetAllOrdered();
        /// <summary>
        /// forced defaults to false, so callers that omit it get the non-forced lookup.
        /// </summary>
        Task<DeferredActionData> GetFirstAvailable(bool forced = false);
        Task<DeferredActionData> GetFirstByActionId(string actionId);
        Task<DeferredActionData> GetFirstForReplace(string actionId, string currentId);
        Task<DeferredActionData> FirstRelatedActionsAheadInQueue(BaseDeferredAction action, IList<string> relatedActionIds);
        Task<IList<DeferredActionData>> GetAllByStrategyId(string strategyId);
        Task<int> CountAllByStrategyId(string strategyId);
        Task<IList<DeferredActionData>> GetAllByActionIds(IList<string> actionIds);
    }
}
