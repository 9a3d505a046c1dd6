/*
 * Hosts Xamarin.Forms pages as Android fragments inside containers registered per NavigationStack,
 * and drives the side drawer. Execute queues each NavigationTransaction on a background scheduler,
 * takes a one-slot semaphore, switches to the UI thread and hands the work to PerformTransaction.
 * PerformTransaction applies each action to the activity's SupportFragmentManager and releases the
 * semaphore when it finishes. Back-stack entry names and fragment tags are both the page id, so
 * the pop and back-button lookups can find pages by id. A static CurrentInstance holds the live
 * provider, and a new instance takes over its containers and drawer state. Containers and the
 * drawer should be registered before transactions or InitializeDrawer use them.
 */
using System;
using System.Linq;
using System.Reactive.Concurrency;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using AndroidX.Core.Content;
using AndroidX.Core.View;
using AndroidX.DrawerLayout.Widget;
using AndroidX.Transitions;
using Plugin.CurrentActivity;
using ZennoVex.Extensions;
using ZennoVex.Droid.Fragments;
using ZennoVex.Droid.Utilities;
using ZennoVex.Services.Navigation;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.ViewModels.MainPage;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AndroidX.Fragment.App;
using AndroidView = Android.Views.View;
using Page = Xamarin.Forms.ContentPage;

namespace ZennoVex.Droid.Providers.Navigation
{
    /// <summary>
    /// Keeps per-stack containers, the drawer and its side-bar fragment as shared state; the
    /// fragment start and stop hooks forward pause and resume calls to the pages left underneath.
    /// </summary>
    public class NavigationProvider : INavigationProvider, IDisposable
    {
        /// <summary>
        /// Maps each stack to the ViewGroup whose Id serves as its fragment container; lookups use
        /// GetValueOrDefault, so a stack that was never registered yields null.
        /// </summary>
        readonly Dictionary<NavigationStack, ViewGroup> _fragmentContainers = new Dictionary<NavigationStack, ViewGroup>();
        /// <summary>
        /// Runs scheduled callbacks one after another on a single thread, but each async callback
        /// frees that thread at its first await, so the semaphore is what keeps transactions from
        /// overlapping.
        /// </summary>
        private EventLoopScheduler Scheduler = new EventLoopScheduler();
        /// <summary>
        /// One slot, initially free; held from Execute until PerformTransaction or an error path
        /// releases it.
        /// </summary>
        SemaphoreSlim _signal = new SemaphoreSlim(1, 1);
        private static NavigationProvider _currentInstance;
        /// <summary>
        /// The getter creates a provider on first use; the constructor also assigns itself here, so
        /// the newest instance always wins.
        /// </summary>
        public static NavigationProvider CurrentInstance
        {
            get => _currentInstance ?? (_currentInstance = new NavigationProvider());
            set => _currentInstance = value;
        }
        /// <summary>
        /// Setting this re-applies the drawer lock mode at once; when no drawer is registered, the
        /// null-conditional calls make it a no-op.
        /// </summary>
        public bool IsDrawerEnabled
        {
            set
            {
                _isDrawerEnabled = value;
                InvalidateDrawerLockMode();
            }
            get
            { return _isDrawerEnabled; }
        }
        private bool _isDrawerEnabled;

        /// <summary>
        /// Setting this opens or closes the drawer to match, while the drawer's own events write
        /// the backing field directly so they do not trigger this again.
        /// </summary>
        public bool IsDrawerOpened
        {
            set
            {
                _isDrawerOpened = value;
                InvalidateDrawerOpenState();
            }
            get { return _isDrawerOpened; }
        }
        private bool _isDrawerOpened;

        /// <summary>
        /// Only the stored value and the open state are touched here; nothing in this class applies
        /// the width to a view.
        /// </summary>
        public int DrawerWidth
        {

            set
            {
                _drawerWidth = value;
                InvalidateDrawerOpenState();
            }
            get
            {
                return _drawerWidth;
            }
        }
        DrawerLayout _drawerLayout;
        SideBarMenuFragment _sideBarFragment;
        int _drawerWidth;

        public bool MasterAndDetailsMerged { set; get; }

        /// <summary>
        /// Takes over the previous instance's dictionary object itself, not a copy, so
        /// registrations and Dispose through either instance affect both; the scheduler and
        /// semaphore are new per instance.
        /// </summary>
        public NavigationProvider()
        {
            if (_currentInstance != null)
            {
                _fragmentContainers = _currentInstance._fragmentContainers;
                _drawerLayout = _currentInstance._drawerLayout;
                _sideBarFragment = _currentInstance._sideBarFragment;
                _drawerWidth = _currentInstance.DrawerWidth;
                _isDrawerOpened = _currentInstance.IsDrawerOpened;
                _isDrawerEnabled = _currentInstance.IsDrawerEnabled;
            }
            CurrentInstance = this;
        }

        /// <summary>
        /// Returns at once; a null transaction is ignored, and the work runs later on the scheduler
        /// thread.
        /// </summary>
        public void Execute(NavigationTransaction transaction)
        {
            if (transaction == null || Scheduler == null) return;
            Scheduler.Schedule(async () =>            
            {
                var activity = CrossCurrentActivity.Current.Activity as FormsAppCompatActivity;

                // Leaving here happens before the semaphore is taken, so nothing needs releasing.
                if (activity == null) return; 

                // Taken here and released in the finally of PerformTransaction (or here when it
                // never runs); this keeps one navigation on screen at a time.
                await _signal.WaitAsync();

                // Fragment-manager calls must run on the UI thread, so the rest of the work is
                // marshalled there.
                activity.RunOnUiThread(async () =>
                {
                    try
                    {

                        // A single FragmentTransaction is created here and passed down, so all
                        // actions of this navigation receive the same one.
                        var fragmentTransaction = activity.SupportFragmentManager.BeginTransaction();

                        // When any action is a Push, the whole transaction is posted to the
                        // container of the first pushed stack so it runs after that view's queued
                        // work.
                        var actionWithPage = transaction.Actions?.FirstOrDefault(x =>
                            x.NavigationActionType == NavigationActionType.Push);

                        if (actionWithPage != null)
                        {
                            var posted = _fragmentContainers.GetValueOrDefault(actionWithPage.NavigationStack)
                                               ?.Post(async () => await PerformTransaction(transaction, fragmentTransaction, activity));
                            // Post returns a bool, but the result is null when the stack has no
                            // container; in either failing case PerformTransaction never runs, so
                            // the semaphore is released here instead.
                            if (posted != true)
                                _signal.SafeRelease();
                        }
                        else
                        {
                            await PerformTransaction(transaction, fragmentTransaction, activity);
                        }
                    }
                    catch (Exception e)
                    {
                        // Covers errors thrown before PerformTransaction starts;
                        // PerformTransaction catches its own errors and frees the slot in its own
                        // finally.
                        e.TrackError();
                        _signal.SafeRelease();
                    }
                });
            });
        }

        /// <summary>
        /// Looks only at the fragment currently shown in each container, in enum order, so a page
        /// buried deeper in a back stack is not found; returns null when there is no matching
        /// activity or page.
        /// </summary>
        public Page FindActivePage(string pageId)
        {
            if (CrossCurrentActivity.Current.Activity is FormsAppCompatActivity activity)
            {
                var stacks = Enum.GetValues(typeof(NavigationStack));
                foreach (NavigationStack stack in stacks)
                {
                    var container = _fragmentContainers.GetValueOrDefault(stack);

                    if (container != null)
                    {
                        var embeddedFragment = activity.SupportFragmentManager.FindFragmentById(container.Id) as EmbeddedFragment;
                        if (Equals(embeddedFragment?.Page?.GetPageId(), pageId))
                        {
                            return embeddedFragment?.Page;
                        }
                    }
                }
            }
            return null;
        }

        public SidebarMenuViewModel InitializeDrawer()
        {
            // Needs RegisterNavigationDrawer to have created the side-bar fragment first; returns
            // null if the page's binding context is another type.
            return _sideBarFragment.Page.BindingContext as SidebarMenuViewModel;
        }

        /// <summary>
        /// Starts the drawer closed and locked: IsDrawerOpened is set to false before
        /// IsDrawerEnabled, so the lock-mode check sees a closed drawer and chooses
        /// LockModeLockedClosed rather than locked-open.
        /// </summary>
        public void RegisterNavigationDrawer(DrawerLayout drawer)
        {
            _drawerLayout = drawer;
            _drawerLayout.SetScrimColor((int)Android.Graphics.Color.Transparent);
            _drawerLayout.DrawerOpened += OnDrawerOpened;
            _drawerLayout.DrawerClosed += OnDrawerClosed;
            IsDrawerOpened = false;
            IsDrawerEnabled = false;
     

            if (CrossCurrentActivity.Current.Activity is FormsAppCompatActivity activity)
            {
                var fragmentTransaction = activity.SupportFragmentManager.BeginTransaction();

                _sideBarFragment = new SideBarMenuFragment();
                // The side bar is added without AddToBackStack, so back presses and the pop
                // helpers never remove it.
                fragmentTransaction.Add(Resource.Id.sideBarMenuContainer, _sideBarFragment, _sideBarFragment.Page.GetPageId());
                // Committing while allowing state loss avoids an exception when the activity has
                // already saved its state.
                fragmentTransaction.CommitAllowingStateLoss();
            }
        }

        /// <summary>
        /// Each stack must be registered before transactions or lifecycle hooks target it; until
        /// then its lookups return null.
        /// </summary>
        public void Register(ViewGroup container, NavigationStack navigationStack)
        {
            _fragmentContainers.Put(navigationStack, container);
        }

        /// <summary>
        /// Pops back to the page currently shown in the stack's container, keeping that page on
        /// top; errors, such as an unregistered stack, are only tracked.
        /// </summary>
        public void PopTo(FormsAppCompatActivity activity, NavigationStack navigationStack)
        {
            try
            {
                // NotDefined (the root) and Main have no stack beneath them, so popping to them
                // clears the whole back stack.
                if(navigationStack == NavigationStack.NotDefined || navigationStack ==NavigationStack.Main)
                {
                    PopToRoot(activity);
                    return;
                }
                var newViewOwner = _fragmentContainers.GetValueOrDefault(navigationStack);
                if (activity.SupportFragmentManager.FindFragmentById(newViewOwner.Id) is EmbeddedFragment
                    embeddedFragment)
                {
                    // This works because each push names its back-stack entry after the page id;
                    // flag 0 keeps the named entry and pops everything above it synchronously.
                    activity.SupportFragmentManager.PopBackStackImmediate(embeddedFragment.Page.GetPageId(), 0);
                }
                else
                {
                    // With no page in this container, the search moves to the stack with the next
                    // lower ordinal, until NotDefined or Main ends it.
                    if (navigationStack.Ordinal() > 0)
                    {
                        var newMaxStack = EnumExtensions.ConvertToEnum<NavigationStack>(navigationStack.Ordinal() - 1);
                        PopTo(activity, newMaxStack);
                    }
                }
            }
            catch (Exception e)
            {
                e.TrackError();
            }
        }

        /// <summary>
        /// True means the top page took the back press itself; false (no activity, an empty back
        /// stack, or a non-embedded fragment) leaves the default handling to the caller.
        /// </summary>
        public bool OnBackPressed()
        {
            var activity = CrossCurrentActivity.Current.Activity as FormsAppCompatActivity;
            if (activity != null)
            {
                if (activity.SupportFragmentManager.BackStackEntryCount == 0)
                {
                    return false;
                }
                var backEntry = activity.SupportFragmentManager.GetBackStackEntryAt(activity.SupportFragmentManager.BackStackEntryCount - 1);
                // The entry name and the fragment tag are both the pushed page's id, so the name
                // finds the fragment.
                if (activity.SupportFragmentManager.FindFragmentByTag(backEntry.Name) is EmbeddedFragment embeddedFragment)
                {
                    embeddedFragment.Page.SendBackButtonPressed();
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// When a Main page stops, the Details page is resumed, and Master too if Details shows
        /// nothing or the device is a landscape tablet. For example, on a phone with a Details page
        /// showing, only Details resumes.
        /// </summary>
        public void OnFragmentStopped(EmbeddedFragment embeddedFragment)
        {
            if (IsFromMainStack(embeddedFragment))
            {
                if (!SendLifecycleCallback(NavigationStack.Details, OnResumedCallback) || DeviceService.IsLandscapeTabletMode)
                {
                    SendLifecycleCallback(NavigationStack.Master, OnResumedCallback);
                }
            }
            else if(IsFromDetailsStack(embeddedFragment) && !DeviceService.IsLandscapeTabletMode)
            {
                SendLifecycleCallback(NavigationStack.Master, OnResumedCallback);
            }
        }

        /// <summary>
        /// Mirrors OnFragmentStopped: a Main page pauses both Master and Details, while a Details
        /// page pauses Master only outside landscape tablet mode.
        /// </summary>
        public void OnFragmentStarted(EmbeddedFragment embeddedFragment)
        {
            if (IsFromMainStack(embeddedFragment))
            {
                SendLifecycleCallback(NavigationStack.Master, OnPausedCallback);
                SendLifecycleCallback(NavigationStack.Details, OnPausedCallback);
            }
            else if(IsFromDetailsStack(embeddedFragment) && !DeviceService.IsLandscapeTabletMode)
			{
                SendLifecycleCallback(NavigationStack.Master, OnPausedCallback);
            }
        }

        public void Dispose()
        {
            // The dictionary may be shared with an earlier instance through the constructor, so
            // clearing it here empties that instance's containers too.
            _fragmentContainers?.Clear();
            if (_drawerLayout != null)
            {
                _drawerLayout.DrawerOpened -= OnDrawerOpened;
            }
            _drawerLayout = null;
        }

        /// <summary>
        /// Walks the view tree depth-first, clearing accessibility focus on each view; it does
        /// nothing when accessibility is off.
        /// </summary>
        void ClearAccessibilityFocus(AndroidView view)
        {
            if (!MiscUtils.IsAccessibilityEnabled(CrossCurrentActivity.Current.Activity))
                return;
            view.PerformAccessibilityAction(Android.Views.Accessibility.Action.ClearAccessibilityFocus, (Bundle)null);
            if (view is ViewGroup viewGroup)
            {
                for (int index = 0; index < viewGroup.ChildCount; ++index)
                    ClearAccessibilityFocus(viewGroup.GetChildAt(index));
            }
        }

        async Task PerformTransaction(NavigationTransaction transaction, FragmentTransaction fragmentTransaction, FormsAppCompatActivity activity)
        {
            try
            {
                // Actions run in list order; before each one, accessibility focus is cleared from
                // the Master, Details and Main containers.
                foreach (var action in transaction.Actions)
                {
                    var container = _fragmentContainers.GetValueOrDefault(action.NavigationStack);
                    var mainContainer = _fragmentContainers.GetValueOrDefault(NavigationStack.Main);
                    var masterContainer = _fragmentContainers.GetValueOrDefault(NavigationStack.Master);
                    var detailsContainer = _fragmentContainers.GetValueOrDefault(NavigationStack.Details);

                    ClearAccessibilityFocus(masterContainer);
                    ClearAccessibilityFocus(detailsContainer);
                    ClearAccessibilityFocus(mainContainer);

                    switch (action.NavigationActionType)
                    {
                        case NavigationActionType.Push:
                            {
                                // Drops any background the Main container still has, one second
                                // (1000 ms) after the push, on the UI thread.
                                if (mainContainer.Background != null)
                                {
                                    mainContainer.PostDelayed(() =>
                                    {
                                        mainContainer.Background = null;
                                    }, 1000);

                                }

                                var fragment = CreateFragment(action.Page, container);

                                // Replace swaps out whatever the container shows, and the page id
                                // becomes both the fragment tag and the back-stack name that the
                                // pop paths and OnBackPressed rely on.
                                fragmentTransaction.Replace(container.Id, fragment, action.Page.GetPageId());
                                fragmentTransaction.AddToBackStack(action.Page.GetPageId());
                                fragmentTransaction.CommitAllowingStateLoss();
                                // The fragment gets a semaphore of its own to release on resume, so
                                // the next transaction waits until this page has finished its
                                // navigation and not just until the commit returns.
                                await fragment.AwaitNavigation(new SemaphoreSlim(0, 1));
                                break;
                            }
                        case NavigationActionType.Pop:
                            // Asynchronous pop of the top back-stack entry; it does nothing when
                            // the back stack is empty.
                            activity.SupportFragmentManager.PopBackStack();
                            break;
                        case NavigationActionType.PopToIncluding:
                        case NavigationActionType.PopToExcluding:
                            {
                                // An explicit PageId takes precedence over the page's own id; when
                                // neither is present, the action is skipped.
                                if ((action.PageId ?? action.Page?.GetPageId()) is string pageId)
                                {
                                    // A flag of 1 is inclusive: PopToIncluding also removes the
                                    // named entry, while PopToExcluding keeps it on top.
                                    activity.SupportFragmentManager.PopBackStack(pageId, (action.NavigationActionType == NavigationActionType.PopToIncluding) ? 1 : 0);
                                }

                            }
                            break;
                        case NavigationActionType.PopToRoot:
                            {
                                // If the stack's container shows a page, pops back to that page;
                                // otherwise pops back to the first back-stack entry, keeping it.
                                var stack = action.NavigationStack;
                                var currentStack = _fragmentContainers.GetValueOrDefault(stack);
                                if (currentStack != null)
                                {
                                    if (activity.SupportFragmentManager.FindFragmentById(currentStack.Id) is EmbeddedFragment embeddedFragment)
                                    {
                                        activity.SupportFragmentManager.PopBackStack(embeddedFragment.Page.GetPageId(), 0);
                                        // Returning ends the loop, so actions after a PopToRoot in
                                        // the same transaction are skipped; the finally still
                                        // releases the semaphore.
                                        return;
                                    }
                                    else
                                    {
                                        PopToRoot(activity, false);
                                    }
                                }
                                else
                                {
                                    PopToRoot(activity, false);
                                }
                            }
                            break;
                        case NavigationActionType.Clear:
                            {
                                // Clearing a stack pops back to its parent stack's current page:
                                // Master goes to Main and Details to Master, while Main and
                                // NotDefined fall through to PopTo's clear-everything path.
                                var stack = action.NavigationStack;

                                switch (action.NavigationStack)
                                {
                                    case NavigationStack.Master:
                                        stack = NavigationStack.Main;
                                        break;
                                    case NavigationStack.Details:
                                        stack = NavigationStack.Master;
                                        break;
                                    case NavigationStack.NotDefined:
                                        // Restores the rounded background that a push clears one
                                        // second later, so returning to the root shows it again.
                                        if (mainContainer.Background == null)
                                        {
                                            mainContainer.Post(() =>
                                            {
                                                mainContainer.Background = ContextCompat.GetDrawable(activity, Resource.Drawable.round_white);
                                            });

                                        }
                                        break;
                                }

                                PopTo(activity, stack);
                            }
                            break;


                    }
                }
            }
            catch (Exception e)
            {
                e.TrackError();
            }
            finally
            {
                // Releases the semaphore taken in Execute; only this transaction releases it, so
                // the count never goes above one.
                if (_signal.CurrentCount == 0)
                    _signal.SafeRelease();
            }
        }

        /// <summary>
        /// Gives the page the Application as its parent before rendering it into the container,
        /// then sets it to slide in from the start edge and slide out toward the end edge.
        /// </summary>
        EmbeddedFragment CreateFragment(Page page, ViewGroup container)
        {
            page.Parent = Xamarin.Forms.Application.Current;
            var fragment = new EmbeddedFragment(page);
            fragment.RenderXaml(container);
            fragment.EnterTransition = new Slide((int)GravityFlags.Start);
            fragment.ExitTransition = new Slide((int)GravityFlags.End);
            return fragment;
        }

        /// <summary>
        /// Index 0 is the oldest entry. For back stack [A, B, C], the inclusive pop leaves it empty
        /// and the non-inclusive pop leaves [A]; this runs synchronously.
        /// </summary>
        void PopToRoot(FormsAppCompatActivity activity, bool inclusive = true)
        {
            try
            {
                if (activity.SupportFragmentManager.BackStackEntryCount > 0)
                {
                    var lastBackStack = activity.SupportFragmentManager.GetBackStackEntryAt(0);
                    activity.SupportFragmentManager.PopBackStackImmediate(lastBackStack.Name, inclusive ? Android.App.PopBackStackFlags.Inclusive.Ordinal() : 0);
                }
            }
            catch (Exception e)
            {
                e.TrackError();
            }
        }

        /// <summary>
        /// These handlers write the field rather than the property, so a user swipe records the
        /// real state without calling OpenDrawer or CloseDrawer again.
        /// </summary>
        void OnDrawerOpened(object sender, DrawerLayout.DrawerOpenedEventArgs e)
        {
            if (_drawerLayout != null)
            {
                _isDrawerOpened = _drawerLayout.IsDrawerOpen(GravityCompat.Start);
            }
        }

        void OnDrawerClosed(object sender, DrawerLayout.DrawerClosedEventArgs e)
        {
            if (_drawerLayout != null)
            {
                _isDrawerOpened = _drawerLayout.IsDrawerOpen(GravityCompat.Start);
            }
        }

        /// <summary>
        /// When enabled, the drawer is unlocked; when disabled, it is locked in its current open or
        /// closed state so it cannot be swiped. The current mode is read first so an unchanged mode
        /// is not set again.
        /// </summary>
        void InvalidateDrawerLockMode()
        {
            if (IsDrawerEnabled && _drawerLayout?.GetDrawerLockMode(GravityCompat.Start) != DrawerLayout.LockModeUnlocked)
            {
                _drawerLayout?.SetDrawerLockMode(DrawerLayout.LockModeUnlocked, GravityCompat.Start);
            }
            if (!IsDrawerEnabled)
            {
                if (!IsDrawerOpened && _drawerLayout?.GetDrawerLockMode(GravityCompat.Start) != DrawerLayout.LockModeLockedClosed)
                {
                    _drawerLayout?.SetDrawerLockMode(DrawerLayout.LockModeLockedClosed, GravityCompat.Start);
                }
                else if (IsDrawerOpened && _drawerLayout?.GetDrawerLockMode(GravityCompat.Start) != DrawerLayout.LockModeLockedOpen)
                {
                    _drawerLayout?.SetDrawerLockMode(DrawerLayout.LockModeLockedOpen, GravityCompat.Start);
                }
            }
        }

        bool IsFromMainStack(EmbeddedFragment embeddedFragment)
        {
            // A fragment's Id is the id of the container it was added to; when Main is
            // unregistered, the comparison with null is false.
            return embeddedFragment.Id == _fragmentContainers.GetValueOrDefault(NavigationStack.Main)?.Id;
        }

        bool IsFromDetailsStack(EmbeddedFragment embeddedFragment)
        {
            return embeddedFragment.Id == _fragmentContainers.GetValueOrDefault(NavigationStack.Details)?.Id;
        }

        /// <summary>
        /// Acts only when the layout disagrees with IsDrawerOpened; with no layout, both
        /// comparisons against null are false, so nothing happens.
        /// </summary>
        void InvalidateDrawerOpenState()
        {
            if (_drawerLayout?.IsDrawerOpen((int)GravityFlags.Start) == true && !IsDrawerOpened)
            {
                _drawerLayout?.CloseDrawer((int)GravityFlags.Start);
            }
            else if (_drawerLayout?.IsDrawerOpen((int)GravityFlags.Start) == false && IsDrawerOpened)
            {
                _drawerLayout?.OpenDrawer((int)GravityFlags.Start);
            }
        }

        /// <summary>
        /// Returns true whenever the stack's container currently shows an IEmbeddedFragment, even
        /// if the callback is null; OnFragmentStopped relies on a false result to fall back to
        /// Master.
        /// </summary>
        bool SendLifecycleCallback(NavigationStack stack, Action<IEmbeddedFragment> callback)
        {
            if (CrossCurrentActivity.Current.Activity is FormsAppCompatActivity activity
                          && _fragmentContainers.GetValueOrDefault(stack) is ViewGroup rootContainer
                          && activity.SupportFragmentManager.FindFragmentById(rootContainer.Id) is IEmbeddedFragment embeddedFragment)
            {
                callback?.Invoke(embeddedFragment);
                return true;
            }
            return false;
        }

        void OnResumedCallback(IEmbeddedFragment fragment)
		{
            fragment?.OnResumed();
        }

        void OnPausedCallback(IEmbeddedFragment fragment)
        {
            fragment?.OnPaused();
        }
    }
}
