/*
 * Keeps a page's data visible from cache while fresh data loads, and gives derived view models
 * helpers to subscribe to data changes of synchronization services. Each Subscribe overload uses
 * the service's default data set template when none is given, wraps the callback in a listener,
 * and registers it with DataChangesSubscriptionHelper; UnsubscribeAll later clears these
 * registrations. Listeners of the ViewModelChangeListener family map domain objects to UI types,
 * with a mapper taken from Splat, before calling back. Initialize marks data as unavailable and
 * the view model as active, then OnInitialized starts LoadData on a background task.
 * Pull-to-refresh reaches LoadData only through a throttle.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Mappers;
using Device = Xamarin.Forms.Device;

namespace ZennoVex.ViewModels.BaseViewModels
{
    /// <summary>
    /// Abstract base that sets AllowOfflineExecution and IsOngoingLoaderEnabled to true and treats
    /// cached data as enough to show the page.
    /// </summary>
    public abstract class CachingBaseViewModel : BaseViewModel
    {
        private bool _isRefreshing;
        public override bool AllowOfflineExecution => true;

        protected override bool IsOngoingLoaderEnabled => true;

        private bool _isCachedDataAvailable;

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                _isRefreshing = value;
                OnPropertyChanged();
            }
        }

        protected DataChangesSubscriptionHelper DataChangesSubscriptionHelper { get; set; } = new DataChangesSubscriptionHelper();

        public override bool IsDataAvailable
        {
            get
            {
                // Cached data or the base flag is enough to report data as available, even while
                // an initial load or a sync is still running.
                if (IsCachedDataAvailable || base.IsDataAvailable)
                    return true;
                return IsInitializing || IsSynchronizing ? false : base.IsDataAvailable;
            }
            // Setting true also ends the data-initializing state; setting false leaves
            // IsDataInitializing unchanged.
            set
            {
                if (value)
                    IsDataInitializing = false;

                base.IsDataAvailable = value;
            }
        }
        public bool IsCachedDataAvailable
        {
            get => _isCachedDataAvailable;
            set
            {
                _isCachedDataAvailable = value;
                // Any assignment, true or false, ends the data-initializing state.
                IsDataInitializing = false;
                if (_isCachedDataAvailable)
                {
                    // Marking cached data as available also sets IsDataAvailable to true about 100
                    // ms later on the main thread, which pushes the value into the base flag; in
                    // the meantime the getter already reports true from the cached flag.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Task.Delay(100);
                        IsDataAvailable = true;
                    });
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A new command object is built on every read of the property, and it only forwards to
        /// OnPullToRefreshStarted.
        /// </summary>
        public ICommand RefreshCommand => new Xamarin.Forms.Command(async () => await OnPullToRefreshStarted());

        /// <summary>
        /// Collapses frequent pull-to-refresh gestures into fewer LoadData runs; it is configured
        /// in the constructor and disposed in Dispose.
        /// </summary>
        private readonly ThrottleActionHelper _throttlePullToRefresh = new ThrottleActionHelper();

        public CachingBaseViewModel()
        {
            this.RedeliverPropertyChanges(nameof(IsDataAvailable), nameof(IsCachedDataAvailable), nameof(IsInitializing), nameof(IsSynchronizing));
            _throttlePullToRefresh.Delay = 500;
            // The throttled action starts LoadData on the thread pool, so a refresh does not block
            // the UI thread that raised the gesture.
            _throttlePullToRefresh.OnThrottle = () => Task.Run(LoadData);
        }



        /// <summary>
        /// Execute when dispose is called
        /// </summary>
        public override void Dispose()
        {
            // The throttle belongs to this instance and is released here, before the base cleanup.
            _throttlePullToRefresh.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Called when view models created
        /// </summary>
        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            // Each navigation starts with no data shown. Going through the setter with false does
            // not touch IsDataInitializing.
            IsDataAvailable = false;
            IsActive = true;
        }

        public override void OnInitialized()
        {
            // Fire-and-forget: nothing awaits this task, so errors from LoadData are tracked here
            // instead of surfacing. On devices flagged as weak performance, the load first waits
            // 2000 ms.
            Task.Run(async () =>
            {
                if (Config.IsWeakPerformance)
                    await Task.Delay(2000);
                
                try
                {
                    await LoadData().ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    ex.TrackError();
                }
            });
        }

        /// <summary>
        /// Unsubscribe from all
        /// </summary>
        public override void UnsubscribeAll()
        {
            base.UnsubscribeAll();
            // Also removes every data, list and count listener this view model registered through
            // the helper.
            DataChangesSubscriptionHelper.UnsubscribeAll(this);
        }

        /// <summary>
        /// Executes when sync begins or finishes
        /// </summary>
        protected override void OnProgressStateChanged(object sender, bool progress)
        {
            try
            {
                base.OnProgressStateChanged(sender, progress);
                // StubMessage is re-announced on every sync start and finish so that bindings read
                // it again. Any exception is tracked rather than thrown back into the progress
                // event.
                OnPropertyChanged(nameof(StubMessage));
            }
            catch (Exception e)
            {
                e.TrackError();
            }
        }

        /// <summary>
        /// List overloads: a null template falls back to service.DefaultDataSetTemplate, then the
        /// listener is passed to the matching core Subscribe. This overload delivers domain objects
        /// unmapped.
        /// </summary>
        protected IDataChangeListener SubscribeOnList<TDomain>(ISynchronizationService service, OnNewDataDelegate<System.Collections.Generic.IEnumerable<TDomain>> onNewDataDelegate, DataSetTemplate template = null, bool onlyChangedData = false, params string[] ids)
        {
            if (template == null)
                template = service.DefaultDataSetTemplate;
            return Subscribe(service, new DefaultNewDataChangeListener<System.Collections.Generic.IEnumerable<TDomain>>(onNewDataDelegate, template, ids),
                onlyChangedData);
        }

        /// <summary>
        /// Same as above, but each domain list is mapped to an IList of TUiData through
        /// ViewModelsChangeListener before the callback runs.
        /// </summary>
        protected IDataChangeListener SubscribeOnList<TDomain, TUiData>(ISynchronizationService service, OnNewDataDelegate<System.Collections.Generic.IList<TUiData>> onNewDataDelegate, DataSetTemplate template = null, bool onlyChangedData = false, params string[] ids)
        {
            if (template == null)
                template = service.DefaultDataSetTemplate;
            return Subscribe(service, new ViewModelsChangeListener<TDomain, TUiData>(onNewDataDelegate, template, ids),
                onlyChangedData);
        }
        protected IDataChangeListener SubscribeOnList<TDomain, TUiData>(ISynchronizationService service, OnNewDataDelegate<System.Collections.Generic.IList<TUiData>> onNewDataDelegate, string id = null, DataSetTemplate template = null, bool onlyChangedData = false)
        {
            if (template == null)
                template = service.DefaultDataSetTemplate;
            return Subscribe(service, new ViewModelsChangeListener<TDomain, TUiData>(onNewDataDelegate, template, id),
                onlyChangedData);
        }
        /// <summary>
        /// Forwards to the params overload. The single id becomes a one-element ids array, which
        /// may hold null, and a null template is resolved there.
        /// </summary>
        protected IDataChangeListener SubscribeOnList<TDomain>(ISynchronizationService service, OnNewDataDelegate<System.Collections.Generic.IEnumerable<TDomain>> onNewDataDelegate, string id = null, DataSetTemplate template = null, bool onlyChangedData = false)
        {
            return SubscribeOnList(service, onNewDataDelegate, template, onlyChangedData, id);
        }

        /// <summary>
        /// Single-object variant: the callback receives the domain object mapped to TUiData.
        /// </summary>
        protected IDataChangeListener Subscribe<TDomain, TUiData>(ISynchronizationService service, OnNewDataDelegate<TUiData> onNewDataDelegate, string id = null, DataSetTemplate template = null, bool onlyChangedData = false)
        {
            if (template == null)
                template = service.DefaultDataSetTemplate;
            return Subscribe(service, new ViewModelChangeListener<TDomain, TUiData>(onNewDataDelegate, template, id),
                onlyChangedData);
        }

        /// <summary>
        /// Core path for mapped listeners. It sets OnlyChangedData, then replaces OnNewUiData with
        /// a wrapper. While the view is still initializing on Android, delivery is delayed 1000 ms,
        /// or 2000 ms on weak-performance devices, and exceptions from the original callback are
        /// tracked. It returns the same listener so the caller can later pass it to Unsubscribe.
        /// </summary>
        protected IDataChangeListener Subscribe<TDomain, TUiData>(ISynchronizationService service, ViewModelChangeListener<TDomain, TUiData> cachedDataLoader, bool onlyChangedData = false)
        {
            cachedDataLoader.OnlyChangedData = onlyChangedData;
            // The original callback is captured before it is replaced, so the wrapper calls it and
            // not itself.
            var newUiDataDelegate = cachedDataLoader.OnNewUiData;
            cachedDataLoader.OnNewUiData = async data =>
            {
                try
                {
                    if (IsViewInitializing && Device.RuntimePlatform == Device.Android)
                    {
                        await Task.Delay(Config.IsWeakPerformance ? 2000 : 1000);
                    }

                    newUiDataDelegate?.Invoke(data);
                }
                catch (Exception e)
                {
                    e.TrackError();
                }
            };
            
            
            DataChangesSubscriptionHelper.Subscribe(this, service, cachedDataLoader);
            return cachedDataLoader;
        }
        protected IDataChangeListener Subscribe<TDomain>(ISynchronizationService service, OnNewDataDelegate<TDomain> onNewDataDelegate, string id = null, DataSetTemplate template = null, bool onlyChangedData = false)
        {
            if (template == null)
                template = service.DefaultDataSetTemplate;
            return Subscribe(service, new DefaultNewDataChangeListener<TDomain>(onNewDataDelegate, template, id), onlyChangedData);
        }

        protected IDataChangeListener Subscribe<TDomain>(ISynchronizationService service, OnNewDataDelegate<TDomain> onNewDataDelegate, DataSetTemplate template = null, bool onlyChangedData = false, params string[] ids)
        {
            if (template == null)
                template = service.DefaultDataSetTemplate;
            return Subscribe(service, new DefaultNewDataChangeListener<TDomain>(onNewDataDelegate, template, ids), onlyChangedData);
        }

        /// <summary>
        /// Core path for unmapped listeners. Unlike the mapped path, it puts no Android start-up
        /// delay and no exception wrapper around the callback.
        /// </summary>
        protected IDataChangeListener Subscribe<TDomain>(ISynchronizationService service, DefaultNewDataChangeListener<TDomain> cachedDataLoader, bool onlyChangedData = false)
        {

            cachedDataLoader.OnlyChangedData = onlyChangedData;
            DataChangesSubscriptionHelper.Subscribe(this, service, cachedDataLoader);
            return cachedDataLoader;
        }

        /// <summary>
        /// Count overloads mirror the list ones, using a DefaultCountChangeListener that delivers
        /// an int; they offer no OnlyChangedData option.
        /// </summary>
        protected IDataChangeListener SubscribeOnCount(ISynchronizationService service, OnNewDataDelegate<int> onNewDataDelegate, DataSetTemplate template = null, params string[] ids)
        {
            if (template == null)
                template = service.DefaultDataSetTemplate;
            return SubscribeOnCount(service, new DefaultCountChangeListener(onNewDataDelegate, template, ids));
        }

        protected IDataChangeListener SubscribeOnCount(ISynchronizationService service, OnNewDataDelegate<int> onNewDataDelegate, string id = null, DataSetTemplate template = null)
        {
            if (template == null)
                template = service.DefaultDataSetTemplate;
            return SubscribeOnCount(service, new DefaultCountChangeListener(onNewDataDelegate, template, id));
        }

        protected IDataChangeListener SubscribeOnCount(ISynchronizationService service, ICountChangeListener cachedDataLoader)
        {
            DataChangesSubscriptionHelper.Subscribe(this, service, cachedDataLoader);
            return cachedDataLoader;
        }

        /// <summary>
        /// Takes the listener returned by any Subscribe or SubscribeOnCount call.
        /// </summary>
        protected void Unsubscribe(ISynchronizationService service, IDataChangeListener listener)
        {
            DataChangesSubscriptionHelper.Unsubscribe(this, service, listener, true);
        }


        protected void AddApiStateListenerToService(IApiStateHolder holder)
        {
            AggregatedApiStateChangeListener.Subscribe(this, holder);
        }

        /// <summary>
        /// Ignored while data is initializing or loading; otherwise it clears the connection error
        /// and asks the throttle to run LoadData. The finally block always resets IsRefreshing, so
        /// the refresh indicator stops at once, even when the request was ignored or LoadData is
        /// still pending.
        /// </summary>
        protected virtual async Task OnPullToRefreshStarted()
        {
            try
            {
                if (IsDataInitializing || IsLoading)
                    return;
                ResetInternetConnectionError();

                _throttlePullToRefresh.Run(); // to avoid calling LoadData if pulled often
            }
            catch (Exception e)
            {
                e.TrackError();
            }
            finally
            {
                IsRefreshing = false;
            }
        }


    }


    /// <summary>
    /// Listener that takes domain data from the base listener and forwards it mapped to TUiItem.
    /// Both constructors pass a null callback to the base, then point OnNewDataDelegate at
    /// OnNewDataReceived and keep the caller's callback in OnNewUiData.
    /// </summary>
    public class ViewModelChangeListener<TDomain, TUiItem> : DefaultNewDataChangeListener<TDomain>
    {
        /// <summary>
        /// Resolved from Splat's locator on every access rather than stored.
        /// </summary>
        protected IMapper Mapper =>
            Splat.Locator.Current.GetService<IViewModelMapper>();

        public OnNewDataDelegate<TUiItem> OnNewUiData { get; set; }

        public ViewModelChangeListener(OnNewDataDelegate<TUiItem> onNewDataDelegate,
            DataSetId dataSetId) : base(null, dataSetId)
        {
            OnNewDataDelegate = OnNewDataReceived;
            OnNewUiData = onNewDataDelegate;
        }

        public ViewModelChangeListener(OnNewDataDelegate<TUiItem> onNewDataDelegate,
            DataSetTemplate dataTemplate, params string[] ids) : base(null, dataTemplate, ids)
        {
            OnNewDataDelegate = OnNewDataReceived;
            OnNewUiData = onNewDataDelegate;
        }

        protected virtual void OnNewDataReceived(TDomain newdata)
        {
            OnNewUiData.Invoke(Mapper.Map<TDomain, TUiItem>(newdata));
        }
    }

    /// <summary>
    /// List form: maps a sequence of domain objects to an IList of UI items in one mapper call. Its
    /// override checks OnNewUiData for null and tracks mapping or callback errors instead of
    /// throwing.
    /// </summary>
    public class ViewModelsChangeListener<TDomain, TUiItem> : ViewModelChangeListener<System.Collections.Generic.IEnumerable<TDomain>, System.Collections.Generic.IList<TUiItem>>
    {
        public ViewModelsChangeListener(OnNewDataDelegate<System.Collections.Generic.IList<TUiItem>> onNewDataDelegate,
            DataSetId dataSetId) : base(onNewDataDelegate, dataSetId)
        {
        }

        public ViewModelsChangeListener(OnNewDataDelegate<System.Collections.Generic.IList<TUiItem>> onNewDataDelegate,
            DataSetTemplate dataTemplate, params string[] ids) : base(onNewDataDelegate, dataTemplate, ids)
        {
        }

        protected override void OnNewDataReceived(System.Collections.Generic.IEnumerable<TDomain> newdata)
        {
            try
            {

                OnNewUiData?.Invoke(Mapper.Map<System.Collections.Generic.IEnumerable<TDomain>, System.Collections.Generic.IList<TUiItem>>(newdata));
            }
            catch (Exception e)
            {
                e.TrackError();
            }

        }
    }






}
