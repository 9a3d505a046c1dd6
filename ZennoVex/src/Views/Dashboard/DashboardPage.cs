/*
 * Builds the dashboard page entirely in code and binds every part to view-model properties. A
 * four-row grid holds the board area, the back panel, the search bar and a detail area. The board
 * area is a platform-specific carousel with tabs in portrait, and a section list beside a board
 * list on phones in landscape. The detail area stacks empty-state and loading views over one
 * shared content view. Item templates come from factory methods that build a new view for each
 * item. A floating new-task button and a popover layer are attached. When a DashboardViewModel
 * becomes the context, its subtask requests fill the subtasks popup.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using FFImageLoading.Forms;
using Syncfusion.SfCarousel.XForms;
using ZennoVex.Controls.ButtonRoundControl;
using ZennoVex.Controls.DrawingControls;
using ZennoVex.Controls.Popovers;
using ZennoVex.Controls.ScaledCachedImage;
using ZennoVex.Converters;
using ZennoVex.Effects;
using ZennoVex.Extensions;
using ZennoVex.Models.Tasks.Subtasks;
using ZennoVex.Resources;
using ZennoVex.Services;
using ZennoVex.Services.Navigation;
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.Templates.Views;
using ZennoVex.TriggerActions;
using ZennoVex.ViewModels.Dashboard;
using ZennoVex.Views.BaseViews;
using ZennoVex.Views.Dashboard.Boards;
using ZennoVex.Views.Tasks.TaskList;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Dashboard
{
    public partial class DashboardPage : BasePage
    {
        /// <summary>
        /// Assigned once in InitializeComponent; MainGrid also becomes the page content, and the
        /// popup fields sit inside the popover layer.
        /// </summary>
        private Grid MainGrid;
        private StackLayout BoardView;
        private ContentView BoardContentView;
        private StackLayout TitlePhoneLandscape;
        private AbsoluteLayout BoardViewLandscapePhone;
        private ContentView DetailContentView;
        private PopoverOverlay PopupMenu;
        private SubtasksPopup subtasksDashboardPopup;
        private StackLayout DashboardSectionLayout;

        public event EventHandler<GenericEventArgs<bool>> OnFirstBoardLoaded;

        /// <summary>
        /// Builds the page in code; "carouselBoardTemplate" must be in Resources before
        /// FindResource is used below.
        /// </summary>
        private void InitializeComponent()
        {
            var carouselBoardTemplate = new DataTemplate(LoadCarouselBoardTemplate);
            Resources = new ResourceDictionary { { "carouselBoardTemplate", carouselBoardTemplate } };

            var inverseBooleanConverter = (IValueConverter)FindResource("InverseBooleanConverter");

            MainGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                BackgroundColor = (Color)FindResource("BlueDarkestColor"),
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            AutomationProperties.SetIsInAccessibleTree(MainGrid, false);

            // Board carousel and board tabs (portrait / tablet)
            BoardView = new StackLayout
            {
                Spacing = 0,
                BackgroundColor = (Color)FindResource("BlueDarkestColor"),
                Padding = new Thickness(20, 32)
            };
            AutomationProperties.SetIsInAccessibleTree(BoardView, false);
            BoardView.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLandscapePhoneMode", converter: inverseBooleanConverter));
            BoardView.SizeChanged += BoardView_OnSizeChanged;
            Grid.SetRow(BoardView, 0);
            Grid.SetColumn(BoardView, 1);

            var androidBoardCarousel = new Xamarin.Forms.CarouselView
            {
                HeightRequest = 170,
                IsScrollAnimated = true,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                Loop = false,
                ItemTemplate = carouselBoardTemplate
            };
            AutomationProperties.SetIsInAccessibleTree(androidBoardCarousel, false);
            androidBoardCarousel.SetBinding(Xamarin.Forms.CarouselView.PositionProperty, new Binding("CurrentBoardIndex", BindingMode.TwoWay));
            androidBoardCarousel.SetBinding(ItemsView.ItemsSourceProperty, "BoardList");

            var iosBoardCarousel = new SfCarousel
            {
                AutomationId = "DashboardBoard_Test",
                HeightRequest = 170,
                ItemHeight = 170,
                ItemWidth = 2000,
                Offset = 500f,
                Duration = 500,
                RotationAngle = 0,
                ItemTemplate = carouselBoardTemplate
            };
            AutomationProperties.SetIsInAccessibleTree(iosBoardCarousel, false);
            iosBoardCarousel.SetBinding(SfCarousel.ItemsSourceProperty, "BoardList");
            iosBoardCarousel.SetBinding(SfCarousel.SelectedIndexProperty, new Binding("CurrentBoardIndex", BindingMode.TwoWay));

            BoardContentView = new ContentView
            {
                Content = Device.RuntimePlatform == Device.Android
                    ? (View)androidBoardCarousel
                    : Device.RuntimePlatform == Device.iOS ? iosBoardCarousel : null
            };
            BoardView.Children.Add(BoardContentView);

            var boardTabs = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                AutomationId = AutomationIds.DashboardBoardListViewId,
                Spacing = 16
            };
            AutomationProperties.SetIsInAccessibleTree(boardTabs, false);
            boardTabs.SetBinding(BindableLayout.ItemsSourceProperty, "BoardList");
            BindableLayout.SetItemTemplate(boardTabs, new DataTemplate(LoadBoardTabTemplate));
            BoardView.Children.Add(boardTabs);
            MainGrid.Children.Add(BoardView);

            // Stub shown while there are no boards
            var stubBoardImage = new ScaledCachedImage
            {
                AutomationId = AutomationIds.DashboardStubBoardViewId,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Source = "splash_logo.png"
            };
            AutomationProperties.SetIsInAccessibleTree(stubBoardImage, false);
            Grid.SetRow(stubBoardImage, 0);
            Grid.SetColumn(stubBoardImage, 1);
            stubBoardImage.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: BoardView));
            stubBoardImage.SetBinding(VisualElement.IsVisibleProperty, "IsStubBoardVisible");
            MainGrid.Children.Add(stubBoardImage);

            // Board title for phones in landscape
            TitlePhoneLandscape = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(16)
            };
            Grid.SetRow(TitlePhoneLandscape, 0);
            Grid.SetColumn(TitlePhoneLandscape, 1);
            TitlePhoneLandscape.SetBinding(AutomationProperties.IsInAccessibleTreeProperty, "IsLandscapePhoneMode");
            TitlePhoneLandscape.SetBinding(VisualElement.IsVisibleProperty, "IsLandscapePhoneMode");

            var titleTapGesture = new TapGestureRecognizer();
            titleTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "CurrentBoard.MenuToggleCommand");
            titleTapGesture.Tapped += TapGestureRecognizer_OnTapped;
            TitlePhoneLandscape.GestureRecognizers.Add(titleTapGesture);

            var landscapeTitleLabel = new Label
            {
                AutomationId = AutomationIds.DashboardLandscapeTitleLabelId,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = (Style)FindResource("BlueBrightLargeSemiboldStyle")
            };
            landscapeTitleLabel.SetBinding(Label.TextProperty, "CurrentBoard.Title");
            TitlePhoneLandscape.Children.Add(landscapeTitleLabel);

            var viewSelectorImage = new ScaledCachedImage
            {
                Source = "dashboard_kb_menu.png",
                InputTransparent = true
            };
            viewSelectorImage.SetBinding(VisualElement.IsVisibleProperty, "CurrentBoard.IsViewSelectorAvailable");
            TitlePhoneLandscape.Children.Add(viewSelectorImage);
            MainGrid.Children.Add(TitlePhoneLandscape);

            // Sections of the current board for phones in landscape
            BoardViewLandscapePhone = new AbsoluteLayout();
            BoardViewLandscapePhone.SizeChanged += BoardView_OnSizeChanged;
            Grid.SetColumn(BoardViewLandscapePhone, 0);
            Grid.SetRow(BoardViewLandscapePhone, 0);
            Grid.SetRowSpan(BoardViewLandscapePhone, 4);
            BoardViewLandscapePhone.SetBinding(VisualElement.IsVisibleProperty, "IsLandscapePhoneMode");

            var sectionScroll = new ScrollView
            {
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(16)
            };
            AbsoluteLayout.SetLayoutFlags(sectionScroll, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(sectionScroll, new Rectangle(0, 0, 1, 1));

            var sectionList = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 0
            };
            sectionList.SetBinding(VisualElement.IsVisibleProperty, new Binding("CurrentBoard.IsLoading", converter: inverseBooleanConverter));
            sectionList.SetBinding(BindableLayout.ItemsSourceProperty, "CurrentBoard.SectionList");
            BindableLayout.SetItemTemplate(sectionList, new DataTemplate(LoadSectionTemplate));
            sectionScroll.Content = sectionList;
            BoardViewLandscapePhone.Children.Add(sectionScroll);

            var boardLoadingIndicator = new ActivityIndicator
            {
                Color = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            AbsoluteLayout.SetLayoutFlags(boardLoadingIndicator, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(boardLoadingIndicator, new Rectangle(0, 0, 1, 1));
            boardLoadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "CurrentBoard.IsLoading");
            boardLoadingIndicator.SetBinding(VisualElement.IsVisibleProperty, "CurrentBoard.IsLoading");
            BoardViewLandscapePhone.Children.Add(boardLoadingIndicator);
            MainGrid.Children.Add(BoardViewLandscapePhone);

            // Board list for phones in landscape
            var landscapeBoardScroll = new ScrollView
            {
                Padding = new Thickness(16),
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never
            };
            Grid.SetColumn(landscapeBoardScroll, 2);
            Grid.SetRow(landscapeBoardScroll, 0);
            Grid.SetRowSpan(landscapeBoardScroll, 4);
            landscapeBoardScroll.SetBinding(VisualElement.IsVisibleProperty, "IsLandscapePhoneMode");

            var landscapeBoardList = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center,
                Spacing = 16
            };
            landscapeBoardList.SetBinding(BindableLayout.ItemsSourceProperty, "BoardList");
            BindableLayout.SetItemTemplate(landscapeBoardList, new DataTemplate(LoadLandscapeBoardTemplate));
            landscapeBoardScroll.Content = landscapeBoardList;
            MainGrid.Children.Add(landscapeBoardScroll);

            // Back panel
            var backPanel = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)FindResource("BlueDeepDarkColor"),
                Spacing = 0
            };
            Grid.SetRow(backPanel, 1);
            Grid.SetColumn(backPanel, 1);
            backPanel.SetBinding(VisualElement.IsVisibleProperty, "IsBackPanelVisible");

            var backPanelTapGesture = new TapGestureRecognizer();
            backPanelTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "BackPanelTapCommand");
            backPanel.GestureRecognizers.Add(backPanelTapGesture);

            backPanel.Children.Add(new ScaledCachedImage
            {
                Margin = new Thickness(16),
                Source = "subnav_bar_back.png",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            });

            var backPanelLabel = new Label
            {
                Text = AppStrings.BackToYourDepartments,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = (Style)FindResource("LightMediumStyle")
            };
            AutomationProperties.SetIsInAccessibleTree(backPanelLabel, false);
            backPanel.Children.Add(backPanelLabel);
            MainGrid.Children.Add(backPanel);

            // Search
            var searchView = new SearchView
            {
                AutomationId = AutomationIds.DashboardSearchViewId,
                BackgroundColor = (Color)FindResource("GrayLightColor")
            };
            Grid.SetRow(searchView, 2);
            Grid.SetColumn(searchView, 1);
            AutomationProperties.SetIsInAccessibleTree(searchView, false);
            searchView.SetBinding(SearchView.TextProperty, "SearchTerm");
            searchView.SetBinding(SearchView.SearchCommandProperty, "SearchTapCommand");
            searchView.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsInitializing", converter: inverseBooleanConverter));
            searchView.SetBinding(VisualElement.IsVisibleProperty, "IsSearchPanelVisible");
            MainGrid.Children.Add(searchView);

            // Detail area
            var detailLayout = new AbsoluteLayout { BackgroundColor = Color.White };
            Grid.SetRow(detailLayout, 3);
            Grid.SetColumn(detailLayout, 1);

            DetailContentView = new ContentView();
            AutomationProperties.SetIsInAccessibleTree(DetailContentView, false);
            AbsoluteLayout.SetLayoutBounds(DetailContentView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(DetailContentView, AbsoluteLayoutFlags.All);
            detailLayout.Children.Add(DetailContentView);

            var emptyTaskView = new EmptyTaskView { AutomationId = AutomationIds.DashboardTaskContainerId };
            AbsoluteLayout.SetLayoutBounds(emptyTaskView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(emptyTaskView, AbsoluteLayoutFlags.All);
            emptyTaskView.SetBinding(VisualElement.IsVisibleProperty, "IsTaskEmptyVisible");
            detailLayout.Children.Add(emptyTaskView);

            var emptyToolView = new EmptyTaskView { AutomationId = AutomationIds.DashboardToolContainerId };
            AbsoluteLayout.SetLayoutBounds(emptyToolView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(emptyToolView, AbsoluteLayoutFlags.All);
            emptyToolView.SetBinding(VisualElement.IsVisibleProperty, "IsToolEmptyVisible");
            detailLayout.Children.Add(emptyToolView);

            var emptyKbView = new EmptyKbView { AutomationId = AutomationIds.DashboardEmptyKbContainerId };
            AbsoluteLayout.SetLayoutBounds(emptyKbView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(emptyKbView, AbsoluteLayoutFlags.All);
            emptyKbView.SetBinding(VisualElement.IsVisibleProperty, "IsKbEmptyVisible");
            detailLayout.Children.Add(emptyKbView);

            var listLoadingPanel = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White
            };
            AbsoluteLayout.SetLayoutFlags(listLoadingPanel, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(listLoadingPanel, new Rectangle(0, 0, 1, 1));
            AutomationProperties.SetIsInAccessibleTree(listLoadingPanel, false);
            listLoadingPanel.SetBinding(VisualElement.IsVisibleProperty, "IsLoadingListData");

            var listLoadingIndicator = new ActivityIndicator
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            listLoadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoadingListData");
            listLoadingPanel.Children.Add(listLoadingIndicator);
            detailLayout.Children.Add(listLoadingPanel);
            MainGrid.Children.Add(detailLayout);

            // The item templates find these two by name on the page.
            var nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            ((INameScope)nameScope).RegisterName("MainGrid", MainGrid);
            ((INameScope)nameScope).RegisterName("BoardContentView", BoardContentView);

            PageContent = MainGrid;

            // New task button
            var newTaskPanel = new StackLayout();
            AutomationProperties.SetIsInAccessibleTree(newTaskPanel, true);
            AutomationProperties.SetName(newTaskPanel, AppStrings.NewTask);
            AbsoluteLayout.SetLayoutFlags(newTaskPanel, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(newTaskPanel, new Rectangle(1, 1, 50, 50));

            var newTaskButton = new ButtonRound
            {
                AutomationId = AutomationIds.DashboardNewTaskButtonId,
                WidthRequest = 50,
                HeightRequest = 50,
                Style = (Style)FindResource("BlueButtonStyle"),
                CornerRadius = 25,
                Padding = new Thickness(0),
                ImageSource = "fab_plus.png",
                IsVisible = false
            };
            AutomationProperties.SetIsInAccessibleTree(newTaskButton, false);
            newTaskButton.SetBinding(Button.CommandProperty, "CreateTaskCommand");
            newTaskButton.SetValue(ViewEffects.HasShadowProperty, true);
            newTaskButton.SetValue(ViewEffects.ShadowColorProperty, Color.Black);
            newTaskButton.SetValue(ViewEffects.ShadowOpacityProperty, 0.5);
            newTaskButton.SetValue(ViewEffects.ShadowSizeProperty, 2d);

            var newTaskAvailableTrigger = new DataTrigger(typeof(ButtonRound))
            {
                Binding = new Binding("IsNewTaskAvailible"),
                Value = "True"
            };
            newTaskAvailableTrigger.EnterActions.Add(new AppearingTriggerAction { IsVisible = true });
            newTaskAvailableTrigger.ExitActions.Add(new AppearingTriggerAction { IsVisible = false });
            newTaskButton.Triggers.Add(newTaskAvailableTrigger);
            newTaskPanel.Children.Add(newTaskButton);

            FloatView = newTaskPanel;

            // Popovers
            var popoverLayout = new AbsoluteLayout();

            PopupMenu = new PopoverOverlay { AutomationId = AutomationIds.DashboardPopoverMenuId };
            PopupMenu.SetValue(PopoverOverlay.PointerPositionProperty, BubblePointerPosition.TopCenter);
            PopupMenu.SetValue(PopoverOverlay.CornerRadiusProperty, 6d);
            AbsoluteLayout.SetLayoutBounds(PopupMenu, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(PopupMenu, AbsoluteLayoutFlags.All);
            PopupMenu.SetBinding(PopoverOverlay.IsShownProperty, "IsMenuPopupVisible");

            var popupMenuItems = new StackLayout
            {
                Padding = new Thickness(0, 16),
                WidthRequest = 300,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Center
            };
            popupMenuItems.SetBinding(BindableLayout.ItemsSourceProperty, "PopupMenuItems");
            BindableLayout.SetItemTemplate(popupMenuItems, new DataTemplate(LoadPopupMenuItemTemplate));
            PopupMenu.SetValue(PopoverOverlay.PopoverContentProperty, new ScrollView { Content = popupMenuItems });
            popoverLayout.Children.Add(PopupMenu);

            var subtasksOverlay = new AbsoluteLayout
            {
                AutomationId = AutomationIds.DashboardSubtaskPopoverViewId,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)FindResource("ShadowTransparentColor")
            };
            AbsoluteLayout.SetLayoutBounds(subtasksOverlay, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(subtasksOverlay, AbsoluteLayoutFlags.All);
            subtasksOverlay.SetBinding(VisualElement.IsVisibleProperty, "IsSubTasksShown");

            var subtasksOverlayTapGesture = new TapGestureRecognizer();
            subtasksOverlayTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "CloseSubtaskPopupCommand");
            subtasksOverlay.GestureRecognizers.Add(subtasksOverlayTapGesture);

            subtasksDashboardPopup = new SubtasksPopup
            {
                AutomationId = AutomationIds.DashboardSubtaskPopoverContainerId,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutFlags(subtasksDashboardPopup, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(subtasksDashboardPopup, new Rectangle(0, 0, 1, 1));
            subtasksDashboardPopup.SetBinding(VisualElement.IsVisibleProperty, "IsSubTasksShown");
            subtasksOverlay.Children.Add(subtasksDashboardPopup);
            popoverLayout.Children.Add(subtasksOverlay);

            PopoverView = popoverLayout;
        }

        private object FindResource(string key)
        {
            // Once InitializeComponent replaces Resources, the page dictionary holds just the
            // carousel template, so colors, styles and converters resolve through the application
            // dictionary.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // Falls back to application-wide resources; returns null when neither dictionary has
            // the key, so a cast such as (Color) on a missing key throws.
            return Application.Current.Resources.TryGetValue(key, out value) ? value : null;
        }

        private object LoadCarouselBoardTemplate()
        {
            // The page is passed to the board template as both its root and its single parent
            // value.
            var boardTemplate = new BoardTemplate { parentValues = new object[] { this }, root = this };
            return boardTemplate.LoadDataTemplate();
        }

        /// <summary>
        /// Each board tab is a round 42-unit button (corner radius 21, so fully rounded) that shows
        /// the board's DeactivatedIcon by default.
        /// </summary>
        private object LoadBoardTabTemplate()
        {
            var navigationButton = new ButtonRound()
            {
                HeightRequest = 42,
                CornerRadius = 21,
                BackgroundColor = Color.Transparent,
                Padding = new Thickness(0)
            };

            // The `as` cast leaves the converter null if the key is missing, so the automation id
            // binding then uses DeactivatedIcon unconverted.
            var iconToDescriptionConverter = FindResource("IconToDescriptionConverter") as IValueConverter;
            navigationButton.SetBinding(AutomationProperties.NameProperty, new Binding("BoardName"));
            // The converter gets the base button id as its parameter, so each tab's automation id
            // is derived from its icon.
            navigationButton.SetBinding(Element.AutomationIdProperty, new Binding("DeactivatedIcon", converter: iconToDescriptionConverter, converterParameter: AutomationIds.DashboardBoardItemButtonId));
            navigationButton.SetBinding(Button.ImageSourceProperty, new Binding("DeactivatedIcon"));
            navigationButton.Clicked += NavigationButton_OnClicked;
            // Binding "." passes the whole board item as the command parameter.
            navigationButton.SetBinding(Button.CommandParameterProperty, new Binding("."));

            var activatedTrigger = new DataTrigger(typeof(ButtonRound))
            {
                Binding = new Binding("IsActivated"),
                Value = "True"
            };
            // The setter's value is a Binding, so while IsActivated matches, the image follows
            // ActivatedIcon. When the trigger ends, the DeactivatedIcon binding applies again.
            activatedTrigger.Setters.Add(new Setter { Property = Button.ImageSourceProperty, Value = new Binding("ActivatedIcon") });
            navigationButton.Triggers.Add(activatedTrigger);

            return navigationButton;
        }

        private object LoadSectionTemplate()
        {
            // Each call creates a new view from the template, because BindableLayout needs a
            // separate view for every item.
            return LoadDataTemplate().CreateContent();
        }

        private object LoadLandscapeBoardTemplate()
        {
            return CreateLandscapeBoardButtonTemplate().CreateContent();
        }

        private object LoadPopupMenuItemTemplate()
        {
            // The first column is fixed at 32 units for the check icon; the title takes the
            // remaining width.
            var itemGrid = new Grid
            {
                Padding = new Thickness(16, 8),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(32) },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            var itemTapGesture = new TapGestureRecognizer();
            // The row's own context is the menu item, so the command is reached through the page's
            // BindingContext, with the item as the parameter.
            itemTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.PopupMenuSelectCommand", source: this));
            itemTapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            itemGrid.GestureRecognizers.Add(itemTapGesture);

            var selectedIcon = new ScaledCachedImage
            {
                AutomationId = AutomationIds.DashboardPopoverItemSelectedIconId,
                VerticalOptions = LayoutOptions.Center,
                Source = "priority_select_checked.png"
            };
            Grid.SetColumn(selectedIcon, 0);
            // The check icon shows only for the item whose IsSelected is true.
            selectedIcon.SetBinding(VisualElement.IsVisibleProperty, "IsSelected");
            itemGrid.Children.Add(selectedIcon);

            var titleLabel = new Label
            {
                AutomationId = AutomationIds.DashboardPopoverItemTitleLabelId,
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)FindResource("LightNormalStyle"),
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(titleLabel, 1);
            titleLabel.SetBinding(Label.TextProperty, "Title");
            itemGrid.Children.Add(titleLabel);

            return itemGrid;
        }
   
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Subscribes each time a DashboardViewModel becomes the context; setting the same
            // model twice adds a second handler.
            if (BindingContext is DashboardViewModel boardViewModel)
            {
                boardViewModel.SubtaskShowRequested += OnSubtaskShowRequested;
            }
        }

        /// <summary>
        /// Clears the popup's task and index before showing it, so while IsSubtaskLoading is true
        /// it never shows data from the previous request.
        /// </summary>
        private void OnSubtaskShowRequested(object sender, SubTaskListEventArgs args)
        {
            // Any other context type is ignored, so nothing is shown.
            if (BindingContext is not DashboardViewModel model)
            {
                return;
            }
            
            // Both flags are raised first, so the popup opens at once in its loading state before
            // any data arrives.
            model.IsSubtaskLoading = true;
            model.IsSubTasksShown = true;
            
            model.TaskItemModel = null;
            model.PopupItemIndex = null;
            
            // The new list, task and index are set on the main thread, and loading ends only after
            // all three are in place.
            Device.InvokeOnMainThreadAsync(() =>
            {
                // A new collection is built from args.Tasks, so the popup gets a fresh list
                // instead of a modified earlier one.
                model.SubtaskList = new ObservableCollection<SubtaskVm>(args.Tasks);
                model.TaskItemModel = args.TaskItemModel;
                model.PopupItemIndex = args.ItemIndex;
                model.IsSubtaskLoading = false;
            });
        }
    }
}
