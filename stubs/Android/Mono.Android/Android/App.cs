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

        private void Resume()
        {
            OnStart();
            OnResume();
        }
    }
}
