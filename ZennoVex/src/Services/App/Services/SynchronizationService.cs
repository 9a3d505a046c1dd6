/*
 * Keeps a local store of domain entities in step with remote data and pushes changes to listeners
 * grouped by DataSetId. Loaded data flows through PerformSynchronization: fetch, the
 * OnServerDataLoaded hook, a save in UpdateData, then OnDataUpdated schedules OnDataChanged.
 * OnDataChanged gathers the matching listeners and either lets a listener take the change itself
 * or sends data through DeliverNewData. Subscribe, Unsubscribe, Resubscribe and the broadcast path
 * share one listener dictionary. Some of that access is locked on _listenersMapLocker and some on
 * the dictionary itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Providers.Analytics;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Services;
using ZennoVex.Services.App.Models;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models;
using ZennoVex.Services.Data.Services;

namespace ZennoVex.Services.App.Services
{
    /// <summary>
    /// Subclasses supply the data service and may override the virtual reads (GetAll, Get, Count),
    /// SynchronizeData, OnServerDataLoaded and IsGlobalBroadcast.
    /// </summary>
    abstract class SynchronizationService<TDomain, TData> : NetworkingService, ISynchronizationService, ISender<IDataChangeListener>
        where TDomain : class, IEntity
        where TData : Realms.RealmObject, IData
    {
        /// <summary>
        /// Maps each data set id to the listeners registered under it; a listener is stored under
        /// the id it carried when it subscribed or was resubscribed.
        /// </summary>
        readonly Dictionary<DataSetId, HashSet<IDataChangeListener>> _dataChangeListeners = new Dictionary<DataSetId, HashSet<IDataChangeListener>>();
        protected IDataService<TDomain, TData> DataService { get; }

        public DataSetTemplate DefaultDataSetTemplate => DataService.DefaultDataSetTemplate;
        public DataSetTemplate FilteredDataSetTemplate => DataService.FilteredDataSetTemplate;

        protected SynchronizationService(IDataService<TDomain, TData> dataService, IApiService apiService = null) : base(apiService)
        {
            DataService = dataService;
        }

        /// <summary>
        /// The listener goes into the set for its current DataSetId, and the set is created on
        /// first use. A background delivery then hands it the data already stored, so it need not
        /// wait for the next change. Adding the same listener again leaves the set unchanged but
        /// still triggers another delivery.
        /// </summary>
        public void Subscribe(IDataChangeListener dataChangeListener)
        {
            var dataChangeListeners = _dataChangeListeners.GetValueOrDefault(dataChangeListener.DataSetId);
            if (dataChangeListeners == null)
            {
                dataChangeListeners = new HashSet<IDataChangeListener>();
                // Only the insert of a new set runs under the lock; the lookup above and the Add
                // below run outside it.
                lock(_listenersMapLocker)
                _dataChangeListeners.Put(dataChangeListener.DataSetId, dataChangeListeners);
            }
            dataChangeListeners.Add(dataChangeListener);

            //deliver even existed data
            Task.Run(async () => await DeliverNewData(dataChangeListener));
        }

        /// <summary>
        /// No changed payload is passed here, so listeners with OnlyChangedData get no callback
        /// because data stays null, while other listeners reload from the data service.
        /// </summary>
        async Task DeliverNewData(IDataChangeListener dataChangeListener)
        {
            await DeliverNewData<object>(dataChangeListener, default);
        }

        /// <summary>
        /// Only the stored entities are deleted; listeners are told nothing until
        /// InvalidateListeners or a later change runs.
        /// </summary>
        public virtual async Task InvalidateCache()
        {
            await RunAsync(async () =>
            {
                await DataService.DeleteAll();
            });
        }

        /// <summary>
        /// Keys and each listener set are copied to arrays first, so subscriptions changing during
        /// the awaits do not break the enumeration; deliveries run one after another.
        /// </summary>
        public async Task InvalidateListeners()
        {
            var dataChangeListenerSetIds = _dataChangeListeners.Keys.ToArray();
            foreach (var dataChangeListenerSetId in dataChangeListenerSetIds)
            {
                if (_dataChangeListeners.TryGetValue(dataChangeListenerSetId, out var dataChangeListeners))
                {
                    foreach (var dataChangeListener in dataChangeListeners.ToArray())
                    {
                        await DeliverNewData(dataChangeListener);
                    }
                }
            }
        }

        /// <summary>
        /// The payload is chosen by listener type, checked in order: single entity, enumerable,
        /// count. A listener matching several types is served only by the first match. With
        /// OnlyChangedData, a single-entity listener given a list gets its first element, and a
        /// list listener given one entity gets a one-element list. A null result skips the
        /// callback, while a count is always sent, even 0.
        /// </summary>
        async Task DeliverNewData<T>(IDataChangeListener dataChangeListener, T changedData)
        {
            await RunAsync(async () =>
            {
                if (dataChangeListener is INewDataChangeListener<TDomain> listener)
                {
                    TDomain data = default;
                    if (!listener.OnlyChangedData)
                    {
                        data = await Get(listener.DataSetId);
                    }
                    else
                    {
                        if (changedData is TDomain d)
                        {
                            data = d;
                        }
                        else if (changedData is IEnumerable<TDomain> l)
                        {
                            data = l.FirstOrDefault();
                        }
                    }
                    if (data != null)
                    {
                        listener.OnNewData(data);
                    }
                }
                else if (dataChangeListener is INewDataChangeListener<IEnumerable<TDomain>> enumerableListener)
                {
                    IList<TDomain> data = default;
                    if (!enumerableListener.OnlyChangedData)
                    {
                        data = await GetAll(enumerableListener.DataSetId);
                    }
                    else
                    {
                        if (changedData is TDomain d)
                        {
                            data = new List<TDomain> { d };
                        }
                        else if (changedData is IEnumerable<TDomain> l)
                        {
                            data = l.ToList();
                        }
                    }

                    if (data != null)
                    {
                        enumerableListener.OnNewData(data);
                    }
                }
                else if (dataChangeListener is ICountChangeListener countListener)
                {
                    var data = await Count(countListener.DataSetId);
                    countListener.OnNewData(data);
                }
            });
        }

        protected virtual async Task<IList<TDomain>> GetAll(DataSetId dataSetId)
        {
            return await DataService.GetAll(dataSetId);
        }

        protected virtual async Task<TDomain> Get(DataSetId dataSetId)
        {
            return await DataService.Get(dataSetId);
        }

        protected virtual async Task<int> Count(DataSetId dataSetId)
        {
            return await DataService.Count(dataSetId);
        }

        /// <summary>
        /// Only removes the listener from its set; an emptied set stays in the dictionary.
        /// </summary>
        public void Unsubscribe(IDataChangeListener dataChangeListener)
        {
            _dataChangeListeners.GetValueOrDefault(dataChangeListener.DataSetId)?.Remove(dataChangeListener);
        }

        /// <summary>
        /// The base class performs no synchronization and reports false.
        /// </summary>
        public virtual Task<bool> SynchronizeData(SynchronizationTarget? target)
        {
            return Task.FromResult(false);
        }

        /// <summary>
        /// Moves the whole listener set from the old id to the new one. If nothing is registered
        /// under the old id, nothing happens.
        /// </summary>
        public void Resubscribe(DataSetId oldDataSetId, DataSetId newDataSetId)
        {
            var existing = _dataChangeListeners.GetValueOrDefault(oldDataSetId);
            if (existing != null)
            {
                lock(_listenersMapLocker)
                {
                    _dataChangeListeners.Remove(oldDataSetId);

                    _dataChangeListeners.Put(newDataSetId, existing);
                }

                foreach (var dataChangeListener in existing)
                {
                    // Each listener's own id must change as well, because DeliverNewData loads by
                    // listener.DataSetId and AggregateListeners checks it for global broadcast.
                    dataChangeListener.DataSetId = newDataSetId;
                    Task.Run(async () =>
                    {
                        await DeliverNewData(dataChangeListener);
                    });
                }
            }
        }

        /// <summary>
        /// Null data is skipped. Notification is fire-and-forget, so the saving caller is not held
        /// up by listeners.
        /// </summary>
        protected void OnDataUpdated<T>(T newData, DataSetId datasetId)
        {
            if (newData != null)
            {
                Task.Run(async () =>
                {
                    await OnDataChanged(datasetId, newData);
                });
            }
        }

        /// <summary>
        /// Notifies without a payload, so only listeners that reload from the data service receive
        /// anything.
        /// </summary>
        protected virtual async Task OnDataChanged(DataSetId datasetId)
        {
            await OnDataChanged<object>(datasetId, default);
        }

        public object _listenersMapLocker = new object();
        /// <summary>
        /// For each gathered listener, a defined OnDataChanged callback runs on the thread pool and
        /// is awaited; otherwise delivery is scheduled without waiting. Any exception is written to
        /// the console and not rethrown.
        /// </summary>
        protected virtual async Task OnDataChanged<T>(DataSetId datasetId, T newData)
        {
            try
            {
                // A null id reaches here when the save in UpdateData threw, so a failed save
                // notifies nobody.
                if (datasetId == null)
                {
                    return;
                }

                List<IDataChangeListener> listeners;
                lock (_listenersMapLocker)
                {
                    // ToList runs inside the lock because the global branch of AggregateListeners
                    // returns a lazy query that would otherwise be enumerated after the lock is
                    // released.
                    listeners = AggregateListeners(datasetId).ToList();
                }
                foreach (var listener in listeners)
                {
                    //if OnDataChanged is defined, the consumer may have its own async task. User must call DeliverNewData when he is done
                    bool handled = false;
                    if (listener.OnDataChanged != null)
                    {
                        handled = await Task.Run(() => listener.OnDataChanged(listener.DataSetId));
                    }
                    if (!handled)
                    {
                        Task.Run(async () =>
                        {
                            await DeliverNewData(listener, newData);
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);
            }
        }

        /// <summary>
        /// A change whose Bottom() id is a global broadcast reaches every listener. Otherwise, the
        /// result is the listeners under each id from Flattern(), plus every listener whose own id
        /// is a global broadcast or filtered id. The HashSet keeps a listener found under several
        /// ids from being notified twice.
        /// </summary>
        IEnumerable<IDataChangeListener> AggregateListeners(DataSetId dataSetId)
        {
            if (IsGlobalBroadcast(dataSetId.Bottom()))
            {
                lock (_dataChangeListeners)
                {
                    // The query is not run here; it runs when the caller enumerates it.
                    return _dataChangeListeners.SelectMany(x => x.Value).Distinct();
                }
            }

            var dataChangeListeners = new HashSet<IDataChangeListener>();

            foreach (var did in dataSetId.Flattern())
            {
                var listeners = _dataChangeListeners.GetValueOrDefault(did);
                if (listeners != null)
                {
                    foreach (var l in listeners)
                    {
                        dataChangeListeners.Add(l);
                    }
                }
            }

            lock (_dataChangeListeners)
            {
                try
                {
                    // The listeners of global and filtered sets are taken in every non-global
                    // change as well, so those views refresh whenever any of their data changes.
                    var multipleDataSetDataChangeListeners = _dataChangeListeners
                                .SelectMany(x => x.Value)
                                .Where(x => IsGlobalBroadcast(x.DataSetId))
                                .Distinct()
                                .ToList();

                    for (int i = 0; i < multipleDataSetDataChangeListeners.Count; i++)
                    {
                        dataChangeListeners.Add(multipleDataSetDataChangeListeners[i]);
                    }
                }
                catch (Exception exception)
                {
                    // A failure here is reported and ignored, so the listeners already collected
                    // are still returned.
                    exception.TrackError();
                    // ignore
                }
            }

            return dataChangeListeners;
        }

        protected virtual bool IsGlobalBroadcast(DataSetId dataSetId)
        {
            // An id counts as global when it equals the data service's broadcast id or contains a
            // "filtered" part.
            return dataSetId.Equals(DataService.GetGlobalBroadcastId()) || IsFilteredDataSetId(dataSetId);
        }

        protected virtual async Task UpdateDataAsync<T>(Func<T, Task<DataSetId>> saveToDb, T newData)
        {
            await RunAsync(() => UpdateData(saveToDb, newData));
        }

        /// <summary>
        /// Null data is skipped. The save is timed, and the finally block always sends an analytics
        /// event with the save delegate's type and method, success flag and whole elapsed seconds,
        /// for example 2 for 2.7 seconds. Any exception is then reported, not rethrown, and
        /// listeners are notified last.
        /// </summary>
        protected async Task UpdateData<T>(Func<T, Task<DataSetId>> saveToDb, T newData)
        {
            if (newData == null)
            {
                return;
            }

            DataSetId datasetId = null;
            var startTime = DateTime.Now;
            var success = true;
            Exception exception = null;
            try
            {
                datasetId = await saveToDb(newData);
            }
            catch (Exception ex)
            {
                exception = ex;
                success = false;
            }
            finally
            {
                Locator.Current.GetService<IAnalyticsProvider>().TrackEvent("update_data_finished", new Dictionary<string, string>
                {
                    {"name", $"{saveToDb?.Method.DeclaringType}.{saveToDb?.Method.Name}" },
                    {"status", $"{success}" },
                    {"time", $"{(int)(DateTime.Now - startTime).TotalSeconds}" },
                });
                exception?.TrackError();
                // After a failure datasetId is still null, so OnDataChanged returns without
                // notifying anyone.
                OnDataUpdated(newData, datasetId);
            }
        }

        /// <summary>
        /// useOffline lets the load run without internet (it may read local data only).
        /// </summary>
        protected virtual Task<T> SynchronizeAsync<T>(Func<Task<ResponseMetaData<T>>> apiCall,
                                                               Func<T, Task<DataSetId>> dataCall,
                                                               OnApiStateChangedDelegate apiStateChanged = null,
                                                               [CallerMemberName] string logMessage = "",
                                                               bool canExpire = true,
                                                               bool useOffline = false)
        {
            // The log line combines the concrete type name with the calling member's name, filled
            // in by CallerMemberName.
            Console.WriteLine($"SynchronizeAsync: {GetType().Name}.{logMessage}");
            return PerformSynchronization(apiCall, dataCall, apiStateChanged, canExpire, useOffline);
        }

        protected Task<T> SynchronizeLocalAsync<T>(Func<Task<T>> fetchData,
                                                               Func<T, Task<DataSetId>> saveToDb,
                                                               OnApiStateChangedDelegate apiStateChanged = null,
                                                               [CallerMemberName] string memberName = "") where T : class
        {
            // Goes straight to the fetch-based overload, bypassing CallApiAsync and its API state,
            // expiry and offline handling.
            return PerformSynchronization(async () => await fetchData(), saveToDb);
        }

        protected Task<T> PerformSynchronization<T>(
                                        Func<Task<ResponseMetaData<T>>> loadFromApi,
                                       Func<T, Task<DataSetId>> saveToDb,
                                       OnApiStateChangedDelegate apiStateChanged = null,
                                       bool canExpire = true,
                                       bool useOffline = false)
        {
            // The API call is wrapped in CallApiAsync with the state callback, expiry and offline
            // flags, and its result feeds the general overload.
            return PerformSynchronization(async () =>
                        await CallApiAsync(loadFromApi,
                            apiStateChanged,
                           canExpire, useOfflineRepo: useOffline), saveToDb);
        }

        protected virtual Task<T> PerformSynchronization<T>(
                                       Func<Task<T>> fetchData,
                                      Func<T, Task<DataSetId>> saveToDb)
        {
            // Order matters: the hook sees fresh data before it is saved, and listeners are
            // notified only after the save. The fetched data is returned even when the save
            // failed, because UpdateData does not rethrow.
            return RunAsync(async () =>
            {
                var newData = await fetchData();

                await OnServerDataLoaded(newData);

                await UpdateDataAsync(saveToDb, newData);

                return newData;
            });
        }

        /// <summary>
        /// Hook that runs after the fetch and before the save; by default it does nothing.
        /// </summary>
        protected virtual Task OnServerDataLoaded<T>(T newData)
        {
            return Task.CompletedTask;
        }

        protected bool IsFilteredDataSetId(DataSetId dataSetId)
        {
            // Find is called with "filtered", and a non-null result marks the id as a filtered
            // data set.
            return dataSetId.Find("filtered") != null;
        }
    }
}
