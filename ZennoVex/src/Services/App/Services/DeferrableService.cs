/*
 * Extends the synchronization service so that loads and saves of an entity run through the
 * deferred-action queue, and server data is matched against changes still pending locally. SyncId
 * replaces an entity's local id with its server id in storage, lets subclasses update records that
 * point at it, moves subscriptions from the old data set to the new one and then raises a data
 * change. OnServerDataLoaded copies pending action ids from matching local entities onto the
 * loaded server copies before handing them to the deferred action service. The deferred action
 * state methods forward to the data service on a background task.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Realms;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models;
using ZennoVex.Services.App.Services.DeferredActions;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models;
using ZennoVex.Services.Data.Services;
using ZennoVex.Services.Api.Services;
using ZennoVex.Services.Api.Models;
using Xamarin.Forms;

namespace ZennoVex.Services.App.Services
{
    internal class DeferrableService<TDomain, TData> : SynchronizationService<TDomain, TData>, IDeferrableService<TDomain>
        where TDomain : class, IDeferrableEntity  where TData : RealmObject, IDeferrableData
    {
        
        #region DI services

        /// <summary>
        /// Resolved from the Splat locator on every access rather than stored.
        /// </summary>
        protected IDeferredActionService DeferredActionService => Locator.Current.GetService<IDeferredActionService>();

        /// <summary>
        /// Hides the base property with the deferrable interface; the cast holds because the
        /// constructor only accepts that interface.
        /// </summary>
        protected new IDeferrableDataService<TDomain, TData> DataService => (IDeferrableDataService<TDomain, TData>)base.DataService;

        #endregion

        protected DeferrableService(IDeferrableDataService<TDomain, TData> dataService,
            IApiService apiService) : base(dataService, apiService)
        {
        }

        public virtual async Task SyncId(string localId, TDomain entity)
        {
            // Both data set ids come from the same template, one filled with the local id and one
            // with the server id, so their flattened parts can be paired for resubscribing.
            await RunAndResubscribe(DataService.DefaultDataSetTemplate.FillTemplate(localId), DataService.DefaultDataSetTemplate.FillTemplate(entity.Id), async () =>
            {
                // Order matters: the entity's own record is rewritten first, then
                // SyncIdsInReferencingRecords updates records that still hold the local id.
                var dataSetId = await DataService.SyncId(localId, entity);
                await SyncIdsInReferencingRecords(localId, entity.Id);
                return dataSetId;
            });
            // Raised only after the subscriptions have moved, so listeners now attached under the
            // new data set id see the change.
            await OnDataChanged(DataService.GetDataSetId(entity), entity);
        }

        /// <summary>
        /// Hook for subclasses whose records store this entity's id; the default has nothing to
        /// update.
        /// </summary>
        protected virtual Task SyncIdsInReferencingRecords(string localId, string entityId)
        {
            return Task.CompletedTask;
        }

        private async Task RunAndResubscribe(DataSetId oldDataSetId, DataSetId newDataSetId, Func<Task<DataSetId>> action)
        {
            try
            {
                await action();

                // If either id is null the action still runs but no subscription is moved.
                if (newDataSetId != null && oldDataSetId != null)
                {
                    var oldDataSetIds = oldDataSetId.Flattern().ToList();
                    var newDataSetIds = newDataSetId.Flattern().ToList();
                    // Pairs parts by position, old part i to new part i, so both ids must flatten
                    // to the same number of parts.
                    for (var i = 0; i < oldDataSetIds.Count; i++)
                    {
                        Resubscribe(oldDataSetIds[i], newDataSetIds[i]);
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is logged to the console and rethrown unchanged, so callers still
                // see the failure.
                Console.WriteLine(e.Message);
                Console.WriteLine(e.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Every base synchronization is queued on the deferred action service rather than started
        /// directly; the out-of-queue overloads below call the base version to skip the queue.
        /// </summary>
        protected override async Task<T> PerformSynchronization<T>(Func<Task<T>> fetchData, Func<T, Task<DataSetId>> saveToDb) => await DeferredActionService.EnqueueTask(() => base.PerformSynchronization(fetchData, saveToDb));

        protected Task<T> SynchronizeOutOfQueueAsync<T>(
            Func<Task<ResponseMetaData<T>>> loadFromApi, Func<T, Task<DataSetId>> saveToDb, OnApiStateChangedDelegate apiStateChanged = null, [CallerMemberName] string memberName = "", bool canExpire = true)
        {
            // Adapts the API loader to the plain fetch delegate the base synchronization expects;
            // CallApiAsync runs it on a background task and yields default on error.
            async Task<T> FetchData()
            {
                return await CallApiAsync(loadFromApi, apiStateChanged, canExpire);
            }
            return SynchronizeOutOfQueueAsync(FetchData, saveToDb);
        }

        protected Task<T> SynchronizeOutOfQueueAsync<T>(Func<Task<T>> fetchData, Func<T, Task<DataSetId>> saveToDb)
        {
            return base.PerformSynchronization(fetchData, saveToDb);
        }

        protected Task<T> SynchronizeOnQueueAsync<T>(Func<Task<ResponseMetaData<T>>> loadFromApi, 
            Func<T, Task<DataSetId>> saveToDb, OnApiStateChangedDelegate apiStateChanged = null,
            [CallerMemberName] string memberName = "", bool canExpire = true)
        {
            // The queued work blocks on each step in turn: fetch, reconcile with pending local
            // actions, save. Run(Func<T>) tracks any exception and returns default instead of
            // rethrowing.
            return DeferredActionService.EnqueueAction(() => Run(() =>
            {
                var newEntity = CallApi(loadFromApi, apiStateChanged, canExpire).Result;
                OnServerDataLoaded(newEntity).GetAwaiter().GetResult();
                UpdateData(saveToDb, newEntity).GetAwaiter().GetResult();
                return newEntity;
            }));
        }

        protected override async Task OnServerDataLoaded<T>(T newData)
        {
            // A single entity is reconciled only if a local copy exists and still has pending
            // action ids.
            if (newData is TDomain entity)
            {
                var localEntity = await DataService.Get(entity);
                if (localEntity != null)
                {
                    if (localEntity.DeferredActionIds?.Count > 0)
                    {
                        await MergeServerData(entity, localEntity.DeferredActionIds);
                    }
                }
            }
            else
            {
                if (newData is IEnumerable<TDomain> entities)
                {
                    // Materialized once because Intersect and the lookup below both enumerate it.
                    var serverEntities = entities.ToList();
                    var localEntitiesWithDeferredActions = (await DataService
                            .GetAllByIdsWithDeferredActions(serverEntities.Select(x => x.Id)))
                        .ToList();
                    // Intersect compares with TDomain's own equality, then the loop matches by Id.
                    // Example: the server returns A and B and only local A has pending ids, so
                    // only the server copy of A receives them.
                    var serverEntitiesWithDeferredActions =
                        serverEntities.Intersect(localEntitiesWithDeferredActions).ToList();
                    foreach (var localEntity in localEntitiesWithDeferredActions)
                    {
                        var serverEntity = serverEntitiesWithDeferredActions.FirstOrDefault(x => x.Id == localEntity.Id);
                        if (serverEntity != null)
                        {
                            await MergeServerData(serverEntity, localEntity.DeferredActionIds);
                        }
                    }
                }
            }
        }

        private async Task MergeServerData(TDomain domain, IList<string> deferredActionIds)
        {
            // Overwrites the server copy's ids with the local pending ones, changing the object
            // passed in, before the deferred action service merges it.
            domain.DeferredActionIds = deferredActionIds;
            Console.WriteLine("Deferred action ids for  " + domain.Id + " :" +
                              domain.DeferredActionIds.Serialize());
            await DeferredActionService.MergeServerData(domain);
        }

        /// <summary>
        /// The state methods run through RunAsync, which tracks and swallows errors;
        /// GetDeferredActionState then returns null.
        /// </summary>
        public virtual Task InsertDeferredActionState(TDomain actionState, string actionId)
        {
            return RunAsync(() => DataService.InsertDeferredActionState(actionState, actionId));
        }

        public virtual Task<TDomain> GetDeferredActionState(string id, string actionId)
        {
            return RunAsync(() => DataService.GetDeferredActionState(id, actionId));
        }

        public virtual Task DeleteDeferredActionState(TDomain actionState, string actionId)
        {
            return RunAsync(() => DataService.DeleteDeferredActionState(actionState, actionId));
        }


        public Task InsertAllDeferredActionStates(IList<TDomain> actionStates, string actionId)
        {
            return RunAsync(() => DataService.InsertAllDeferredActionStates(actionStates, actionId));
        }
    }
}
