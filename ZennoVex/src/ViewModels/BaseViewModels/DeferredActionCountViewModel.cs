/*
 * Single shared view model that holds the number of deferred actions and passes each new count to
 * registered callbacks. Initialize starts LoadData and subscribes a count listener on the deferred
 * action service. Each reported count updates DeferredActionsCount and then calls every subscriber
 * under a lock.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Services.DeferredActions;
using ZennoVex.Services.App.Subscriptions;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.BaseViewModels
{
    public class DeferredActionCountViewModel : CachingBaseViewModel
    {
        private IDeferredActionService DeferredActionService => Splat.Locator.Current.GetService<IDeferredActionService>();
        private int _deferredActionsCount;

        public int DeferredActionsCount
        {
            get => _deferredActionsCount;
            set
            {
                _deferredActionsCount = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The constructor is private, so this is the only instance; Dispose clears its state but
        /// does not replace it.
        /// </summary>
        public static DeferredActionCountViewModel Instance = new DeferredActionCountViewModel();

        readonly HashSet<OnNewDataDelegate<int>> subscribers = new();
        object _subscribersLocker = new();


        private DeferredActionCountViewModel()
        {
        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            Task.Run(LoadData);
            SubscribeOnCount(DeferredActionService, OnDeferredActionsCountChanged);
        }

        private void OnDeferredActionsCountChanged(int count)
        {
            DeferredActionsCount = count;

            lock (_subscribersLocker)
            {
                foreach (var subscriber in subscribers)
                {
                    // Callbacks run synchronously, on the thread that reported the count, while
                    // the lock is held.
                    subscriber(count);
                }
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            lock (_subscribersLocker)
            {
                subscribers.Clear();
            }

            // Written to the field directly, so no PropertyChanged is raised for the reset.
            _deferredActionsCount = 0;
        }

        public void AddCountSubscriber(OnNewDataDelegate<int> onNewDataDelegate)
        {
            lock (_subscribersLocker)
            {
                // The set is a HashSet, so registering an equal delegate twice keeps one entry,
                // and that delegate is called once per count.
                subscribers.Add(onNewDataDelegate);
            }

        }

        public void RemoveCountSubscriber(OnNewDataDelegate<int> onNewDataDelegate)
        {
            lock (_subscribersLocker)
            {
                subscribers.Remove(onNewDataDelegate);
            }

        }
    }
}
