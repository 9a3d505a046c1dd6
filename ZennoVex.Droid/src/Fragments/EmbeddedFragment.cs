/*
 * Hosts a Xamarin.Forms ContentPage inside an AndroidX Fragment placed in an
 * ObservableFrameLayout. OnCreateView renders the page into a native view, reusing the earlier
 * view unless the orientation changed or the view was dropped. It also listens for container size
 * changes so the page is laid out again. Start and stop are forwarded to the NavigationProvider,
 * and resume and pause to the page's appearing and disappearing events. A caller can wait in
 * AwaitNavigation until the next resume releases its semaphore.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using AndroidX.Fragment.App;
using Plugin.CurrentActivity;
using ZennoVex.Droid.Providers.Navigation;
using ZennoVex.Droid.Utilities;
using ZennoVex.CustomViews;
using ZennoVex.Droid.Views;
using ZennoVex.Extensions;
using ZennoVex.Views.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ContentPage = Xamarin.Forms.ContentPage;
using Fragment = AndroidX.Fragment.App.Fragment;
using View = Android.Views.View;

namespace ZennoVex.Droid.Fragments
{
    public class EmbeddedFragment : Fragment, IEmbeddedFragment, IOnSizeChangedListener
    {
        private bool _disposed;

        /// <summary>
        /// Native root of the rendered page; cleared in OnDestroyView and Dispose so the next
        /// OnCreateView renders it again.
        /// </summary>
        private ViewGroup _view;
        private IVisualElementRenderer _renderer;
        private ObservableFrameLayout _container;
        private SemaphoreSlim _signal;

        /// <summary>
        /// Orientation the current view was rendered for; a different value forces a new renderer.
        /// </summary>
        public Orientation? RenderedForOrientation { get; set; }

        public ContentPage Page { get; set; }

        public EmbeddedFragment()
        {
        }

        public EmbeddedFragment(ContentPage page)
        {
            Page = page;
        }

        /// <summary>
        /// Ends any pending view transition on the old parent first, so a reused view can be
        /// detached and handed back to the fragment manager.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            (_view?.Parent as ViewGroup)?.EndViewTransition(_view);

            // The container is expected to be an ObservableFrameLayout; its size-change listener
            // drives InvalidateView.
            _container = container as ObservableFrameLayout;
            RenderXaml(container);

            _container.AddOnSizeChangedListener(this);

            // The returned view must have no parent, because the fragment manager adds it to the
            // container itself.
            _view.RemoveFromParent();

            return _view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Making the container focusable and requesting focus moves focus into this fragment's
            // content.
            _container.Focusable = true;
            _container.FocusableInTouchMode = true;
            _container.RequestFocus();
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();

            _view = null;
            // Pairs with the registration in OnCreateView, so a destroyed view gets no more size
            // callbacks.
            _container.RemoveOnSizeChangedListener(this);
        }

        public override void OnStart()
        {
            base.OnStart();

            NavigationProvider.CurrentInstance.OnFragmentStarted(this);
        }

        public override void OnResume()
        {
            base.OnResume();

            // Releases a caller waiting in AwaitNavigation, if there is one.
            _signal?.SafeRelease();

            _container.Focusable = true;
            _container.FocusableInTouchMode = true;
            _container.RequestFocus();

            OnResumed();
        }

        public void OnResumed()
        {
            Page?.SendAppearing();
            if (View != null)
            {
                // While visible, the root itself is skipped by accessibility but its children stay
                // readable; on pause, NoHideDescendants hides the whole subtree from accessibility
                // services.
                View.ImportantForAccessibility = ImportantForAccessibility.No;
            }
        }

        public override void OnPause()
        {
            base.OnPause();

            OnPaused();
        }

        public void OnPaused()
        {
            Page?.SendDisappearing();
            if (View != null)
            {
                View.ImportantForAccessibility = ImportantForAccessibility.NoHideDescendants;
            }
        }

        public override void OnStop()
        {
            base.OnStop();

            NavigationProvider.CurrentInstance.OnFragmentStopped(this);
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            // Makes a second Dispose a no-op, whether it comes from OnDestroy or elsewhere.
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            base.Dispose(disposing);

            (Page as IDisposable)?.Dispose();
            Page = null;
            _view = null;
        }

        public void InvalidateView()
        {
            // Posted so it runs later on the UI thread; by then the fragment may have lost its
            // view or activity, hence the checks inside.
            _view?.Post(() =>
            {
                if (_view == null || Activity == null)
                {
                    return;
                }

                // Lays the page out at the view's current size, converted from pixels by
                // MiscUtils.PixelToDp, then invalidates the native view so it redraws.
                Page?.Layout(new Rectangle(
                    0,
                    0,
                    MiscUtils.PixelToDp(Activity, _view.Width),
                    MiscUtils.PixelToDp(Activity, _view.Height)));

                try
                {
                    _view?.Invalidate();
                }
                catch (Exception e)
                {
                    e.TrackError(throwError: false);
                }
            });
        }

        public void RenderXaml(ViewGroup container)
        {
            var activity = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity;
            if (activity != null && Page != null)
            {
                var orientation = activity.Resources.Configuration.Orientation;

                // Re-renders when nothing is rendered yet or the orientation differs: a view
                // rendered in portrait gets a new renderer in landscape, while the same
                // orientation reuses it.
                if ((RenderedForOrientation is null || RenderedForOrientation != orientation) || _view == null)
                {
                    _renderer = Platform.CreateRendererWithContext(Page, activity);
                    _view = Page.RenderXaml(activity, container, _renderer);
                }

                // Recorded even when the view is reused; nothing here runs when no activity or
                // page is available.
                RenderedForOrientation = orientation;
            }
        }

        public void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            // Only real size changes lay the page out again.
            if (w != oldw || h != oldh)
            {
                InvalidateView();
            }
        }

        public async Task AwaitNavigation(SemaphoreSlim signal)
        {
            try
            {
                _signal = signal;
                // Waits at most 3000 ms; the timed-out result is not checked, so the caller
                // continues either way.
                await _signal.WaitAsync(3000);
            }
            catch (Exception e)
            {
                e.TrackError(throwError: false);
            }
        }
    }

    public static class EmbeddedFragmentsExtension
    {
        /// <summary>
        /// Binds the renderer to the page, lays the page out at the container's size converted by
        /// MiscUtils.PixelToDp, and returns the renderer's native view, or null when that view is
        /// not a ViewGroup.
        /// </summary>
        public static ViewGroup RenderXaml(this VisualElement page, Activity activity, ViewGroup container, IVisualElementRenderer renderer)
        {
            Platform.SetRenderer(page, renderer);

            page.Layout(new Rectangle(
                    0,
                    0,
                    MiscUtils.PixelToDp(activity, container.Width),
                    MiscUtils.PixelToDp(activity, container.Height)));

            return renderer.View as ViewGroup;
        }
    }
}
