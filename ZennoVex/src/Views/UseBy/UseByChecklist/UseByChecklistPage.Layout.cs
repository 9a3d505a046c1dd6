/*
 * Builds the use-by checklist page entirely in code: a header showing the current category's
 * progress, a grouped product list, a footer for moving between categories, and an overlay holding
 * the action, sorting, calendar and categories popovers. Controls bind by property path to the
 * binding context, and those that handlers need are kept in fields. Resources resolve page first,
 * then application.
 */
using System.Linq;
using Newtonsoft.Json;
using Syncfusion.ListView.XForms;
using ZennoVex.Resources;
using ZennoVex.Helpers;
using ZennoVex.Services.Navigation;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.UI.Views;
using ZennoVex.Controls.ButtonRoundControl;
using ZennoVex.Controls.CircleGraph;
using ZennoVex.Controls.DrawingControls;
using ZennoVex.Controls.MenuListControl;
using ZennoVex.Controls.Popovers;
using ZennoVex.Controls.ScaledCachedImage;
using ZennoVex.Controls.StackListControl;

namespace ZennoVex.Views.UseBy.UseByChecklist
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UseByChecklistPage : BasePage
    {
        /// <summary>
        /// Fields hold the controls built in InitializeComponent so event handlers elsewhere in the
        /// class can reach them; they stay null until it has run.
        /// </summary>
        private UseByChecklistPage ChecklistPage;
        private SfListView UseByChecklistPageListView;
        private ButtonRound CategoriesMenuBtn;
        private PopoverOverlay ActionPopover;
        private StackListView ActionPopoverStack;
        private PopoverOverlay SortingPopover;
        /// <summary>
        /// Checked icons of the two sort rows. They start hidden and sit over the unchecked icons
        /// in the same bounds.
        /// </summary>
        private ScaledCachedImage SortNamePopupImg;
        private ScaledCachedImage SortCodePopupImg;
        private EnterDatePopup CalendarPopup;

        public UseByChecklistPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Looks in the page's own resources first, then the application's; a key found in neither
        /// throws, and a value of another type fails the cast.
        /// </summary>
        private T FindStaticResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                // For a value type such as Color, this unboxing cast needs the stored value to be
                // exactly that type.
                return (T)value;
            }

            return (T)Application.Current.Resources[key];
        }

        /// <summary>
        /// Builds the page in code; the constructor calls this instead of loading markup. Each
        /// template loader gets its template, list and this page through parentValues after the
        /// DataTemplate exists, since the template must refer to the loader.
        /// </summary>
        private void InitializeComponent()
        {
            ChecklistPage = this;
            IsPullToRefreshAvailable = true;
            HasBottomPadding = true;

            // Header
            var headerGrid = new Grid
            {
                Padding = new Thickness(16),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = 36 },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = 44 },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            AbsoluteLayout.SetLayoutFlags(headerGrid, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(headerGrid, new Rectangle(0, 0, 1, 1));

            var percentLabel = new Label
            {
                AutomationId = AutomationIds.UseByChecklistCategoryPercentLabelId,
                Style = FindStaticResource<Style>("GreenLightNormalSemiboldStyle"),
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(percentLabel, 0);
            Grid.SetRow(percentLabel, 1);
            percentLabel.SetBinding(Label.TextProperty, new Binding("CurrentCategory.PercentCompleted", converter: FindStaticResource<IValueConverter>("PercentFormatConverter")));
            headerGrid.Children.Add(percentLabel);

            var separator = new BoxView
            {
                WidthRequest = 1,
                Color = FindStaticResource<Color>("GrayLightColor"),
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(separator, 1);
            Grid.SetRow(separator, 0);
            Grid.SetRowSpan(separator, 2);
            headerGrid.Children.Add(separator);

            var categoryInfoStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(categoryInfoStack, 2);
            Grid.SetRow(categoryInfoStack, 0);
            Grid.SetRowSpan(categoryInfoStack, 2);

            var categoryNameLabel = new Label
            {
                AutomationId = AutomationIds.UseByChecklistCategoryNameLabelId,
                Style = FindStaticResource<Style>("BlueDeepDarkLargeSemiboldStyle")
            };
            categoryNameLabel.SetBinding(Label.TextProperty, "CurrentCategory.Name");
            categoryInfoStack.Children.Add(categoryNameLabel);

            var categoryDetailLabel = new Label
            {
                AutomationId = AutomationIds.UseByChecklistCategoryDetailLabelId,
                Style = FindStaticResource<Style>("GreySmallStyle"),
                VerticalTextAlignment = TextAlignment.Center
            };
            categoryDetailLabel.SetBinding(Label.TextProperty, "CurrentCategory.RemainingDetail");
            categoryInfoStack.Children.Add(categoryDetailLabel);
            headerGrid.Children.Add(categoryInfoStack);

            var percentGraph = new CircleGraphControl
            {
                WidthRequest = 44,
                AutomationId = AutomationIds.UseByChecklistCategoryPercentGraphId
            };
            Grid.SetColumn(percentGraph, 0);
            Grid.SetRow(percentGraph, 0);
            percentGraph.SetValue(CircleGraphControl.RadiusProperty, 22d);
            percentGraph.SetValue(CircleGraphControl.BorderWidthProperty, 12d);
            percentGraph.SetBinding(CircleGraphControl.PercentageProperty, "CurrentCategory.PercentCompleted");
            percentGraph.BackgroundShapeColor = FindStaticResource<Color>("GrayLightColor");
            percentGraph.GraphShapeColor = FindStaticResource<Color>("GreenColor");
            headerGrid.Children.Add(percentGraph);

            HeaderView = headerGrid;

            // Product list
            var listView = new SfListView
            {
                AutomationId = AutomationIds.UseByChecklistProductListId,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None,
                SelectionBackgroundColor = FindStaticResource<Color>("GrayLightColor"),
                BackgroundColor = Color.White,
                IsStickyGroupHeader = true,
                FooterSize = 48,
                GroupHeaderSize = 76,
                ItemSize = new OnIdiom<double> { Phone = 116, Tablet = 78 }
            };
            UseByChecklistPageListView = listView;
            AutomationProperties.SetIsInAccessibleTree(listView, false);
            listView.SetValue(Layout.PaddingProperty, new Thickness(16));
            listView.SetBinding(SfListView.ItemsSourceProperty, "ProductsList");
            listView.SelectionChanged += ListView_OnSelectionChanged;

            var groupHeaderTemplateLoader = new GroupHeaderTemplateLoader { root = this };
            var groupHeaderTemplate = new DataTemplate(groupHeaderTemplateLoader.LoadDataTemplate);
            groupHeaderTemplateLoader.parentValues = new object[] { groupHeaderTemplate, listView, this };
            listView.GroupHeaderTemplate = groupHeaderTemplate;

            var productItemTemplateLoader = new ProductItemTemplateLoader { root = this };
            var productItemTemplate = new DataTemplate(productItemTemplateLoader.LoadDataTemplate);
            productItemTemplateLoader.parentValues = new object[] { productItemTemplate, listView, this };
            listView.ItemTemplate = productItemTemplate;

            var footerTemplateLoader = new FooterTemplateLoader { root = this };
            var footerTemplate = new DataTemplate(footerTemplateLoader.LoadDataTemplate);
            footerTemplateLoader.parentValues = new object[] { footerTemplate, listView, this };
            listView.FooterTemplate = footerTemplate;

            PageContent = listView;

            // Footer
            var footerGrid = new Grid
            {
                Margin = new Thickness(0, 0, 0, 16),
                Padding = new Thickness(16, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            var previousCategoryButton = new ButtonRound
            {
                AutomationId = AutomationIds.UseByChecklistPreviousCategoryButtonId,
                HorizontalOptions = LayoutOptions.End,
                FontSize = 14,
                Style = FindStaticResource<Style>("BlueButtonStyle")
            };
            Grid.SetColumn(previousCategoryButton, 0);
            previousCategoryButton.SetValue(ButtonRound.IsRoundedRightCornersProperty, false);
            previousCategoryButton.SetBinding(Button.TextProperty, "PrevCategoryName");
            previousCategoryButton.SetBinding(VisualElement.IsVisibleProperty, "IsPrevCategoryAvailable");
            previousCategoryButton.SetBinding(Button.CommandProperty, "MoveToPrevCategoryCommand");
            footerGrid.Children.Add(previousCategoryButton);

            var categoriesMenuButton = new ButtonRound
            {
                AutomationId = AutomationIds.UseByChecklistCategoriesListButtonId,
                Padding = new Thickness(25, 0),
                ImageSource = "use_by_more.png",
                HorizontalOptions = LayoutOptions.Center,
                CornerRadius = 0,
                BackgroundColor = Color.White,
                Style = FindStaticResource<Style>("TransparentGreenButtonStyle")
            };
            CategoriesMenuBtn = categoriesMenuButton;
            Grid.SetColumn(categoriesMenuButton, 1);
            categoriesMenuButton.SetBinding(VisualElement.IsVisibleProperty, "IsCategoryListAvailable");
            categoriesMenuButton.Clicked += CategoriesMenuBtn_OnClicked;
            categoriesMenuButton.SetBinding(Button.CommandProperty, "ToggleCategoryPopover");
            footerGrid.Children.Add(categoriesMenuButton);

            var nextCategoryButton = new ButtonRound
            {
                AutomationId = AutomationIds.UseByChecklistNextCategoryButtonId,
                ContentLayout = new Button.ButtonContentLayout(Button.ButtonContentLayout.ImagePosition.Right, 10),
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14,
                Style = FindStaticResource<Style>("BlueButtonStyle")
            };
            Grid.SetColumn(nextCategoryButton, 2);
            nextCategoryButton.SetValue(ButtonRound.IsRoundedLeftCornersProperty, false);
            nextCategoryButton.SetBinding(Button.TextProperty, "NextCategoryName");
            nextCategoryButton.SetBinding(VisualElement.IsVisibleProperty, "IsNextCategoryAvailable");
            nextCategoryButton.SetBinding(Button.CommandProperty, "MoveToNextCategoryCommand");
            footerGrid.Children.Add(nextCategoryButton);

            FooterView = footerGrid;

            // Popovers
            var popoverLayout = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            popoverLayout.SetBinding(VisualElement.IsVisibleProperty, "IsPopoverVisible");
            AbsoluteLayout.SetLayoutFlags(popoverLayout, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(popoverLayout, new Rectangle(0, 0, 1, 1));

            var actionPopover = new PopoverOverlay();
            ActionPopover = actionPopover;
            actionPopover.SetValue(PopoverOverlay.PointerPositionProperty, BubblePointerPosition.TopRight);
            actionPopover.SetBinding(PopoverOverlay.IsShownProperty, "IsActionPopoverVisible");
            actionPopover.SetValue(PopoverOverlay.CornerRadiusProperty, 6d);
            actionPopover.SetValue(PopoverOverlay.OverlappingProperty, 4d);

            var actionPopoverStack = new StackListView
            {
                Padding = new Thickness(12, 6),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                AutomationId = AutomationIds.UseByChecklistSecondaryActionsPopoverId,
                BackgroundColor = Color.Transparent
            };
            ActionPopoverStack = actionPopoverStack;
            actionPopoverStack.SetBinding(StackListView.ItemsSourceProperty, "SecondaryActions");
            actionPopoverStack.ItemTapped += ActionPopoverList_OnItemTapped;

            var actionItemTemplateLoader = new ActionItemTemplateLoader { root = this };
            var actionItemTemplate = new DataTemplate(actionItemTemplateLoader.LoadDataTemplate);
            actionItemTemplateLoader.parentValues = new object[] { actionItemTemplate, actionPopoverStack, actionPopover, popoverLayout, this };
            actionPopoverStack.SetValue(StackListView.ItemTemplateProperty, actionItemTemplate);

            actionPopover.SetValue(PopoverOverlay.PopoverContentProperty, actionPopoverStack);
            popoverLayout.Children.Add(actionPopover);

            var sortingPopover = new PopoverOverlay
            {
                AutomationId = AutomationIds.UseByChecklistSortingPopoverId
            };
            SortingPopover = sortingPopover;
            sortingPopover.SetValue(PopoverOverlay.PointerPositionProperty, BubblePointerPosition.TopRight);
            sortingPopover.SetValue(PopoverOverlay.CornerRadiusProperty, 6d);
            sortingPopover.SetValue(PopoverOverlay.OverlappingProperty, 4d);
            sortingPopover.SetBinding(PopoverOverlay.IsShownProperty, "IsSortingPopoverVisible");

            var sortingStack = new StackLayout
            {
                Spacing = 20,
                Padding = new Thickness(13)
            };

            var sortByNameLayout = new AbsoluteLayout
            {
                HeightRequest = 26
            };
            var sortByNameTap = new TapGestureRecognizer();
            sortByNameTap.Tapped += SortByNamePopup_OnTapped;
            sortByNameLayout.GestureRecognizers.Add(sortByNameTap);

            var sortNameUncheckedImage = new ScaledCachedImage
            {
                Source = "priority_select_unchecked.png",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                AutomationId = AutomationIds.UseByChecklistSortingNameUnCheckedIconId
            };
            AbsoluteLayout.SetLayoutBounds(sortNameUncheckedImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(sortNameUncheckedImage, AbsoluteLayoutFlags.All);
            sortByNameLayout.Children.Add(sortNameUncheckedImage);

            var sortNameCheckedImage = new ScaledCachedImage
            {
                AutomationId = AutomationIds.UseByChecklistSortingNameCheckedIconId,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Source = "priority_select_checked.png",
                IsVisible = false
            };
            SortNamePopupImg = sortNameCheckedImage;
            AbsoluteLayout.SetLayoutBounds(sortNameCheckedImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(sortNameCheckedImage, AbsoluteLayoutFlags.All);
            sortByNameLayout.Children.Add(sortNameCheckedImage);

            var sortNameLabel = new Label
            {
                AutomationId = AutomationIds.UseByChecklistSortingNameLabelId,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Text = AppStrings.ProductName,
                Style = FindStaticResource<Style>("LightNormalStyle")
            };
            AbsoluteLayout.SetLayoutBounds(sortNameLabel, new Rectangle(34, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(sortNameLabel, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.SizeProportional);
            sortByNameLayout.Children.Add(sortNameLabel);
            sortingStack.Children.Add(sortByNameLayout);

            var sortByCodeLayout = new AbsoluteLayout
            {
                HeightRequest = 26
            };
            var sortByCodeTap = new TapGestureRecognizer();
            sortByCodeTap.Tapped += SortByCodePopup_OnTapped;
            sortByCodeLayout.GestureRecognizers.Add(sortByCodeTap);

            var sortCodeUncheckedImage = new ScaledCachedImage
            {
                AutomationId = AutomationIds.UseByChecklistSortingCodeUnCheckedIconId,
                Source = "priority_select_unchecked.png",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            AbsoluteLayout.SetLayoutBounds(sortCodeUncheckedImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(sortCodeUncheckedImage, AbsoluteLayoutFlags.All);
            sortByCodeLayout.Children.Add(sortCodeUncheckedImage);

            var sortCodeCheckedImage = new ScaledCachedImage
            {
                AutomationId = AutomationIds.UseByChecklistSortingCodeCheckedIconId,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Source = "priority_select_checked.png",
                IsVisible = false
            };
            SortCodePopupImg = sortCodeCheckedImage;
            AbsoluteLayout.SetLayoutBounds(sortCodeCheckedImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(sortCodeCheckedImage, AbsoluteLayoutFlags.All);
            sortByCodeLayout.Children.Add(sortCodeCheckedImage);

            var sortCodeLabel = new Label
            {
                AutomationId = AutomationIds.UseByChecklistSortingCodeLabelId,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Text = AppStrings.ProductCode,
                Style = FindStaticResource<Style>("LightNormalStyle")
            };
            AbsoluteLayout.SetLayoutBounds(sortCodeLabel, new Rectangle(34, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(sortCodeLabel, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.SizeProportional);
            sortByCodeLayout.Children.Add(sortCodeLabel);
            sortingStack.Children.Add(sortByCodeLayout);

            sortingPopover.SetValue(PopoverOverlay.PopoverContentProperty, sortingStack);
            popoverLayout.Children.Add(sortingPopover);

            var calendarPopup = new EnterDatePopup();
            CalendarPopup = calendarPopup;
            popoverLayout.Children.Add(calendarPopup);

            var categoriesOverlay = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = FindStaticResource<Color>("ShadowTransparentColor")
            };
            AbsoluteLayout.SetLayoutBounds(categoriesOverlay, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(categoriesOverlay, AbsoluteLayoutFlags.All);
            categoriesOverlay.SetBinding(VisualElement.IsVisibleProperty, "IsCategoriesPopoverVisible");

            var backgroundTap = new TapGestureRecognizer();
            backgroundTap.SetBinding(TapGestureRecognizer.CommandProperty, "PopupBackgroundTapCommand");
            categoriesOverlay.GestureRecognizers.Add(backgroundTap);

            var backgroundSwipe = new SwipeGestureRecognizer();
            backgroundSwipe.SetBinding(SwipeGestureRecognizer.CommandProperty, "PopupBackgroundTapCommand");
            categoriesOverlay.GestureRecognizers.Add(backgroundSwipe);

            var categoriesStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(16, 0)
            };
            AbsoluteLayout.SetLayoutFlags(categoriesStack, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(categoriesStack, new Rectangle(0, 0, 1, 1));

            var categoriesMenu = new MenuList
            {
                VerticalOptions = LayoutOptions.End,
                AutomationId = AutomationIds.UseByChecklistCategoriesMenuPopupId
            };
            categoriesMenu.SetValue(MenuList.TopPaddingProperty, 100d);
            categoriesMenu.SetValue(MenuList.BottomPaddingProperty, 84d);
            categoriesMenu.SetValue(MenuList.ItemSpaceProperty, 14d);
            categoriesMenu.SetBinding(MenuList.ItemsSourceProperty, "CategoriesList");
            categoriesMenu.SetBinding(MenuList.IsOpenedProperty, "IsCategoriesPopoverVisible");

            var categoryItemTemplateLoader = new CategoryItemTemplateLoader { root = this };
            var categoryItemTemplate = new DataTemplate(categoryItemTemplateLoader.LoadDataTemplate);
            categoryItemTemplateLoader.parentValues = new object[] { categoryItemTemplate, categoriesMenu, categoriesStack, categoriesOverlay, popoverLayout, this };
            categoriesMenu.SetValue(MenuList.ItemTemplateProperty, categoryItemTemplate);

            categoriesStack.Children.Add(categoriesMenu);
            categoriesOverlay.Children.Add(categoriesStack);
            popoverLayout.Children.Add(categoriesOverlay);

            PopoverView = popoverLayout;
        }
    }
}
