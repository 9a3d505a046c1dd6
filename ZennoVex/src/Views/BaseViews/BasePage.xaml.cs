/*
 * A base content page that lays out its views in named slots from its XAML and passes page
 * settings and lifecycle events on to a bound view model. The header, bar, footer, float, stub and
 * content setters each put a view into one of those layouts and show or hide the layout. When the
 * binding context changes, page-level titles, messages and the bar type are copied into the new
 * view model, and the matching bar control is built. The lifecycle overrides pass appearing,
 * disappearing, back presses and a delayed lazy-load step to the view model, and a static counter
 * tracks open modal pages so the status bar colour can be set. An app-wide orientation event,
 * subscribed in the constructor and removed in Dispose, runs the virtual layout hooks on the main
 * thread.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ZennoVex.Controls.CustomPage;
using ZennoVex.Effects;
using ZennoVex.Extensions;
using ZennoVex.Providers.Analytics;
using ZennoVex.Providers.DeviceInfo;
using ZennoVex.Services.App.Services.Account;
using ZennoVex.Services.Utilities.Debug;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.Styles;
using ZennoVex.Templates.Views;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.Views.BaseViews.Fragments;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Splat;

namespace ZennoVex.Views.BaseViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BasePage : ZennoVexPage, IBaseView, IDisposable
    {
        /// <summary>
        /// Subclasses override this to true to stretch the footer across the full page width and
        /// pin it to the bottom when FooterView is assigned.
        /// </summary>
        protected virtual bool FullWidhtFooter => false;
        /// <summary>
        /// Guards _isDisposed, because IsDisposed is read from the delayed main-thread callback in
        /// OnLoaded and written by Dispose.
        /// </summary>
        private readonly object _lockerIsDisposed = new object();

        /// <summary>
        /// Shared by every BasePage instance, so it counts the modal-mode pages currently on
        /// screen, not the pages of one type.
        /// </summary>
        private static int modalCount;
            
        public BasePage()
        {
            // Registers the concrete page type with the debug object monitor before the XAML is
            // built.
            DebugService.ObjectMonitor.AddObject(GetType());
            InitializeComponent();

            // The event is static, so the app holds a reference to this page until Dispose removes
            // the handler.
            ZennoVexApp.PageOrientationChanged += PageOrientationChanged;
        }

        /// <summary>
        /// Null whenever BindingContext is not a BaseViewModel, including after DisposeContext or
        /// OnPagePaused clear it.
        /// </summary>
        public override ViewModels.BaseViewModels.BaseViewModel ViewModel => BindingContext as ViewModels.BaseViewModels.BaseViewModel;

        bool _isPullToRefreshAvailable;

        /// <summary>
        /// InvalidateContentLayout reads this flag when PageContent is assigned, so set it before
        /// PageContent. Setting it to true also wraps the current stub in a RefreshView, while
        /// setting it back to false unwraps nothing.
        /// </summary>
        public bool IsPullToRefreshAvailable
        {
            get => _isPullToRefreshAvailable;
            set
            {
                _isPullToRefreshAvailable = value;

                if (_isPullToRefreshAvailable)
                    InvalidateStubLayout();

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Read only when PageContent or PopoverView is assigned, to decide whether a safe-area
        /// side padding effect is attached.
        /// </summary>
        public bool HasSidePadding { get; set; } = true;

        /// <summary>
        /// Write-only. True pads MainLayout by 3 and tints it green to mark the impersonation
        /// state. In the landscape tablet detail pane (not master, not full screen) the left edge
        /// gets 0, and otherwise all four sides get 3. False removes the padding and shows
        /// LeftBorder only in that detail-pane case.
        /// </summary>
        public bool IsBorderHighlighted
        {
            set
            {
                // Without a view model the master and full-screen flags cannot be read, so the
                // border is left unchanged.
                if (ViewModel == null)
                    return;

                if (value)
                {
                    if (DeviceService.IsLandscapeTabletMode && !ViewModel.IsMaster && !ViewModel.IsFullScreen)
                        MainLayout.Padding = new Thickness(0, 3, 3, 3);
                    else
                        MainLayout.Padding = new Thickness(3);

                    LeftBorder.IsVisible = false;
                }
                else
                {
                    if (DeviceService.IsLandscapeTabletMode && !ViewModel.IsMaster && !ViewModel.IsFullScreen)
                    {
                        LeftBorder.IsVisible = true;
                    }
                    else
                    {
                        LeftBorder.IsVisible = false;
                    }

                    MainLayout.Padding = new Thickness(0);
                }

                MainLayout.BackgroundColor = value ? (Color)(Application.Current.Resources[ColorStyle.GreenLightColor]) : Color.White;
            }
        }

        public Color LoadingIndicatorColor
        {
            get
            {
                return LoadingIndicator.Color;
            }
            set
            {
                LoadingIndicator.Color = value;
            }
        }

        View _floatView;

        /// <summary>
        /// Null clears and hides FloatLayout. Assigning the same view again does nothing, and a
        /// different view replaces the old content and makes the layout visible.
        /// </summary>
        public View FloatView
        {
            get => _floatView;
            set
            {
                if (value == null)
                {
                    _floatView = null;

                    FloatLayout.Content = null;
                    FloatLayout.IsVisible = false;
                    return;
                }

                if (Equals(_floatView, value))
                    return;

                if (_floatView != null)
                {
                    FloatLayout.Content = null;
                }

                _floatView = value;

                FloatLayout.Content = _floatView;
                FloatLayout.IsVisible = true;
            }
        }

        View _pageStub;

        /// <summary>
        /// Null clears StubLayout but leaves its visibility as it is. A new stub is forced to fill
        /// the whole layout.
        /// </summary>
        public View PageStub
        {
            get => _pageStub;
            set
            {
                if (value == null)
                {
                    _pageStub = null;

                    StubLayout.Content = null;

                    return;
                }

                if (Equals(_pageStub, value))
                    return;

                _pageStub = value;
                _pageStub.VerticalOptions = LayoutOptions.FillAndExpand;
                _pageStub.HorizontalOptions = LayoutOptions.FillAndExpand;

                AbsoluteLayout.SetLayoutFlags(_pageStub, AbsoluteLayoutFlags.All);
                // With AbsoluteLayoutFlags.All the bounds are proportional, so (0, 0, 1, 1) places
                // the stub at the top-left corner at 100% of the width and height.
                AbsoluteLayout.SetLayoutBounds(_pageStub, new Rectangle(0.0, 0.0, 1.0, 1.0));

                StubLayout.Content = _pageStub;
            }
        }

        public View FloatContentView => FloatLayout;

        //FOR VIEW POSITIONING
        View _barView;

        /// <summary>
        /// Null hides BarLayout but keeps its old content. A new bar is shown, and its property
        /// changes keep LoaderView placed below it.
        /// </summary>
        public View BarView
        {
            get => _barView;
            set
            {
                if (value == null)
                {
                    _barView = null;

                    BarLayout.IsVisible = false;

                    return;
                }

                if (Equals(_barView, value))
                    return;

                if (_barView != null)
                {
                    BarLayout.Content = null;
                }

                _barView = value;

                BarLayout.Content = _barView;

                BarLayout.IsVisible = true;

                // Removing the handler before adding it keeps a single subscription if the same
                // view gets here again.
                _barView.PropertyChanged -= BarviewPropertyChanged;
                _barView.PropertyChanged += BarviewPropertyChanged;
            }
        }

        /// <summary>
        /// Moves LoaderView down by the bar's height while the bar is visible. For example, a
        /// visible bar of height 56 gives the loader TranslationY 56, and a hidden bar resets it to
        /// 0.
        /// </summary>
        void BarviewPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == IsVisibleProperty.PropertyName || (e.PropertyName == HeightProperty.PropertyName && LoaderView != null))
            {
                if (_barView.IsVisible)
                    LoaderView.TranslationY = BarView?.Height ?? 0;
                else
                    LoaderView.TranslationY = 0;
            }
        }

        public ContentView HeaderLayoutPublic => HeaderLayout;

        View _headerView;

        /// <summary>
        /// A view that is hidden when assigned counts as no header, so the header layout is cleared
        /// and hidden.
        /// </summary>
        public View HeaderView
        {
            get => _headerView;
            set
            {
                if (value == null || !value.IsVisible)
                {
                    _headerView = null;

                    HeaderLayout.Content = _headerView;
                    HeaderLayout.IsVisible = false;

                    return;
                }

                if (Equals(_headerView, value))
                    return;

                if (_headerView != null)
                {
                    HeaderLayout.Content = null;
                }

                _headerView = value;

                // The header is left out of the accessibility tree, as the page content is, to
                // avoid the keyboard focus issue.
                AutomationProperties.SetIsInAccessibleTree(_headerView, false);

                HeaderLayout.Content = _headerView;
                HeaderLayout.IsVisible = true;
            }
        }

        View _footerView;

        /// <summary>
        /// Null clears and hides FooterLayout. Otherwise the footer replaces any previous one and
        /// the layout is shown.
        /// </summary>
        public View FooterView
        {
            get => _footerView;
            set
            {
                if (value == null)
                {
                    _footerView = null;

                    FooterLayout.Content = null;
                    FooterLayout.IsVisible = false;

                    return;
                }

                if (Equals(_footerView, value))
                    return;

                if (FullWidhtFooter)
                {
                    AbsoluteLayout.SetLayoutFlags(FooterLayout, AbsoluteLayoutFlags.All);
                    // Proportional bounds put the footer at x 0 and y 1 (the bottom edge) at the
                    // full width. A height of -1 is the value AbsoluteLayout.AutoSize uses, so the
                    // height follows the content.
                    AbsoluteLayout.SetLayoutBounds(FooterLayout, new Rectangle(0.0, 1.0, 1.0, -1.0));
                }

                if (_footerView != null)
                {
                    FooterLayout.Content = null;
                }

                _footerView = value;

                FooterLayout.Content = _footerView;
                FooterLayout.IsVisible = true;
            }
        }

        View _footerAboveView;

        /// <summary>
        /// Null clears and hides FooterAboveLayout. A different view replaces the old content and
        /// makes the layout visible.
        /// </summary>
        public View FooterAboveView
        {
            get => _footerAboveView;
            set
            {
                if (value == null)
                {
                    _footerAboveView = null;

                    FooterAboveLayout.Content = null;
                    FooterAboveLayout.IsVisible = false;

                    return;
                }

                if (Equals(_footerAboveView, value))
                    return;

                if (FullWidhtFooter)
                {
                    AbsoluteLayout.SetLayoutFlags(FooterLayout, AbsoluteLayoutFlags.All);
                    AbsoluteLayout.SetLayoutBounds(FooterLayout, new Rectangle(0.0, 1.0, 1.0, -1.0));
                }

                if (_footerAboveView != null)
                {
                    FooterAboveLayout.Content = null;
                }

                _footerAboveView = value;

                FooterAboveLayout.Content = _footerAboveView;
                FooterAboveLayout.IsVisible = true;
            }
        }

        View _pageContent;

        /// <summary>
        /// Reads return the view that is actually shown, which is the RefreshView wrapper when
        /// pull-to-refresh is on, not necessarily the value that was assigned.
        /// </summary>
        public View PageContent
        {
            get => _pageContent;
            set => InvalidateContentLayout(value);
        }

        /// <summary>
        /// Write-only, and each assignment adds another child rather than replacing one. Inserting
        /// at index 0 puts the popover beneath the children already in PopoverLayout.
        /// </summary>
        public View PopoverView
        {
            set
            {
                AbsoluteLayout.SetLayoutFlags(value, AbsoluteLayoutFlags.All);
                AbsoluteLayout.SetLayoutBounds(value, new Rectangle(0.0, 0.0, 1.0, 1.0));
                if (HasSidePadding)
                    value.Effects.Add(new SafeAreaPaddingEffect
                    {
                        IsSidePadding = true,
                        IsTopPadding = false,
                        IsBottomPadding = HasBottomPadding
                    });
                PopoverLayout.Children.Insert(0, value);
            }
        }

        /// <summary>
        /// StubImageSource, NoDataMessage, BarTitle and BarSubTitle are copied into the view model
        /// by InitializeViewModel, and only when they are not empty.
        /// </summary>
        public string StubImageSource
        {
            get;
            set;
        }

        public string NoDataMessage
        {
            get;
            set;
        }

        public string BarTitle
        {
            get;
            set;
        }

        string _barSubTitle;

        public string BarSubTitle
        {
            get => _barSubTitle;
            set
            {
                _barSubTitle = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// None means the page does not override the view model's own bar type in SetPageBar.
        /// </summary>
        public PageBarType PageBar
        {
            get;
            set;
        }

        /// <summary>
        /// Read only when a SafeAreaPaddingEffect is created, so it must be set before PageContent
        /// or PopoverView is assigned.
        /// </summary>
        public bool HasBottomPadding
        {
            get;
            set;
        }

        bool _isDisposed;

        /// <summary>
        /// Hides the base member. It raises PropertyChanged only when the value actually changes.
        /// </summary>
        public new bool IsDisposed
        {
            get
            {
                lock (_lockerIsDisposed)
                {
                    return _isDisposed;
                }
            }
            set
            {
                lock (_lockerIsDisposed)
                {
                    if (_isDisposed != value)
                    {
                        _isDisposed = value;

                        OnPropertyChanged();
                    }
                }
            }
        }

        /// <summary>
        /// InitializeViewModel also runs on every binding context change, so a view model bound
        /// before Initialize is configured twice.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            if (ViewModel != null)
            {
                InitializeViewModel();
            }

        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Raised on each resize so that bindings to IsLandscapePhoneMode are evaluated again
            // after a rotation or window change.
            ViewModel?.OnPropertyChanged(nameof(ViewModel.IsLandscapePhoneMode));
        }

        /// <summary>
        /// Also runs when BindingContext is cleared. In that case InitializeViewModel returns early
        /// and the bar stays hidden.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            InitializeViewModel();
            MainLayout.IsVisible = true;

            if (BarView != null)
            {
                // The bar stays hidden until the delayed step in OnLoaded shows it again.
                BarView.IsVisible = false;
            }
        }

        /// <summary>
        /// Resolved from the Splat locator when the page is constructed, not when it is used.
        /// </summary>
        IDeviceInfoProvider DeviceInfo = Locator.Current.GetService<IDeviceInfoProvider>();

        /// <summary>
        /// DisposeContext must run before IsDisposed is set, because it returns early once the page
        /// is marked disposed. A second Dispose call therefore only unsubscribes and logs.
        /// </summary>
        public override void Dispose()
        {
            Console.WriteLine("[" + GetType().Name + "] Dispose");

            ZennoVexApp.PageOrientationChanged -= PageOrientationChanged;

            DisposeContext();

            IsDisposed = true;
        }

        void DisposeContext()
        {
            if (IsDisposed)
                return;

            // Captured first because BindingContext is cleared before the dispose call, after
            // which ViewModel would return null.
            var viewModel = ViewModel;

            Task.Run(async () =>
            {
                // After a 500 ms delay, the binding context is cleared and the view model disposed
                // on the UI thread, with exceptions reported through TrackError.
                await Task.Delay(500);

                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        BindingContext = null;

                        viewModel?.Dispose();

                        GC.Collect();
                    }
                    catch(Exception e)
                    {
                        e.TrackError();
                    }
                });
            });
        }

        protected override void OnAppearing()
        {
            Console.WriteLine("OnAppearing : " + GetType().Name);

            if (ViewModel != null)
            {
                ViewModel.OnAppearing();
                // Every modal page that appears turns the status bar black and increments the
                // shared counter.
                if (ViewModel.IsModalMode)
                {
                    DeviceInfo.SetStatusBarColor(Color.Black);
                    modalCount++;
                }
            }

            base.OnAppearing();

            Locator.Current.GetService<IAnalyticsProvider>().TrackScreenActivation(GetType().Name);

            IsBorderHighlighted = Locator.Current.GetService<IAccountService>().IsImpersonateMode;
            Device.BeginInvokeOnMainThread(UpdateLayoutOrientation);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if (ViewModel != null)
            {
                if (ViewModel.IsModalMode)
                {
                    // Only the last modal page to leave restores white. With two modals open
                    // (count 2), closing the top one leaves the bar black and the count at 1, and
                    // closing the other sets white and brings the count to 0.
                    if (modalCount==1)
                    {
                        DeviceInfo.SetStatusBarColor(Color.White);
                    }
                    modalCount--;
                }
                ViewModel?.OnDisappearing();
            }
        }

        /// <summary>
        /// Page values override the view model's values only when they are non-empty, so unset XAML
        /// properties keep the view model's defaults. SetPageBar dereferences ViewModel and is safe
        /// here only because of the null check.
        /// </summary>
        void InitializeViewModel()
        {
            if (ViewModel == null)
                return;

            if (!string.IsNullOrEmpty(NoDataMessage))
                ViewModel.NoDataMessage = NoDataMessage;

            if (!string.IsNullOrEmpty(StubImageSource))
                ViewModel.StubImageSource = StubImageSource;

            if (!string.IsNullOrEmpty(BarTitle))
                ViewModel.BarTitle = BarTitle;

            if (!string.IsNullOrEmpty(BarSubTitle))
                ViewModel.BarSubTitle = BarSubTitle;

            SetPageBar();
        }

        /// <summary>
        /// On Android the paused page drops its binding context, which triggers
        /// OnBindingContextChanged with no view model.
        /// </summary>
        public virtual void OnPagePaused()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                BindingContext = null;
            }
        }

        public override void OnLoaded()
        {
            Console.WriteLine("OnLoaded : " + GetType().Name);

            base.OnLoaded();

            // Started runs on a thread-pool thread. After a delay of 1000 ms on Android or 250 ms
            // elsewhere, LazyLoaded and the bar reveal run on the main thread, unless the page was
            // disposed in the meantime.
            Task.Run(async () =>
            {
                ViewModel?.Started();

                if (Device.RuntimePlatform == Device.Android)
                {
                    await Task.Delay(1000);
                }
                else
                {
                    await Task.Delay(250);
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    if (IsDisposed)
                        return;

                    try
                    {
                        LazyLoaded();
                    }
                    catch (Exception e)
                    {
                        e.TrackError();
                    }

                    if (BarView != null)
                    {
                        BarView.IsVisible = true;
                    }
                });
            });
        }

        /// <summary>
        /// Override point for deferred work. An exception thrown here is reported and does not stop
        /// the bar from being shown.
        /// </summary>
        protected virtual void LazyLoaded()
        {

        }

        /// <summary>
        /// Returning true tells the platform the back press was handled, and the view model's back
        /// action then runs asynchronously on the main thread.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (ViewModel != null && ViewModel.IsBackHandled)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ViewModel?.OnBackAction();
                });

                return true;
            }
            else
                return false;
        }


        /// <summary>
        /// The layout hooks run on the main thread, while the border highlight is recalculated at
        /// once on the thread that raised the event.
        /// </summary>
        void PageOrientationChanged(object sender, EventArgs e)
        {
            Console.WriteLine("OrientationChanged : " + GetType().Name);

            Device.BeginInvokeOnMainThread(() =>
            {
                UpdateLayoutOrientation();

                PageOrientationChanged();
            });

            IsBorderHighlighted = Locator.Current.GetService<IAccountService>().IsImpersonateMode;
        }

        public virtual void PageOrientationChanged()
        {

        }

        /// <summary>
        /// Checks phone landscape first, then tablet landscape, and falls back to the common
        /// layout, calling exactly one of the three empty virtual hooks.
        /// </summary>
        public virtual void UpdateLayoutOrientation()
        {
            if (DeviceService.IsLandscapePhoneMode)
                SetLandscapePhoneLayout();
            else if (DeviceService.IsLandscapeTabletMode)
                SetLandscapeTabletLayout();
            else
                SetCommonLayout();
        }

        public virtual void SetCommonLayout()
        {

        }

        public virtual void SetLandscapePhoneLayout()
        {

        }

        public virtual void SetLandscapeTabletLayout()
        {

        }

        /// <summary>
        /// With pull-to-refresh on, the current content is passed to SetupPullToRefresh as the
        /// existing wrapper to reuse, so the equality shortcut applies only when pull-to-refresh is
        /// off.
        /// </summary>
        void InvalidateContentLayout(View pageContent)
        {
            if (pageContent == null)
            {
                ContentLayout.Content = null;

                _pageContent = null;

                return;
            }

            if (IsPullToRefreshAvailable)
            {
                _pageContent = SetupPullToRefresh(pageContent, _pageContent);
            }
            else
            {
                if (Equals(_pageContent, pageContent))
                    return;

                _pageContent = pageContent;
            }

            // A padding effect is added on each assignment that gets this far.
            if (HasSidePadding)
                _pageContent.Effects.Add(new SafeAreaPaddingEffect
                {
                    IsSidePadding = true,
                    IsTopPadding = false,
                    IsBottomPadding = HasBottomPadding
                });


            ///Prevent keyboard focus issue
            AutomationProperties.SetIsInAccessibleTree(_pageContent, false);

            ContentLayout.Content = _pageContent;
        }


        /// <summary>
        /// Runs only when the stub layout holds exactly one child. Passing null for the wrapper
        /// always builds a new RefreshView around the current stub.
        /// </summary>
        void InvalidateStubLayout()
        {
            if (StubLayout.Children.Count != 1)
                return;

            var newView = SetupPullToRefresh(StubLayout.Content, null);

            StubLayout.Content = newView;
        }

        View SetupPullToRefresh(View value, View refreshLayout)
        {
            // An existing RefreshView is reused, with its content replaced when it differs. A new
            // one is built only when none is passed in. Views that scroll on their own
            // (ScrollView, ListView, SfListView) are placed directly, and anything else is wrapped
            // in a ScrollView so the pull gesture has something to scroll.
            if (refreshLayout == null || !Equals(GetRefreshableContent(refreshLayout), value))
            {
                View content;
                if (value is ScrollView scrollView)
                    content = scrollView;
                else if (value is ListView listview)
                    content = listview;
                else if (value is Syncfusion.ListView.XForms.SfListView sfListview)
                    content = sfListview;
                else
                    content = new ScrollView() { Content = value };

                if (refreshLayout == null)
                {
                    refreshLayout = new RefreshView()
                    {
                        RefreshColor = (Color)(Application.Current.Resources[ColorStyle.BlueDarkColor]),
                        Content = content
                    };
                    AutomationProperties.SetIsInAccessibleTree(refreshLayout, false);

                    // The path bindings resolve against the inherited BindingContext, so the view
                    // model is expected to expose RefreshCommand and IsRefreshing.
                    refreshLayout.SetBinding(RefreshView.CommandProperty, "RefreshCommand");
                    refreshLayout.SetBinding(RefreshView.IsRefreshingProperty, "IsRefreshing");
                }
                else if (refreshLayout is RefreshView existingRefreshView)
                {
                    existingRefreshView.Content = content;
                }
            }

            // A wrapper that is passed in but is not a RefreshView is returned unchanged. For
            // example, a ListView that already sits inside the given RefreshView returns that same
            // RefreshView untouched.
            return refreshLayout;
        }

        /// <summary>
        /// Returns null for anything other than a RefreshView, which makes SetupPullToRefresh treat
        /// the content as different.
        /// </summary>
        View GetRefreshableContent(View view)
        {
            if (view is RefreshView refreshView)
                return refreshView.Content;

            return null;
        }

        /// <summary>
        /// A bar type set on the page overrides the view model's, unless it is None. EmptyBar
        /// leaves the current BarView in place, and None removes it.
        /// </summary>
        void SetPageBar()
        {
            if (PageBar != PageBarType.None)
                ViewModel.PageBar = PageBar;

            switch (ViewModel.PageBar)
            {
                case PageBarType.None:
                    BarView = null;
                    break;
                case PageBarType.NavigationBar:
                    BarView = new NavigationBar();
                    break;
                case PageBarType.ModalBar:
                    BarView = new ModalBar();
                    break;
                case PageBarType.PopupBar:
                    BarView = new PopupBar();
                    break;
                case PageBarType.EmptyBar:
                    break;
            }
        }

        /// <summary>
        /// Runs the view model's appearing logic without the page lifecycle, so the modal counter,
        /// analytics and border updates in OnAppearing are skipped.
        /// </summary>
        public void Showing()
        {
            ViewModel?.OnAppearing();
        }

        /// <summary>
        /// A tap or a pan on the page surface closes the popover through the view model.
        /// </summary>
        void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            if (ViewModel != null)
                ViewModel.IsPopoverVisible = false;
        }

        protected virtual void PanGestureRecognizer_OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            if (ViewModel != null)
                ViewModel.IsPopoverVisible = false;
        }
    }
}
