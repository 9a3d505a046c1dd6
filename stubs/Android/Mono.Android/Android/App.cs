// Stand-in for Android.App (Mono.Android): activities and the application, started by the device stand-in as Android would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public LaunchMode LaunchMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool Debuggable { get; set; }
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1,
        FirstUser = 1
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Name { get; set; }

        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }

        public string[] Categories { get; set; }

        public string DataScheme { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public string Resource { get; set; }

        public string Value { get; set; }
    }

    public class Service : ContextWrapper
    {
        public virtual void OnCreate()
        {
        }

        public virtual void OnDestroy()
        {
        }
    }

    public enum PopBackStackFlags
    {
        None = 0,
        Inclusive = 1
    }

    public enum NotificationImportance
    {
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4,
        Max = 5
    }

    public enum NotificationPriority
    {
        Min = -2,
        Low = -1,
        Default = 0,
        High = 1,
        Max = 2
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 1073741824,
        NoCreate = 536870912,
        CancelCurrent = 268435456,
        UpdateCurrent = 134217728,
        Immutable = 67108864
    }

    public class Notification : Java.Lang.Object
    {
        public string ChannelId { get; set; }

        public string Title { get; set; }

        public string Text { get; set; }

        public PendingIntent ContentIntent { get; set; }
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }

        public string Name { get; }

        public NotificationImportance Importance { get; }
    }

    /// <summary>The status bar's notifications, kept by id so the device stand-in can show them.</summary>
    public class NotificationManager : Java.Lang.Object
    {
        public IDictionary<int, Notification> Active { get; } = new Dictionary<int, Notification>();

        public IDictionary<string, NotificationChannel> Channels { get; } = new Dictionary<string, NotificationChannel>();

        public void Notify(int id, Notification notification)
        {
            Active[id] = notification;
        }

        public void Cancel(int id)
        {
            Active.Remove(id);
        }

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            Channels[channel.Id] = channel;
        }
    }

    public class PendingIntent : Java.Lang.Object
    {
        private PendingIntent(Intent intent, PendingIntentFlags flags)
        {
            Intent = intent;
            Flags = flags;
        }

        public Intent Intent { get; }

        public PendingIntentFlags Flags { get; }

        /// <summary>
        /// Context and requestCode are ignored and every call returns a new PendingIntent. On
        /// Android, requestCode tells pending intents apart, and flags such as NoCreate or
        /// UpdateCurrent act on a matching one that already exists; NoCreate gives null when there
        /// is none.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent(intent, flags);
        }
    }

    public class Application : ContextWrapper
    {
        public Application()
        {
        }

        public Application(IntPtr javaReference, JniHandleOwnership transfer)
        {
        }

        public static Context Context { get; internal set; }

        public virtual void OnCreate()
        {
        }

        /// <summary>Creates the application class that carries [Application], as Android does before any activity.</summary>
        public static Application Start(Assembly assembly)
        {
            var type = assembly.GetTypes().FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.GetCustomAttribute<ApplicationAttribute>() != null)
                ?? typeof(Application);
            var ctor = type.GetConstructor(new[] { typeof(IntPtr), typeof(JniHandleOwnership) });
            var application = ctor != null
                ? (Application)ctor.Invoke(new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer })
                : (Application)Activator.CreateInstance(type);
            Context = application;
            application.OnCreate();
            return application;
        }
    }

    public class Activity : ContextWrapper
    {
        private static readonly List<Activity> _stack = new List<Activity>();

        /// <summary>The activities started and not finished, the foreground one last.</summary>
        public static IReadOnlyList<Activity> Stack => _stack;

        public bool IsFinishing { get; private set; }

        public Intent Intent { get; set; } = new Intent();

        private Android.Views.Window _window;

        public Android.Views.Window Window => _window ?? (_window = new Android.Views.Window(this));

        public Android.Views.View CurrentFocus => Window.CurrentFocus;

        public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;

        public Android.Views.LayoutInflater LayoutInflater => new Android.Views.LayoutInflater(this);

        /// <summary>The intents handed to other apps (implicit ones, or started for a result); the device stand-in shows them and answers (Answer).</summary>
        public static IList<Intent> StartedForResult { get; } = new List<Intent>();

        private static readonly Dictionary<Intent, (Activity Activity, int RequestCode)> _waiting = new Dictionary<Intent, (Activity, int)>();

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            // An explicit intent is started like any other and its requestCode is dropped, so
            // OnActivityResult never reaches the caller for it. On Android the caller hears the
            // result when the started activity finishes.
            if (intent.Component != null)
            {
                StartActivity(intent);
            }
            else
            {
                StartedForResult.Add(intent);
                _waiting[intent] = (this, requestCode);
            }
        }

        /// <summary>The other app's answer to an intent started for a result: the activity that started it hears OnActivityResult.</summary>
        public static bool Answer(Intent intent, Result resultCode, Intent data)
        {
            if (!_waiting.Remove(intent, out var waiting))
            {
                return false;
            }
            waiting.Activity.OnActivityResult(waiting.RequestCode, resultCode, data);
            return true;
        }

        /// <summary>
        /// The body is empty, so nothing is inflated and the window's content stays as it was. On
        /// Android the layout resource is inflated and set as the content view.
        /// </summary>
        public void SetContentView(int layoutResID)
        {
        }

        public void SetContentView(Android.Views.View view)
        {
            var content = (Android.Views.ViewGroup)Window.FindViewById(Android.Resource.Id.Content);
            content.RemoveAllViews();
            content.AddView(view);
        }

        public Android.Views.View FindViewById(int id)
        {
            return Window.FindViewById(id);
        }

        public T FindViewById<T>(int id) where T : Android.Views.View
        {
            return Window.FindViewById(id) as T;
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
        }

        /// <summary>
        /// OnPause, OnStop and OnDestroy all run inside this call, and only then does the activity
        /// below start and resume. On Android, finishing happens after the caller returns, and the
        /// activity below resumes before the finished one stops.
        /// </summary>
        public virtual void Finish()
        {
            if (IsFinishing)
            {
                return;
            }
            IsFinishing = true;
            var wasForeground = _stack.LastOrDefault() == this;
            if (wasForeground)
            {
                OnPause();
            }
            OnStop();
            OnDestroy();
            _stack.Remove(this);
            if (wasForeground)
            {
                _stack.LastOrDefault()?.Resume();
            }
        }

        public void RunOnUiThread(Action action)
        {
            // Any thread that has a looper runs the action at once, not just the main thread. With
            // no main looper, every thread runs it at once. On Android, only the UI thread runs it
            // directly and other threads post it.
            if (Looper.MyLooper() != null || Looper.MainLooper == null)
            {
                action();
            }
            else
            {
                Looper.MainLooper.Post(action);
            }
        }

        public override void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }

        public override void StartActivity(Intent intent)
        {
            // As on a phone, the new activity comes up once the caller's current callback has returned.
            if (intent.Component == null)
            {
                // An implicit intent (a browser, a chooser...) goes to another app: the stand-in keeps it.
                StartedForResult.Add(intent);
                return;
            }
            var post = Looper.MainLooper != null ? (Action<Action>)Looper.MainLooper.Post : a => a();
            post(() => Launch(intent.Component, intent, this));
        }

        /// <summary>Starts an activity: OnCreate, OnStart, OnResume; the one it covers pauses, and goes if it keeps no history.</summary>
        public static Activity Launch(Type type, Intent intent = null, Activity from = null)
        {
            var previous = _stack.LastOrDefault();
            previous?.OnPause();
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent ?? new Intent();
            _stack.Add(activity);
            activity.OnCreate(null);
            activity.OnStart();
            activity.OnResume();
            activity.LayOutWindow();
            if (previous != null)
            {
                previous.OnStop();
                if (previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                {
                    previous.IsFinishing = true;
                    previous.OnDestroy();
                    _stack.Remove(previous);
                }
            }
            return activity;
        }

        private static Activity _inBackground;

        /// <summary>The home button: the foreground activity pauses and stops while another app is in front.</summary>
        public static void MoveToBackground()
        {
            if (_inBackground == null && _stack.LastOrDefault() is Activity activity)
            {
                _inBackground = activity;
                activity.OnPause();
                activity.OnStop();
            }
        }

        /// <summary>Back to the app from the recent apps: the activity that went to the background starts and resumes.</summary>
        public static void BringToForeground()
        {
            var activity = _inBackground;
            _inBackground = null;
            activity?.Resume();
        }

        private void Resume()
        {
            // The stopped activity goes straight to OnStart here. On Android, OnRestart comes
            // first when a stopped activity returns.
            OnStart();
            OnResume();
            LayOutWindow();
        }

        /// <summary>As the window is shown once the activity resumes: its views laid out at the display's size.</summary>
        private void LayOutWindow()
        {
            var display = Resources.DisplayMetrics;
            Window.DecorView.Layout(0, 0, display.WidthPixels, display.HeightPixels);
        }
    }
}
