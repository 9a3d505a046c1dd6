/*
 * Builds the store-visit list page in code and binds each piece by name to the page's binding
 * context. A header with two tabs is shown only while IsConductor is true, and the tabs switch
 * views through SelectStoreVisitTabCommand. The Syncfusion list shows StoreVisitSource, loads more
 * items on scroll and passes itself as the load-more parameter. A floating round button runs
 * CreateNewSvCommand, and an overlay popover lists PopupMenuItems while IsMenuPopupVisible holds.
 */
using Syncfusion.ListView.XForms;
using ZennoVex.Controls.ButtonRoundControl;
using ZennoVex.Controls.DrawingControls;
using ZennoVex.Controls.Popovers;
using ZennoVex.Effects;
using ZennoVex.Resources;
using ZennoVex.Services.Navigation;
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.StoreVisits.StoreVisitList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Root(NavigationStack.NotDefined)]
    [Master]
    public partial class StoreVisitListPage : BasePage
    {
        public StoreVisitListPage()
        {

            InitializeComponent();
        }

        private void InitializeComponent()
        {
            BackgroundColor = Color.White;
            BarTitle = AppStrings.StoreVisit;
            NoDataMessage = AppStrings.NoStoreVisitsFound;

            SizeChanged += View_OnSizeChanged;

            IsPullToRefreshAvailable = true;

            var header = new StackLayout
            {
                Spacing = 16,
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = FindStaticResource<Color>("BlueDarkestColor"),
                Padding = new Thickness(0, 0)
            };
            header.SetBinding(IsVisibleProperty, "IsConductor");
            AutomationProperties.SetIsInAccessibleTree(header, false);
            header.Children.Add(CreateTab(AppStrings.MyVisits, "0", null));
            header.Children.Add(CreateTab(AppStrings.AllVisits, "1", FindStaticResource<IValueConverter>("InverseBooleanConverter")));
            HeaderView = header;

            SvListView = new SfListView
            {
                AutomationId = AutomationIds.StoreVisitListContainerId,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None,
                SelectionBackgroundColor = FindStaticResource<Color>("GrayLightColor"),
                BackgroundColor = Color.White,
                IsStickyGroupHeader = false,
                AutoFitMode = AutoFitMode.Height,
                LoadMoreOption = LoadMoreOption.AutoOnScroll,
                GroupHeaderTemplate = new DataTemplate(CreateGroupHeaderView),
                ItemTemplate = new DataTemplate(CreateStoreVisitItemView),
                LoadMoreTemplate = new DataTemplate(CreateLoadMoreView)
            };
            AutomationProperties.SetIsInAccessibleTree(SvListView, false);
            SvListView.SetBinding(SfListView.ItemsSourceProperty, "StoreVisitSource");
            SvListView.SetBinding(SfListView.SelectedItemProperty, "SelectedStoreVisit", BindingMode.OneWay);
            SvListView.PropertyChanged += SvListView_OnPropertyChanged;
            SvListView.SetBinding(SfListView.TapCommandProperty, "SelectSvCommand");
            SvListView.SetBinding(SfListView.LoadMoreCommandProperty, "LoadMoreCommand");
            SvListView.SetBinding(SfListView.LoadMoreCommandParameterProperty, new Binding(".", source: SvListView));
            SvListView.SetBinding(SfListView.IsBusyProperty, "IsStoreVisitUpdating");

            PageContent = SvListView;

            var createButton = new ButtonRound
            {
                AutomationId = AutomationIds.StoreVisitListCreateButtonId,
                Style = FindStaticResource<Style>("BlueButtonStyle"),
                CornerRadius = 25,
                Padding = new Thickness(0),
                ImageSource = "fab_plus.png"
            };
            AutomationProperties.SetName(createButton, AppStrings.CreateNewStorevisit);
            createButton.SetBinding(IsVisibleProperty, "IsCreatingSvAvailable");
            createButton.SetBinding(Button.CommandProperty, "CreateNewSvCommand");
            createButton.SetValue(ViewEffects.HasShadowProperty, true);
            createButton.SetValue(ViewEffects.ShadowColorProperty, Color.Black);
            createButton.SetValue(ViewEffects.ShadowOpacityProperty, 0.5);
            createButton.SetValue(ViewEffects.ShadowSizeProperty, 2d);

            FloatView = createButton;

            var menuItems = new StackLayout
            {
                Padding = new Thickness(0, 16),
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Center
            };
            menuItems.SetBinding(BindableLayout.ItemsSourceProperty, "PopupMenuItems");
            BindableLayout.SetItemTemplate(menuItems, new DataTemplate(CreatePopupMenuItemView));

            PopupMenu = new PopoverOverlay
            {
                AutomationId = AutomationIds.StoreVisitListPopoverMenuId
            };
            PopupMenu.SetValue(PopoverOverlay.PointerPositionProperty, BubblePointerPosition.TopCenter);
            PopupMenu.SetValue(PopoverOverlay.CornerRadiusProperty, 6d);
            AbsoluteLayout.SetLayoutBounds(PopupMenu, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(PopupMenu, AbsoluteLayoutFlags.All);
            PopupMenu.SetBinding(PopoverOverlay.IsShownProperty, "IsMenuPopupVisible");
            PopupMenu.SetValue(PopoverOverlay.PopoverContentProperty, new ScrollView { Content = menuItems });

            var popoverLayout = new AbsoluteLayout();
            popoverLayout.Children.Add(PopupMenu);

            PopoverView = popoverLayout;
        }

        private StackLayout CreateTab(string title, string tabIndex, IValueConverter indicatorConverter)
        {
            var tab = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 10, 0, 0),
                MinimumHeightRequest = 50
            };
            AutomationProperties.SetIsInAccessibleTree(tab, false);

            var tap = new TapGestureRecognizer { CommandParameter = tabIndex, NumberOfTapsRequired = 1 };
            tap.SetBinding(TapGestureRecognizer.CommandProperty, "SelectStoreVisitTabCommand");
            tab.GestureRecognizers.Add(tap);
            // Both tabs carry the same two swipes, so a right swipe on either tab selects "0" and
            // a left swipe selects "1".
            tab.GestureRecognizers.Add(CreateSwipe(SwipeDirection.Right, "0"));
            tab.GestureRecognizers.Add(CreateSwipe(SwipeDirection.Left, "1"));

            var label = new Label
            {
                Text = title,
                Style = FindStaticResource<Style>("LightMediumSemiboldStyle"),
                HorizontalTextAlignment = TextAlignment.Center,
                InputTransparent = true,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            AutomationProperties.SetIsInAccessibleTree(label, true);
            tab.Children.Add(label);

            var indicator = new BoxView
            {
                HeightRequest = 5,
                BackgroundColor = FindStaticResource<Color>("BlueBrightColor")
            };
            // The first tab passes no converter and the second passes an inverting one, so exactly
            // one indicator shows: the first when IsMyVisitSelected is true, the second when it is
            // false.
            indicator.SetBinding(IsVisibleProperty, new Binding("IsMyVisitSelected", converter: indicatorConverter));
            tab.Children.Add(indicator);

            return tab;
        }

        private static SwipeGestureRecognizer CreateSwipe(SwipeDirection direction, string tabIndex)
        {
            var swipe = new SwipeGestureRecognizer { Direction = direction, CommandParameter = tabIndex };
            swipe.SetBinding(SwipeGestureRecognizer.CommandProperty, "SelectStoreVisitTabCommand");
            return swipe;
        }

        private static T FindStaticResource<T>(string key)
        {
            // The cast fails at runtime if the stored value is not a T; reading a Color key as a
            // Style, for example, throws InvalidCastException.
            return (T)Application.Current.Resources[key];
        }
    }
}
