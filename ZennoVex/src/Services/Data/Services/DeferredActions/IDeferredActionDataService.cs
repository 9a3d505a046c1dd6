/*
 * Declares the data service between BaseDeferredAction domain objects and DeferredActionData
 * records, adding dataset templates by type and by type and status. Several queries share names
 * and parameters with the deferred action repository but return domain actions rather than data
 * records.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.DeferredActions;

namespace ZennoVex.Services.Data.Services.DeferredActions
{
    public interface IDeferredActionDataService : IDataService<BaseDeferredAction, DeferredActionData>
    {
        DataSetTemplate DeferredActionsByType { get; }
        DataSetTemplate DeferredActionsByTypeAndStatus { get; }
        Task<IList<BaseDeferredAction>> GetAllOrdered();
        /// <summary>
        /// forced defaults to false, the same default as the repository's GetFirstAvailable.
        /// </summary>
        Task<BaseDeferredAction> GetNextInQueue(bool forced = false);
        /// <summary>
        /// Takes the new action and the id it is meant to displace, and returns a DataSetId like
        /// the other writes.
        /// </summary>
        Task<DataSetId> Replace(BaseDeferredAction newAction, string currentId);
        Task<BaseDeferredAction> FirstRelatedActionsAheadInQueue(BaseDeferredAction action, IList<string> relatedActionIds);
        Task<IList<BaseDeferredAction>> GetAllByIds(IList<string> deferredActionIds);
        Task<IList<BaseDeferredAction>> GetAllByStrategyId(string strategyId);
        Task<int> CountAllByStrategyId(string strategyId);
        Task<BaseDeferredAction> GetFirstForReplace(string actionId, string currentId);
        Task<IList<BaseDeferredAction>> GetAllByActionIds(IList<string> actionIds);
    }
}
