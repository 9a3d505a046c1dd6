// Stand-in for AndroidX.Fragment (AndroidX.Fragment.App): fragments in containers with a back stack, run as on a
// phone: a transaction commits on the main looper; a fragment's view is made by OnCreateView and put in its container;
// popping the back stack undoes the transactions in reverse.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public class FragmentActivity : Activity
    {
        private FragmentManager _fragmentManager;

        public FragmentManager SupportFragmentManager => _fragmentManager ?? (_fragmentManager = new FragmentManager(this));
    }

    public class Fragment : Java.Lang.Object
    {
        public Activity Activity { get; internal set; }

        public Context Context => Activity;

        public View View { get; private set; }

        /// <summary>The id of the container the fragment was added to.</summary>
        public int Id { get; internal set; }

        public string Tag { get; internal set; }

        public bool IsAdded => Activity != null;

        public bool IsResumed { get; private set; }

        public Java.Lang.Object EnterTransition { get; set; }

        public Java.Lang.Object ExitTransition { get; set; }

        public Bundle Arguments { get; set; }

        public FragmentManager FragmentManager { get; internal set; }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        public virtual void OnViewCreated(View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnStop()
        {
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        internal void Show(ViewGroup container)
        {
            // OnCreate is never called here, and savedInstanceState is always null. Android calls
            // OnCreate before OnCreateView.
            View = OnCreateView(LayoutInflater.From(Activity), container, null);
            if (View != null)
            {
                container?.AddView(View);
                OnViewCreated(View, null);
            }
            OnStart();
            IsResumed = true;
            OnResume();
        }

        internal void Hide()
        {
            IsResumed = false;
            OnPause();
            OnStop();
            var view = View;
            OnDestroyView();
            (view?.Parent as ViewGroup)?.RemoveView(view);
            View = null;
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager _manager;

        internal FragmentTransaction(FragmentManager manager)
        {
            _manager = manager;
        }

        internal List<(bool Replace, int ContainerId, Fragment Fragment, string Tag)> Ops { get; } = new List<(bool, int, Fragment, string)>();

        internal string BackStackName { get; private set; }

        internal bool OnBackStack { get; private set; }

        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            Ops.Add((false, containerViewId, fragment, tag));
            return this;
        }

        public FragmentTransaction Add(int containerViewId, Fragment fragment)
        {
            return Add(containerViewId, fragment, null);
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
        {
            Ops.Add((true, containerViewId, fragment, tag));
            return this;
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            return Replace(containerViewId, fragment, null);
        }

        public FragmentTransaction AddToBackStack(string name)
        {
            OnBackStack = true;
            BackStackName = name;
            return this;
        }

        public FragmentTransaction SetCustomAnimations(int enter, int exit)
        {
            // The animations are ignored.
            return this;
        }

        public int Commit()
        {
            _manager.Enqueue(this);
            // Always returns 0. Android returns the back stack entry id when AddToBackStack was
            // called, and a negative number otherwise.
            return 0;
        }

        public int CommitAllowingStateLoss()
        {
            return Commit();
        }

        public void CommitNow()
        {
            // Runs at once even when AddToBackStack was called, which Android refuses with
            // IllegalStateException.
            _manager.Run(this);
        }
    }

    public interface IBackStackEntry
    {
        string Name { get; }

        int Id { get; }
    }

    public class FragmentManager : Java.Lang.Object
    {
        private readonly Activity _activity;
        private readonly List<Fragment> _added = new List<Fragment>();
        private readonly List<BackStackRecord> _backStack = new List<BackStackRecord>();

        internal FragmentManager(Activity activity)
        {
            _activity = activity;
        }

        public int BackStackEntryCount => _backStack.Count;

        public IList<Fragment> Fragments => _added.ToList();

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(this);
        }

        public IBackStackEntry GetBackStackEntryAt(int index)
        {
            return _backStack[index];
        }

        /// <summary>The fragment on top in the container with this id (or the fragment with this id).</summary>
        public Fragment FindFragmentById(int id)
        {
            return _added.LastOrDefault(f => f.Id == id);
        }

        public Fragment FindFragmentByTag(string tag)
        {
            return _added.LastOrDefault(f => f.Tag == tag);
        }

        public void PopBackStack()
        {
            Post(() => PopBackStackImmediate());
        }

        public void PopBackStack(string name, int flags)
        {
            Post(() => PopBackStackImmediate(name, flags));
        }

        public bool PopBackStackImmediate()
        {
            if (_backStack.Count == 0)
            {
                return false;
            }
            Undo(_backStack[_backStack.Count - 1]);
            return true;
        }

        /// <summary>Pops back to the last entry with this name, that one too when flags is 1 (inclusive); an unknown name pops nothing.</summary>
        public bool PopBackStackImmediate(string name, int flags)
        {
            var index = _backStack.FindLastIndex(r => r.Name == name);
            if (name == null)
            {
                index = (flags & 1) != 0 ? 0 : _backStack.Count;
            }
            if (index < 0)
            {
                return false;
            }
            if ((flags & 1) == 0)
            {
                index++;
            }
            var popped = false;
            while (_backStack.Count > index)
            {
                Undo(_backStack[_backStack.Count - 1]);
                popped = true;
            }
            return popped;
        }

        internal void Enqueue(FragmentTransaction transaction)
        {
            Post(() => Run(transaction));
        }

        internal void Run(FragmentTransaction transaction)
        {
            var record = new BackStackRecord(transaction.BackStackName, _backStack.Count);
            foreach (var op in transaction.Ops)
            {
                if (op.Replace)
                {
                    foreach (var old in _added.Where(f => f.Id == op.ContainerId).ToList())
                    {
                        // A replaced fragment is only hidden, not destroyed, even when the
                        // transaction is not on the back stack, where Android would destroy it.
                        Remove(old);
                        record.Removed.Add(old);
                    }
                }
                op.Fragment.Id = op.ContainerId;
                op.Fragment.Tag = op.Tag;
                Add(op.Fragment);
                record.Added.Add(op.Fragment);
            }
            if (transaction.OnBackStack)
            {
                _backStack.Add(record);
            }
        }

        private void Undo(BackStackRecord record)
        {
            _backStack.Remove(record);
            foreach (var fragment in record.Added.AsEnumerable().Reverse())
            {
                Remove(fragment);
                // Fragments added by the popped transaction are hidden and destroyed in reverse
                // order. The ones it replaced are then shown again with new views.
                fragment.OnDestroy();
            }
            foreach (var fragment in record.Removed)
            {
                Add(fragment);
            }
        }

        private void Add(Fragment fragment)
        {
            fragment.Activity = _activity;
            fragment.FragmentManager = this;
            _added.Add(fragment);
            fragment.Show(View.FindById(fragment.Id) as ViewGroup ?? _activity.FindViewById(fragment.Id) as ViewGroup);
        }

        private void Remove(Fragment fragment)
        {
            _added.Remove(fragment);
            fragment.Hide();
        }

        private static void Post(Action action)
        {
            // Without a main looper the action runs at once, so commits and pops then act
            // synchronously.
            if (Looper.MainLooper != null)
            {
                Looper.MainLooper.Post(action);
            }
            else
            {
                action();
            }
        }

        private sealed class BackStackRecord : IBackStackEntry
        {
            public BackStackRecord(string name, int id)
            {
                Name = name;
                Id = id;
            }

            public string Name { get; }

            public int Id { get; }

            public List<Fragment> Added { get; } = new List<Fragment>();

            public List<Fragment> Removed { get; } = new List<Fragment>();
        }
    }
}
