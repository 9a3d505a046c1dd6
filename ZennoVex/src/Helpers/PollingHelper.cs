/*
 * Repeatedly awaits an async poll callback on a background task until the returned entity reports
 * completion or failure, comes back null, throws, or until Stop or Dispose cancels. Each
 * in-progress result goes to OnProcessIndicator. A successful completion goes to
 * OnProcessIndicator and then OnCompleted, and a failed one goes to OnError. IsRunning stops Run
 * from starting a second loop. _pollingCts is shared between the loop and Stop/Dispose, so those
 * can end it from another thread. Callbacks run on thread-pool threads, not on the UI thread.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models;
using Xamarin.Essentials;

namespace ZennoVex.Helpers
{
    public class PollingHelper<TResult, TPolling> : IDisposable
        where TResult : class
        where TPolling : IPollingEntity
    {
        /// <summary>
        /// Created fresh by each Run and checked by the loop on every pass; Dispose sets it to
        /// null, which the loop also treats as a stop signal.
        /// </summary>
        private CancellationTokenSource _pollingCts;

        /// <summary>
        /// Milliseconds to wait between polls when Run is called with the -1 default.
        /// </summary>
        public int Delay { get; set; } = 2000;

        /// <summary>
        /// Run sets this before starting and returns early while it is true; Stop, Dispose, the
        /// catch block and normal loop exit clear it.
        /// </summary>
        public bool IsRunning { get; set; }

        public Action<TResult> OnCompleted { get; set; }

        /// <summary>
        /// Must be set before Run, because Run does nothing while it is null; Dispose clears it, so
        /// Run after Dispose is a no-op unless it is set again.
        /// </summary>
        public Func<Task<TPolling>> OnPolling { get; set; }

        public Action<TResult> OnError { get; set; }

        public Action<TResult> OnProcessIndicator { get; set; }

        /// <summary>
        /// The wait comes after each request, so the first poll is immediate; e.g. Run() with Delay
        /// 2000 polls at 0 s, ~2 s, ~4 s, while Run(500) polls every half second.
        /// </summary>
        public void Run(int delay = -1)
        {
            if (delay == -1)
            {
                delay = Delay;
            }

            if (OnPolling == null || IsRunning)
            {
                return;
            }

            IsRunning = true;
            _pollingCts = new CancellationTokenSource();
            var token = _pollingCts.Token;

            // StartNew with an async lambda returns a Task<Task>; Unwrap makes the ContinueWith
            // fire when polling ends, not when the lambda reaches its first await.
            Task.Factory.StartNew(async () =>
            {
                // Checks both null (set by Dispose) and cancellation (set by Stop) before each
                // pass.
                while (!(_pollingCts is null) && !_pollingCts.IsCancellationRequested)
                {
                    // No network don't send the request.
                    if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {
                        try
                        {
                            var result = await OnPolling?.Invoke();

                            // A null entity counts as an error: OnError gets null and the loop
                            // ends.
                            if (result is null)
                            {
                                OnError?.Invoke(default);
                                return;
                            }

                            // Only a completed entity ends polling; IsFailed is consulted only
                            // once IsCompleted is true.
                            if (result.IsCompleted)
                            {
                                if (result.IsFailed)
                                {
                                    OnError?.Invoke(result as TResult);
                                }
                                else
                                {
                                    // Last process before completion
                                    OnProcessIndicator?.Invoke(result as TResult);

                                    OnCompleted?.Invoke(result as TResult);
                                }
                                return;
                            }

                            OnProcessIndicator?.Invoke(result as TResult);
                        }
                        catch (Exception)
                        {
                            // A failed poll counts as an error and ends polling; OnError receives
                            // null.
                            IsRunning = false;
                            OnError?.Invoke(default);
                            return;
                        }

                        // A callback may have called Stop or Dispose during this pass, so the loop
                        // ends here instead of waiting another delay.
                        if (_pollingCts is null || _pollingCts.IsCancellationRequested)
                        {
                            return;
                        }
                    }

                    // Without internet access, control comes straight here, so offline passes only
                    // wait and retry without sending a request; cancelling the token ends the wait
                    // early.
                    await Task.Delay(delay, token);
                }

                IsRunning = false;
            }, token, TaskCreationOptions.LongRunning, TaskScheduler.Default).Unwrap().ContinueWith(_ => IsRunning = false, token);
        }

        /// <summary>
        /// Clears IsRunning at once, so a new Run can start before the old loop has noticed the
        /// cancellation.
        /// </summary>
        public void Stop()
        {
            IsRunning = false;
            _pollingCts?.Cancel();
        }

        /// <summary>
        /// Cancels before disposing so the running loop sees the request. The loop then finds the
        /// field null on its next check.
        /// </summary>
        public void Dispose()
        {
            IsRunning = false;
            _pollingCts?.Cancel();
            _pollingCts?.Dispose();
            _pollingCts = null;

            OnCompleted = null;
            OnPolling = null;
            OnError = null;
        }
    }
}
