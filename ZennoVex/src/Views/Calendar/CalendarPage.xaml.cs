/*
 * Code-behind for a calendar page. On first Initialize it creates and starts its own view model if
 * none is bound, then subscribes to the list's display-item changes. It recomputes the list footer
 * height when those items change or when the layout switches between common and landscape-phone
 * modes. Left and right swipes on an event item or the footer play a 150 ms slide-and-fade, then
 * run the view model's next-date or previous-date command. A locked flag ignores swipes that
 * arrive while an animation is running, and Dispose removes the collection handler that Initialize
 * adds.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using Syncfusion.ListView.XForms;
using Syncfusion.ListView.XForms.Control.Helpers;
using ZennoVex.Extensions;
using ZennoVex.Services.Navigation;
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.ViewModels.Calendar;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Calendar
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Master]
    [Root(NavigationStack.NotDefined)]
    public partial class CalendarPage
    {
        public CalendarViewModel ViewModel => BindingContext as CalendarViewModel;
        private readonly object _lockerIsSwiped = new object();
        private bool _isSwiped;

        /// <summary>
        /// Set to true when a swipe animation starts and back to false in that animation's finished
        /// callback; both reads and writes take _lockerIsSwiped.
        /// </summary>
        private bool IsSwiped
        {
            get
            {
                lock (_lockerIsSwiped)
                {
                    return _isSwiped;
                }
            }
            set
            {
                lock (_lockerIsSwiped)
                {
                    _isSwiped = value;
                }
            }
        }

        public CalendarPage()
        {
            InitializeComponent();
        }

        public override void Initialize()
        {
            // A view model already bound from outside is kept as is; Initialize and OnInitialized
            // run only on one created here.
            if (ViewModel == null)
            {
                BindingContext = new CalendarViewModel();
                ViewModel.Initialize();
                ViewModel.OnInitialized();
            }

            var listSource = CalendarEventListView.DataSource;
            // Each Initialize call adds one subscription; Dispose removes it.
            listSource.DisplayItems.CollectionChanged += DisplayItemsOnCollectionChanged;

            base.Initialize();
        }

        public override void Dispose()
        {
            // The null checks let Dispose run even if the list or its data source was never
            // created.
            if (CalendarEventListView?.DataSource?.DisplayItems != null)
            {
                var listSource = CalendarEventListView.DataSource;
                listSource.DisplayItems.CollectionChanged -= DisplayItemsOnCollectionChanged;
            }

            base.Dispose();
        }

        public override void SetCommonLayout()
        {
            // Both layout setters change UI properties, so the work is queued on the main thread,
            // and the footer is recomputed after the header change because the available list
            // height changes.
            Device.BeginInvokeOnMainThread(() =>
            {
                CalendarEventListView.HeaderSize = 0;
                HeaderLayoutPublic.IsVisible = true;
                UpdateCalendarFooterHeight();
            });
        }

        public override void SetLandscapePhoneLayout()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                CalendarEventListView.HeaderSize = 300;
                HeaderLayoutPublic.IsVisible = false;
                UpdateCalendarFooterHeight();
            });
        }

        private void DisplayItemsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Collection changes raised while the view model reports IsInitializing do not trigger
            // a footer recompute.
            if (!ViewModel.IsInitializing)
            {
                Device.BeginInvokeOnMainThread(UpdateCalendarFooterHeight);
            }
        }

        #region Animations

        private void OnLeftSwipe(View swipedView)
        {
            if (swipedView == null)
            {
                return;
            }

            Console.WriteLine("OnLeftSwipe");

            // A second swipe during a running animation is dropped, so only one date move happens
            // per animation.
            if (IsSwiped)
            {
                return;
            }

            IsSwiped = true;
            var animation = new Animation();
            var translateAnimation = new Animation(
                delegate (double x) { swipedView.TranslationX = x; },
                0, -swipedView.Width, Easing.Linear);

            var opacifyAnimation = new Animation(
                delegate (double x) { swipedView.Opacity = x; },
                1, 0, Easing.Linear);

            // Both child animations span 0 to 1, so the slide and the fade run together over the
            // whole 150 ms, ticking every 16 ms.
            animation.Add(0, 1, translateAnimation);
            animation.Add(0, 1, opacifyAnimation);
            animation.Commit(this, "HideAnimation", 16, 150,
                finished: (d, b) =>
                {
                    // The view is reset to its start position and full opacity before the date
                    // moves, so the same view shows the new date's content.
                    swipedView.TranslationX = 0;
                    swipedView.Opacity = 1;
                    ViewModel.MoveToNextDateCommand.Execute(null);
                    IsSwiped = false;
                });
        }

        private void OnRightSwipe(View swipedView)
        {
            if (swipedView == null)
            {
                return;
            }

            Console.WriteLine("OnRightSwipe");

            if (IsSwiped)
            {
                return;
            }

            IsSwiped = true;
            var animation = new Animation();
            // A positive Width slides the view right, the mirror of OnLeftSwipe, and the command
            // moves to the previous date instead of the next.
            var translateAnimation = new Animation(
                delegate (double x) { swipedView.TranslationX = x; },
                0, swipedView.Width, Easing.Linear);

            var opacifyAnimation = new Animation(
                delegate (double x) { swipedView.Opacity = x; },
                1, 0, Easing.Linear);

            animation.Add(0, 1, translateAnimation);
            animation.Add(0, 1, opacifyAnimation);
            animation.Commit(this, "HideAnimation", 16, 150,
                finished: (d, b) =>
                {
                    swipedView.TranslationX = 0;
                    swipedView.Opacity = 1;
                    ViewModel.MoveToPrevDateCommand.Execute(null);
                    IsSwiped = false;
                });
        }

        #endregion

        private void ListView_OnSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // Selection stays visible only in landscape tablet mode; everywhere else it is cleared
            // right after it happens.
            if (!DeviceService.IsLandscapeTabletMode)
            {
                ClearSelecting();
            }
        }

        private void ClearSelecting()
        {
            Device.BeginInvokeOnMainThread(() => CalendarEventListView.SelectedItems.Clear());
        }

        private void UpdateCalendarFooterHeight()
        {
            try
            {
                // Until the calendar view has a positive height, or while there is no view model,
                // nothing is measured and the footer keeps its value.
                if (CalendarView.Height <= 0 || ViewModel == null)
                {
                    return;
                }

                CalendarEventListView.FooterSize = 0;

                var viewHeight = CalendarEventListView.Height;
                double resultSize = 0;
                double totalExtent = 0;
                var visualContainer = SfListViewHelper.GetVisualContainer(CalendarEventListView);
                if (visualContainer != null)
                {
                    var visualContainerType = visualContainer.GetType();
                    // TotalExtent is read by reflection from the list's visual container and stays
                    // 0 if the container or the property is missing.
                    totalExtent = (double) (visualContainerType?.GetRuntimeProperties()
                                                .FirstOrDefault(x => x.Name == "TotalExtent")
                                                ?.GetValue(visualContainer) ?? 0d);
                }

                // With no events, the footer fills the list height. In landscape phone mode it is
                // the list height minus the calendar height, capped at 200: list 500 and calendar
                // 250 leave 250, which becomes 200, and a negative result also becomes 200.
                if (ViewModel.CalendarEventSource.Count == 0)
                {
                    if (DeviceService.IsLandscapePhoneMode)
                    {
                        viewHeight -= CalendarView.Height;
                        if (viewHeight < 0 || viewHeight > 200)
                        {
                            viewHeight = 200;
                        }
                    }

                    CalendarEventListView.HeightRequest = viewHeight;
                    resultSize = viewHeight;
                }
                else if (DeviceService.IsLandscapePhoneMode)
                {
                    // With events in landscape phone mode, the list is sized to its content extent
                    // and needs no footer.
                    CalendarEventListView.HeightRequest = totalExtent;
                    resultSize = 0;
                }
                else
                {
                    // Otherwise the footer fills the space below the content: a height of 600 with
                    // an extent of 450 gives 150, and an extent of 700 gives 0.
                    resultSize = Math.Max(0.0d, viewHeight - totalExtent);
                }

                resultSize = Math.Max(0.0, resultSize);
                // The footer was set to 0 above, so this only assigns when the computed size is
                // nonzero.
                if (CalendarEventListView.FooterSize != resultSize)
                {
                    CalendarEventListView.FooterSize = resultSize;
                }
            }
            catch (Exception e)
            {
                // Any exception during measuring is passed to TrackError and swallowed, so a
                // layout pass never throws out of this method.
                e.TrackError();
            }
        }

        #region Animations

        private void EventItem_OnLeftSwiped(object sender, SwipedEventArgs e)
        {
            // Event items and the footer share the same swipe handlers; a sender that is not a
            // View becomes null, and the handler returns at once.
            OnLeftSwipe(sender as View);
        }

        private void EventItem_OnRightSwiped(object sender, SwipedEventArgs e)
        {
            OnRightSwipe(sender as View);
        }

        private void Footer_OnLeftSwiped(object sender, SwipedEventArgs e)
        {
            OnLeftSwipe(sender as View);
        }

        private void Footer_OnRightSwiped(object sender, SwipedEventArgs e)
        {
            OnRightSwipe(sender as View);
        }

        #endregion

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // The tapped Grid's binding context is passed to the command; a sender that is not a
            // Grid passes null, and nothing runs without a view model.
            ViewModel?.CalendarItemTapCommand.Execute((sender as Grid)?.BindingContext);
        }
    }
}
