/*
 * Debounces an action. Each Run swaps in a new cancellation source, cancels the old one and starts
 * a fresh delay. The action runs only when a delay finishes without being cancelled, so in a burst
 * of Run calls closer together than Delay ms, only the last one fires. IsPending is true from Run
 * until an action returns without throwing. OnThrottleWithToken takes precedence over OnThrottle.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ZennoVex.Extensions;

namespace ZennoVex.Helpers
{
    public class ThrottleActionHelper : IDisposable
    {
        /// <summary>
        /// The current source's token is what the newest delay waits on and what
        /// OnThrottleWithToken receives; a null value after Dispose turns Run into a no-op.
        /// </summary>
        private CancellationTokenSource _throttleCts = new CancellationTokenSource();
        /// <summary>
        /// Guards _isPending, which is written both by Run's caller and by the thread-pool task
        /// that runs the action.
        /// </summary>
        private readonly object _lockerIsPending = new object();

        private bool _isPending;

        public int Delay { get; set; } = 1000;

        public Action OnThrottle { get; set; }

        public Action<CancellationToken> OnThrottleWithToken { get; set; }

        public bool IsPending
        {
            get
            {
                lock (_lockerIsPending)
                {
                    return _isPending;
                }
            }
            set
            {
                lock (_lockerIsPending)
                {
                    _isPending = value;
                }
            }
        }

        /// <summary>
        /// Trace with Delay 1000: Run at t=0 and again at t=400 cancels the first delay at 400, so
        /// the action runs once at about t=1400.
        /// </summary>
        public void Run(int delay = -1)
        {
            if (delay == -1)
            {
                delay = Delay;
            }

            if (_throttleCts is null)
            {
                return;
            }

            if (OnThrottle is null
                && OnThrottleWithToken is null)
            {
                return;
            }

            IsPending = true;

            try
            {
                // Installs the new source before cancelling the old one. A concurrent Run
                // therefore always finds a live source, and the old delay ends as cancelled.
                var localCancellationTokenSource = Interlocked.Exchange(
                        ref _throttleCts,
                        new CancellationTokenSource());

                localCancellationTokenSource.Cancel();

                // Using Task.Delay and ContinueWith not an greatest approach, but for simpler we stay for now
                Task
                    .Delay(TimeSpan.FromMilliseconds(delay), _throttleCts.Token)
                    .ContinueWith(x =>
                        {
                            // The continuation only queues work, so the action itself runs on the
                            // thread pool whichever scheduler was picked below.
                            Task.Run(() =>
                            {
                                try
                                {
                                    if (OnThrottleWithToken != null)
                                    {
                                        // Reads the field when the action starts, so a Run made
                                        // while the action is running cancels the token this
                                        // action was given.
                                        OnThrottleWithToken?.Invoke(_throttleCts.Token);
                                    }
                                    else
                                    {
                                        OnThrottle?.Invoke();
                                    }

                                    // Not reached if the action throws, so IsPending stays true
                                    // after a failed action until a later action completes.
                                    IsPending = false;
                                }
                                catch (Exception ex)
                                {
                                    ex.TrackError();
                                }
                            });
                        },
                        CancellationToken.None,
                        TaskContinuationOptions.OnlyOnRanToCompletion,
                        SynchronizationContext.Current != null
                            ? TaskScheduler.FromCurrentSynchronizationContext()
                            : TaskScheduler.Current);
            }
            catch (Exception ex)
            {
                ex.TrackError();
            }
        }

        /// <summary>
        /// Cancels any pending delay; after this Run returns early because _throttleCts is null.
        /// </summary>
        public void Dispose()
        {
            _throttleCts?.Cancel();
            _throttleCts?.Dispose();
            _throttleCts = null;

            OnThrottle = null;
        }
    }
}
