/*
 * Runs OnProcess on the main thread after Delay ms, unless Stop signals the wait handle first.
 * Reset calls Stop and then Process, so repeated Reset calls keep pushing the action back.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZennoVex.Helpers
{
    public class ProcessDelayHelper
    {
        /// <summary>
        /// Auto-reset, so one Set releases only a single waiter; each Process resets it before
        /// waiting.
        /// </summary>
        private readonly EventWaitHandle _processStopEventHandle = new EventWaitHandle(true, EventResetMode.AutoReset);

        public int Delay { get; set; } = 250;

        public Action OnProcess { get; set; }

        public void Stop()
        {
            _processStopEventHandle.Set();
        }

        public void Process()
        {
            Task.Run(() =>
            {
                _processStopEventHandle.Reset();

                // True means Stop signalled within Delay, so this run is dropped; a timeout
                // returns false and lets OnProcess run.
                if (_processStopEventHandle.WaitOne(Delay))
                {
                    return;
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    OnProcess?.Invoke();
                });
            });
        }

        public void Reset()
        {
            Stop();
            Process();
        }
    }
}
