// Stand-in for Android.OS (Mono.Android): the bundle and the main thread's message queue, run by the device stand-in.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public class Bundle : Dictionary<string, object>
    {
    }

    /// <summary>The main thread's queue: the device stand-in prepares it on its main thread and loops it.</summary>
    public sealed class Looper
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();

        public static Looper MainLooper { get; private set; }

        public Thread Thread { get; private set; }

        /// <summary>When the last message ran, and how many wait: the device stand-in waits for the app to settle.</summary>
        public DateTime LastActivity { get; private set; } = DateTime.UtcNow;

        public int Pending => _queue.Count;

        public static Looper MyLooper()
        {
            return MainLooper != null && MainLooper.Thread == Thread.CurrentThread ? MainLooper : null;
        }

        public static void PrepareMainLooper()
        {
            MainLooper = new Looper { Thread = Thread.CurrentThread };
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(MainLooper));
        }

        public static void Loop()
        {
            foreach (var action in MainLooper._queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                finally
                {
                    MainLooper.LastActivity = DateTime.UtcNow;
                }
            }
        }

        public void Post(Action action)
        {
            if (!_queue.IsAddingCompleted)
            {
                _queue.Add(action);
            }
        }

        /// <summary>Runs what is queued now and what that queues, until the queue is empty or the time is up.</summary>
        public bool RunPending(TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            var ran = false;
            while (DateTime.UtcNow < end && _queue.TryTake(out var action, TimeSpan.FromMilliseconds(50)))
            {
                action();
                ran = true;
            }
            return ran;
        }

        public void Quit()
        {
            _queue.CompleteAdding();
        }
    }

    public class Handler
    {
        private readonly Looper _looper;

        public Handler(Looper looper)
        {
            _looper = looper;
        }

        public bool Post(Action action)
        {
            _looper.Post(action);
            return true;
        }
    }

    internal sealed class LooperSynchronizationContext : SynchronizationContext
    {
        private readonly Looper _looper;

        public LooperSynchronizationContext(Looper looper)
        {
            _looper = looper;
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            _looper.Post(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Looper.MyLooper() == _looper)
            {
                d(state);
                return;
            }
            using var done = new ManualResetEventSlim();
            _looper.Post(() => { try { d(state); } finally { done.Set(); } });
            done.Wait();
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }
    }
}
