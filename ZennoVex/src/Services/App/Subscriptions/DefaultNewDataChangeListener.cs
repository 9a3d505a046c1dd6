/*
 * Delivers new data to a delegate only after updates have been quiet for 500 milliseconds. The
 * base change callback is a static method that always returns false, because a constructor
 * initializer cannot reference instance members.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ZennoVex.Services.Data.DataSet;

namespace ZennoVex.Services.App.Subscriptions
{
    public class DefaultNewDataChangeListener<T> : DefaultDataChangeListener, INewDataChangeListener<T>
    {
        public bool OnlyChangedData { get; set; }
        protected OnNewDataDelegate<T> OnNewDataDelegate { get; set; }

        public DefaultNewDataChangeListener(OnNewDataDelegate<T> onNewDataDelegate,
            DataSetId dataSetId) : base(OnDataChange, dataSetId)
        {
            OnNewDataDelegate = onNewDataDelegate;
        }

        public DefaultNewDataChangeListener(OnNewDataDelegate<T> onNewDataDelegate,
            DataSetTemplate dataTemplate, params string[] ids) :
            base(OnDataChange, dataTemplate, ids)
        {
            OnNewDataDelegate = onNewDataDelegate;
        }

        private CancellationTokenSource _throttleCts = new CancellationTokenSource();

        public void OnNewData(T newData)
        {
            // Swaps in a fresh token source and cancels the previous one. Any earlier pending
            // delay then ends cancelled, and its continuation, limited to RanToCompletion, never
            // runs. For calls at 0, 200 and 900 ms, only the values from 200 and 900 are
            // delivered.
            Interlocked.Exchange(ref _throttleCts,
                    new CancellationTokenSource())
                .Cancel();

            Task.Delay(TimeSpan.FromMilliseconds(500), _throttleCts.Token)
                .ContinueWith(delegate { OnNewDataDelegate?.Invoke(newData); },
                    CancellationToken.None,
                    TaskContinuationOptions.OnlyOnRanToCompletion,
                    SynchronizationContext.Current != null ? TaskScheduler.FromCurrentSynchronizationContext() : TaskScheduler.Current);
        }

        private static bool OnDataChange(DataSetId id)
        {
            return false;
        }
    }
}
