// Stand-in for Android.OS (Mono.Android): the bundle and the main thread's message queue, run by the device stand-in.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public class Bundle : Dictionary<string, object>
    {
        public string GetString(string key) => TryGetValue(key, out var v) ? v as string : null;

        public bool GetBoolean(string key) => TryGetValue(key, out var v) && v is bool b && b;

        public int GetInt(string key) => TryGetValue(key, out var v) && v is int i ? i : 0;

        public IList<string> GetStringArrayList(string key) => TryGetValue(key, out var v) ? v as IList<string> : null;

        public float[] GetFloatArray(string key) => TryGetValue(key, out var v) ? v as float[] : null;

        public void PutString(string key, string value) => this[key] = value;

        public void PutBoolean(string key, bool value) => this[key] = value;

        public void PutInt(string key, int value) => this[key] = value;
    }

    public enum BuildVersionCodes
    {
        Kitkat = 19,
        Lollipop = 21,
        M = 23,
        N = 24,
        O = 26,
        P = 28,
        Q = 29,
        R = 30,
        S = 31,
        Tiramisu = 33
    }

    /// <summary>The phone the stand-in plays.</summary>
    public static class Build
    {
        public static string Manufacturer { get; set; } = "ZennoVex";

        public static string Model { get; set; } = "StandIn";

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.R;

            public static string Release => "11";
        }
    }

    /// <summary>Shared storage: folders under the device stand-in's data folder.</summary>
    public static class Environment
    {
        public static string DirectoryPictures => "Pictures";

        public static string DirectoryDownloads => "Download";

        public static string DirectoryDocuments => "Documents";

        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(System.IO.Path.Combine(Android.Content.Context.DataFolder, "external"));

        public static Java.IO.File GetExternalStoragePublicDirectory(string type)
        {
            return new Java.IO.File(ExternalStorageDirectory, type);
        }
    }

    /// <summary>A thread that runs its own looper's messages (the camera's background handler) until it quits.</summary>
    public class HandlerThread : Java.Lang.Thread
    {
        private readonly Looper _looper = new Looper();
        private readonly string _name;
        private Thread _thread;

        public HandlerThread(string name)
            : base(() => { })
        {
            _name = name;
        }

        public Looper Looper => _looper;

        public new void Start()
        {
            _thread = new Thread(_looper.Run) { IsBackground = true, Name = _name };
            _thread.Start();
        }

        public new void Join()
        {
            _thread?.Join();
        }

        public bool QuitSafely()
        {
            _looper.Quit();
            return true;
        }
    }

    public class CancellationSignal : Java.Lang.Object
    {
        public bool IsCanceled { get; private set; }

        public void Cancel()
        {
            IsCanceled = true;
        }
    }

    public class ParcelFileDescriptor : Java.Lang.Object
    {
        public ParcelFileDescriptor(System.IO.Stream stream)
        {
            Stream = stream;
        }

        public System.IO.Stream Stream { get; }

        public Java.IO.FileDescriptor FileDescriptor => new Java.IO.FileDescriptor(Stream);
    }

    /// <summary>The main thread's queue: the device stand-in prepares it on its main thread and loops it.</summary>
    public sealed class Looper : Java.Lang.Object
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();

        public static Looper MainLooper { get; private set; }

        public Thread Thread { get; private set; }

        /// <summary>When the last message ran, and how many wait: the device stand-in waits for the app to settle.</summary>
        public DateTime LastActivity { get; private set; } = DateTime.UtcNow;

        public int Pending => _queue.Count;

        public static Looper MyLooper()
        {
            // Only the main thread gets a looper here, so on a HandlerThread's thread this gives
            // null, whereas Android returns that thread's own looper.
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

        /// <summary>Runs a handler thread's messages on the calling thread until the looper quits; a failing message doesn't stop it.</summary>
        internal void Run()
        {
            foreach (var action in _queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"[device] {Thread.CurrentThread.Name} failed: {ex}");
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

    public class Handler : Java.Lang.Object
    {
        private readonly Looper _looper;

        /// <summary>
        /// With no looper on this thread, the stub falls back to the main looper, and with none at
        /// all Post runs actions inline; Android's parameterless Handler throws RuntimeException on
        /// a thread without a prepared looper.
        /// </summary>
        public Handler()
            : this(Looper.MyLooper() ?? Looper.MainLooper)
        {
        }

        public Handler(Looper looper)
        {
            _looper = looper;
        }

        public bool Post(Action action)
        {
            if (_looper == null)
            {
                action();
            }
            else
            {
                _looper.Post(action);
            }
            return true;
        }

        public bool Post(Java.Lang.IRunnable runnable)
        {
            return Post(runnable.Run);
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            System.Threading.Tasks.Task.Delay((int)delayMillis).ContinueWith(_ => Post(action));
            return true;
        }

        /// <summary>
        /// Empty here, so actions already posted still run, including PostDelayed ones waiting on
        /// their timer; Android removes the handler's pending callbacks and messages, all of them
        /// when the token is null.
        /// </summary>
        public void RemoveCallbacksAndMessages(Java.Lang.Object token)
        {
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
