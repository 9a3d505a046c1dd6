/*
 * Declares the contract for quick tasks grouped under quick walks and store visits. The interface
 * and every member carry [Obsolete], so each use raises a compiler warning. It covers a
 * DataSetTemplate keyed by quick walk, insert and replace operations, and bulk delete by task,
 * store visit or quick walk. It also covers lookups by quick walk ids or question id, queries on
 * deferred action states, and status changes. Deferral applies through the
 * IDeferrableService<QuickTask> base.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Models.StoreVisits;
using IDataChangeListener = ZennoVex.Services.App.Subscriptions.IDataChangeListener;
using OnApiStateChangedDelegate = ZennoVex.Services.App.Services.OnApiStateChangedDelegate;
using ZennoVex.Services.Data.DataSet;

namespace ZennoVex.Services.App.Services.Tasks
{
    /// <summary>
    /// [Obsolete] has no message or error flag, so references produce warnings rather than build
    /// errors.
    /// </summary>
    [Obsolete]
    public interface IQuickTaskService : INetworkingService, Subscriptions.IApiStateHolder,
        Subscriptions.ISender<OnApiStateChangedDelegate>,ISynchronizationService, Subscriptions.ISender<IDataChangeListener>,
        IDeferrableService<QuickTask>
    {
        [Obsolete]
        DataSetTemplate QuickTasksByQuickWalkId { get; }

        [Obsolete]
        Task<QuickTask> GetByUniqueGuid(string uniqueGuid);

        [Obsolete]
        Task DeleteLocal(QuickTask quickTask);

        [Obsolete]
        Task DeleteAll(IList<QuickTask> deleteQuickTasks);

        [Obsolete]
        Task DeleteAllByStoreVisitIds(IList<StoreVisit> deletedStoreVisits);

        [Obsolete]
        Task InsertAll(IEnumerable<QuickTask> dataQuickTasks);

        [Obsolete]
        Task Insert(QuickTask task);

        /// <summary>
        /// forced defaults to false, so ReplaceAllQuickWalkTasks(id, tasks) takes the non-forced
        /// path.
        /// </summary>
        [Obsolete]
        Task ReplaceAllQuickWalkTasks(string quickWalkId, IEnumerable<QuickTask> dataQuickTasks, bool forced = false);

        [Obsolete]
        Task<IList<QuickTask>> GetAllByQuickWalkId(string id);

        [Obsolete]
        Task DeleteAllByQuickWalkId(string id);

        /// <summary>
        /// onlyLocal defaults to false; the ids are an IEnumerable and may be enumerated by the
        /// implementation.
        /// </summary>
        [Obsolete]
        Task<IList<QuickTask>> GetAllByQuickWalkIds(IEnumerable<string> ids, bool onlyLocal = false);

        [Obsolete]
        Task<IList<QuickTask>> GetAllAutoCreatedByQuestionId(string questionId);

        /// <summary>
        /// Both the quick walk id and the action id select the states;
        /// DeleteAllQuickWalkTasksDeferredActionStates takes the same pair.
        /// </summary>
        [Obsolete]
        Task<List<QuickTask>> GetAllQuickWalkTasksDeferredActionStates(string quickWalkId, string actionId);

        [Obsolete]
        Task DeleteAllQuickWalkTasksDeferredActionStates(string quickWalkId, string actionId);

        /// <summary>
        /// The parameter is named forceClosed but accepts any QuickTaskStatus value.
        /// </summary>
        [Obsolete]
        Task ChangeStatusForAllByQuickWalkId(string id, QuickTaskStatus forceClosed);

        [Obsolete]
        Task ChangeStatusLocal(string id, QuickTaskStatus taskStatus);
    }
}
