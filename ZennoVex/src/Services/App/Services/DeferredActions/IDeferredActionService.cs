/*
 * Declares a queue of deferred actions: entries are enqueued with an expiry, processed, checked
 * for expiration, merged with server data, removed, counted and printed. Arbitrary delegates and
 * tasks can also be handed to the queue through the EnqueueAction and EnqueueTask overloads.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Models.DeferredActions;
using ZennoVex.Services.App.Models;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.Services.App.Models.QuickWalks;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Data.DataSet;

namespace ZennoVex.Services.App.Services.DeferredActions
{
    public interface IDeferredActionService : ISynchronizationService, ISender<IDataChangeListener>
    {
        DataSetTemplate DeferredActionsByType { get; }
        DataSetTemplate DeferredActionsByTypeAndStatus { get; }
        /// <summary>
        /// The expiry defaults to DeferredActionService.DefaultExpiresInSeconds; as an
        /// optional-parameter default it is copied into each call site when that caller is built.
        /// </summary>
        Task<DeferredAction<T>> EnqueueDeferredAction<T>(DeferredAction<T> action, long expiresInSeconds = DeferredActionService.DefaultExpiresInSeconds) where T : IEntity;
        Task CheckQueueActionsForExpiration();
        /// <summary>
        /// Returns void rather than a Task, so callers cannot await its completion; forced defaults
        /// to false.
        /// </summary>
        void ProcessActionsQueue(bool forced = false);
        Task<T> EnqueueAction<T>(Func<T> action);
        /// <summary>
        /// This overload receives a task that already exists, whereas the Func overload below hands
        /// over a factory whose task is created only when the delegate is invoked.
        /// </summary>
        Task<T> EnqueueTask<T>(Task<T> task);
        Task<T> EnqueueTask<T>(Func<Task<T>> task);
        bool IsQueueInProcessing();
        Task MergeServerData(IDeferrableEntity deferrableEntity);
        Task RemoveFromQueue(BaseDeferredActionVm id);
        Task Delete(BaseDeferredAction action);
        Task CleanQueue(IList<string> actionIds);
        Task<IList<DeferredAction<T>>> GetAllByStrategyId<T>(string strategyId) where T : IEntity;
        Task<int> CountAllByStrategyId(string strategyId);
        Task<string> PrintQueue();
        Task<bool> HasAnyAction();
        void StopQueue();

        Task Insert(DeferredAction<QuickWalk> action);

        Task<IList<DeferredAction<T>>> GetAllByActionIds<T>(IList<string> actionId)
            where T : IEntity;

        Task InsertAll(IList<DeferredAction<AttachmentsActionState>> deferredActions);

        Task DumpQueue();
    }
}
