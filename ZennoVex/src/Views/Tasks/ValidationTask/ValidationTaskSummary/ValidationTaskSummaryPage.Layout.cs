/*
 * Builds the validation task summary screen in code and places it in a pale grey ScrollView set as
 * PageContent. From top to bottom it stacks a status and id header, the completion percentage, the
 * title, and three detail cells for due date, start date and priority. Below those come an
 * expandable description, three drop-downs for ready, validated and not-ready items, and a panel
 * that opens more of the task. Each drop-down header shows its list's Count and mirrors that
 * drop-down's own IsExpanded.
 */
using Syncfusion.ListView.XForms;
using ZennoVex.Controls.DropDownControl;
using ZennoVex.Controls.ExpandableWebView;
using ZennoVex.Controls.ScaledCachedImage;
using ZennoVex.Controls.ViewCells;
using ZennoVex.Resources;
using ZennoVex.Templates.Panels;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.ValidationTask.ValidationTaskSummary
{
    public partial class ValidationTaskSummaryPage : BasePage
    {
        /// <summary>
        /// Set only in InitializeComponent. Its list allows multiple selection, sends taps to
        /// TaskSelectCommand and swipes to LeftSwipeTemplate.
        /// </summary>
        private DropDownView ReadyDropDown;
        private DataTemplate LeftSwipeTemplate;
        private DropDownView AlreadyDropDown;
        /// <summary>
        /// Assigned to the validated list's RightSwipeTemplate, so those rows swipe to an undo
        /// area.
        /// </summary>
        private DataTemplate RightSwipeTemplate;
        /// <summary>
        /// Its list sets no swipe or selection mode, and the drop-down's ItemMaxCountView is 5.5.
        /// </summary>
        private DropDownView NotReadyDropDown;

        /// <summary>
        /// Looks in this page's resources first and falls back to the application dictionary, so a
        /// page-level key overrides an app-wide one; a key missing from both throws.
        /// </summary>
        private object FindStaticResource(string key)
        {
            // The null check handles a page whose Resources dictionary was never created by
            // sending the lookup straight to the application.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Builds the whole summary in code; the field drop-downs and swipe templates are assigned
        /// here, so they are null until this runs.
        /// </summary>
        private void InitializeComponent()
        {
            IsPullToRefreshAvailable = true;

            var scrollView = new ScrollView
            {
                BackgroundColor = (Color)FindStaticResource("GrayPaleColor")
            };

            var contentLayout = new StackLayout
            {
                Spacing = 0d,
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.Start
            };

            var headerGrid = new Grid
            {
                HeightRequest = 32d,
                Padding = new Thickness(16d, 0d),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            headerGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "GrayVeryPaleColor");

            var statusLayout = new StackLayout
            {
                Spacing = 8d,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(statusLayout, 0);
            Grid.SetColumn(statusLayout, 0);

            var statusIcon = new ScaledCachedImage
            {
                AutomationId = AutomationIds.ValidationTaskSummaryStatusIcon
            };
            statusIcon.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty,
                new Binding("TaskDetail", converter: (IValueConverter)FindStaticResource("StatusConverter")));
            statusLayout.Children.Add(statusIcon);

            var statusLabel = new Label
            {
                AutomationId = AutomationIds.ValidationTaskSummaryStatusLabel
            };
            statusLabel.SetBinding(Label.TextProperty,
                new Binding("TaskDetail", converter: (IValueConverter)FindStaticResource("StatusConverter")));
            statusLabel.Style = (Style)FindStaticResource("MediumBodyGrayLabelStyle");
            statusLayout.Children.Add(statusLabel);
            headerGrid.Children.Add(statusLayout);

            var idLayout = new StackLayout
            {
                Padding = new Thickness(5d),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetRow(idLayout, 0);
            Grid.SetColumn(idLayout, 1);

            var idCaptionLabel = new Label();
            idCaptionLabel.SetBinding(Label.TextProperty,
                new Binding(".", source: AppStrings.ValidationTask, stringFormat: "{0}: #"));
            idCaptionLabel.Style = (Style)FindStaticResource("MediumBodyGrayLabelStyle");
            idLayout.Children.Add(idCaptionLabel);

            var idLabel = new Label
            {
                AutomationId = AutomationIds.ValidationTaskSummaryIdLabel
            };
            idLabel.SetBinding(Label.TextProperty, new Binding("TaskDetail.Data.Id"));
            idLabel.Style = (Style)FindStaticResource("MediumBodyGrayLabelStyle");
            idLayout.Children.Add(idLabel);
            headerGrid.Children.Add(idLayout);
            contentLayout.Children.Add(headerGrid);

            var progressLayout = new StackLayout
            {
                Padding = new Thickness(16d, 16d, 16d, 0d),
                Orientation = StackOrientation.Horizontal
            };

            var percentLabel = new Label
            {
                AutomationId = AutomationIds.ValidationTaskSummaryPercentLabel,
                VerticalTextAlignment = TextAlignment.Center
            };
            percentLabel.SetBinding(Label.TextProperty, new Binding("PercentComplete", stringFormat: "{0}%"));
            percentLabel.SetBinding(VisualElement.StyleProperty,
                new Binding("PercentComplete",
                    converter: (IValueConverter)FindStaticResource("ProgressLabelStyleConverter"),
                    converterParameter: FindStaticResource("FontNormalSize")));
            progressLayout.Children.Add(percentLabel);

            var validatedLabel = new Label
            {
                Text = AppStrings.VALIDATED,
                Style = (Style)FindStaticResource("GreyNormalStyle")
            };
            progressLayout.Children.Add(validatedLabel);
            contentLayout.Children.Add(progressLayout);

            var titleLabel = new Label
            {
                AutomationId = AutomationIds.ValidationTaskSummaryTitleLabel
            };
            titleLabel.SetBinding(Label.TextProperty, new Binding("TaskDetail.Data.Title"));
            titleLabel.Style = (Style)FindStaticResource("DarkLargeBoldStyle");
            titleLabel.Margin = new Thickness(16d, 0d);
            contentLayout.Children.Add(titleLabel);

            var detailsGrid = new Grid
            {
                Padding = new Thickness(16d, 6d, 16d, 14d),
                ColumnSpacing = 0d,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            var dueDateGrid = CreateDetailGrid(0, LayoutOptions.Start);
            dueDateGrid.Children.Add(CreateDetailIcon("label_icon_due_date.png"));
            dueDateGrid.Children.Add(CreateDetailCaption(AppStrings.VALIDATEBY));
            var dueDateLabel = CreateDetailValue(AutomationIds.ValidationTaskSummaryDueDateLabel);
            dueDateLabel.SetBinding(Label.TextProperty,
                new Binding("TaskDetail.Data.ValidationDueDate", converter: (IValueConverter)FindStaticResource("DateTimeFormatConverter")));
            dueDateGrid.Children.Add(dueDateLabel);
            detailsGrid.Children.Add(dueDateGrid);

            var startDateGrid = CreateDetailGrid(1, LayoutOptions.Center);
            startDateGrid.Children.Add(CreateDetailIcon("label_icon_start_date.png"));
            startDateGrid.Children.Add(CreateDetailCaption(AppStrings.STARTDATE));
            var startDateLabel = CreateDetailValue(AutomationIds.ValidationTaskSummaryStartDateLabel);
            startDateLabel.SetBinding(Label.TextProperty,
                new Binding("TaskDetail.Data.StartDate", converter: (IValueConverter)FindStaticResource("DateTimeFormatConverter")));
            startDateGrid.Children.Add(startDateLabel);
            detailsGrid.Children.Add(startDateGrid);

            var priorityGrid = CreateDetailGrid(2, LayoutOptions.End);
            priorityGrid.Children.Add(CreateDetailIcon("label_icon_priority.png"));
            priorityGrid.Children.Add(CreateDetailCaption(AppStrings.PRIORITY));
            var priorityLabel = CreateDetailValue(AutomationIds.ValidationTaskSummaryPriorityLabel);
            priorityLabel.SetBinding(Label.TextProperty,
                new Binding("TaskDetail.Priority", converter: (IValueConverter)FindStaticResource("PriorityTypeToNameConverter")));
            priorityGrid.Children.Add(priorityLabel);
            detailsGrid.Children.Add(priorityGrid);
            contentLayout.Children.Add(detailsGrid);

            var descriptionView = new ExpandableWebView
            {
                AutomationId = AutomationIds.ValidationTaskSummaryDescriptionView
            };
            descriptionView.SetBinding(ExpandableWebView.WebViewContentProperty, new Binding("Description", BindingMode.TwoWay));
            descriptionView.SetValue(ExpandableWebView.BackButtonTitleProperty, AppStrings.Task);
            contentLayout.Children.Add(descriptionView);

            var separator = new BoxView
            {
                BackgroundColor = (Color)FindStaticResource("GrayPaleColor"),
                HeightRequest = 45d
            };
            contentLayout.Children.Add(separator);

            var readyItemTemplate = CreateReadyItemTemplate();
            LeftSwipeTemplate = CreateValidateSwipeTemplate();
            var validatedItemTemplate = new DataTemplate(LoadDataTemplate);
            RightSwipeTemplate = CreateValidatedItemUndoTemplate();
            var notReadyItemTemplate = CreateNotReadyLocationTemplate();

            ReadyDropDown = new DropDownView
            {
                AutomationId = AutomationIds.ValidationTaskSummaryValidateDropDown
            };
            ReadyDropDown.SetValue(DropDownView.ItemHeightProperty, 50d);
            ReadyDropDown.SetBinding(DropDownView.ItemsSourceProperty, new Binding("ReadyToValidateItems"));
            ReadyDropDown.SetBinding(DropDownView.HeaderTappedCommandProperty, new Binding("ReadyDropDownTapCommand"));
            ReadyDropDown.SetBinding(DropDownView.IsExpandedProperty, new Binding("IsReadyToValidateExpanded"));

            var readyHeader = new IconTitleCounterPanel
            {
                HeightRequest = 50d,
                AutomationId = AutomationIds.ValidationTaskSummaryValidateCountPanel
            };
            readyHeader.SetValue(IconTitleCounterPanel.InnerOffsetProperty, new Thickness(8d, 0d));
            readyHeader.SetValue(IconTitleCounterPanel.IconSourceProperty, "summary_icon_ready_validate.png");
            readyHeader.SetValue(IconTitleCounterPanel.TitleProperty, AppStrings.ReadyToValidate);
            readyHeader.SetBinding(IconTitleCounterPanel.CountProperty, new Binding("ReadyToValidateItems.Count"));
            readyHeader.SetBinding(IconTitleCounterPanel.IsOpenedStateProperty, new Binding("IsExpanded", source: ReadyDropDown));
            ReadyDropDown.HeaderContent = readyHeader;

            var readyList = new SfListView
            {
                AutomationId = AutomationIds.ValidationTaskSummaryValidateReadyItemsList,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                ItemSize = 50d,
                AllowSwiping = true
            };
            AutomationProperties.SetIsInAccessibleTree(readyList, false);
            readyList.SetBinding(SfListView.ItemsSourceProperty, new Binding("ReadyToValidateItems"));
            readyList.SetBinding(SfListView.TapCommandProperty, new Binding("TaskSelectCommand"));
            readyList.ItemTemplate = readyItemTemplate;
            readyList.RightSwipeTemplate = LeftSwipeTemplate;
            ReadyDropDown.DropContent = readyList;
            contentLayout.Children.Add(ReadyDropDown);

            AlreadyDropDown = new DropDownView
            {
                AutomationId = AutomationIds.ValidationTaskSummaryValidatedDropDown
            };
            AlreadyDropDown.SetValue(DropDownView.ItemHeightProperty, 50d);
            AlreadyDropDown.SetBinding(DropDownView.ItemsSourceProperty, new Binding("ValidatedItems"));
            AlreadyDropDown.SetBinding(DropDownView.HeaderTappedCommandProperty, new Binding("ValidatedDropDownTapCommand"));

            var validatedHeader = new IconTitleCounterPanel
            {
                AutomationId = AutomationIds.ValidationTaskSummaryValidatedCountPanel
            };
            validatedHeader.SetValue(IconTitleCounterPanel.InnerOffsetProperty, new Thickness(8d, 0d));
            validatedHeader.SetValue(IconTitleCounterPanel.IconSourceProperty, "summary_icon_validated.png");
            validatedHeader.SetValue(IconTitleCounterPanel.TitleProperty, AppStrings.AlreadyValidated);
            validatedHeader.SetBinding(IconTitleCounterPanel.CountProperty, new Binding("ValidatedItems.Count"));
            validatedHeader.SetBinding(IconTitleCounterPanel.IsOpenedStateProperty, new Binding("IsExpanded", source: AlreadyDropDown));
            AlreadyDropDown.HeaderContent = validatedHeader;

            var validatedList = new SfListView
            {
                AutomationId = AutomationIds.ValidationTaskSummaryValidatedItemsList,
                AllowSwiping = true,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                ItemSize = 50d
            };
            AutomationProperties.SetIsInAccessibleTree(validatedList, false);
            validatedList.SetBinding(SfListView.ItemsSourceProperty, new Binding("ValidatedItems"));
            validatedList.ItemTemplate = validatedItemTemplate;
            validatedList.RightSwipeTemplate = RightSwipeTemplate;
            AlreadyDropDown.DropContent = validatedList;
            contentLayout.Children.Add(AlreadyDropDown);

            NotReadyDropDown = new DropDownView
            {
                AutomationId = AutomationIds.ValidationTaskSummaryNotReadyValidateDropDown
            };
            NotReadyDropDown.SetValue(DropDownView.ItemHeightProperty, 50d);
            NotReadyDropDown.SetValue(DropDownView.ItemMaxCountViewProperty, 5.5);
            NotReadyDropDown.SetBinding(DropDownView.ItemsSourceProperty, new Binding("NotReadyToValidateItems"));
            NotReadyDropDown.SetBinding(DropDownView.HeaderTappedCommandProperty, new Binding("NotReadyDropDownTapCommand"));

            var notReadyHeader = new IconTitleCounterPanel
            {
                HeightRequest = 50d,
                AutomationId = AutomationIds.ValidationTaskSummaryNotReadyValidateCountHeader
            };
            notReadyHeader.SetValue(IconTitleCounterPanel.InnerOffsetProperty, new Thickness(8d, 0d));
            notReadyHeader.SetValue(IconTitleCounterPanel.IconSourceProperty, "summary_icon_not_validate.png");
            notReadyHeader.SetValue(IconTitleCounterPanel.TitleProperty, AppStrings.NotReadyToValidate);
            notReadyHeader.SetBinding(IconTitleCounterPanel.CountProperty, new Binding("NotReadyToValidateItems.Count"));
            notReadyHeader.SetBinding(IconTitleCounterPanel.IsOpenedStateProperty, new Binding("IsExpanded", source: NotReadyDropDown));
            NotReadyDropDown.HeaderContent = notReadyHeader;

            var notReadyList = new SfListView
            {
                ItemSize = 50d,
                AutomationId = AutomationIds.ValidationTaskSummaryNotReadyValidateItemList
            };
            notReadyList.SetBinding(SfListView.ItemsSourceProperty, new Binding("NotReadyToValidateItems"));
            notReadyList.ItemTemplate = notReadyItemTemplate;
            NotReadyDropDown.DropContent = notReadyList;
            contentLayout.Children.Add(NotReadyDropDown);

            var morePanel = new IconTitleCounterPanel
            {
                HeightRequest = 50d,
                AutomationId = AutomationIds.ValidationTaskSummaryMorePanel
            };
            morePanel.SetValue(IconTitleCounterPanel.InnerOffsetProperty, new Thickness(8d, 0d));
            morePanel.SetValue(IconTitleCounterPanel.IconSourceProperty, "summary_icon_tasks.png");
            morePanel.SetValue(IconTitleCounterPanel.WithCounterProperty, false);
            morePanel.SetValue(IconTitleCounterPanel.TitleProperty, AppStrings.MoreOnThisTask);
            morePanel.SetBinding(IconTitleCounterPanel.TappedCommandProperty, new Binding("OpenMorePageCommand"));
            contentLayout.Children.Add(morePanel);

            scrollView.Content = contentLayout;
            PageContent = scrollView;
        }

        /// <summary>
        /// Each detail cell sits in row 0 of the three-column details grid and splits into a
        /// 28-wide icon column and a text column with two equal rows.
        /// </summary>
        private static Grid CreateDetailGrid(int column, LayoutOptions horizontalOptions)
        {
            // The cell is 44 high with two star rows, so the caption and the value each get 22.
            // The icon column is fixed at 28, with 8 of spacing before the text.
            var grid = new Grid
            {
                HorizontalOptions = horizontalOptions,
                HeightRequest = 44d,
                RowSpacing = 0d,
                ColumnSpacing = 8d,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(28d) },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            // Columns 0, 1 and 2 of the details grid receive due date, start date and priority.
            // The caller's Start, Center and End options push each cell to the left, middle or
            // right of its third.
            Grid.SetColumn(grid, column);
            Grid.SetRow(grid, 0);
            return grid;
        }

        private static ScaledCachedImage CreateDetailIcon(string source)
        {
            var icon = new ScaledCachedImage
            {
                Source = ImageSource.FromFile(source)
            };
            Grid.SetColumn(icon, 0);
            Grid.SetRow(icon, 0);
            // Spanning both rows centres the icon beside the caption and value pair.
            Grid.SetRowSpan(icon, 2);
            return icon;
        }

        /// <summary>
        /// EndAndExpand pins the caption to the bottom of row 0. The value uses StartAndExpand at
        /// the top of row 1, so the two lines meet at the cell's middle.
        /// </summary>
        private Label CreateDetailCaption(string text)
        {
            var caption = new Label
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                Style = (Style)FindStaticResource("GreySmallStyle"),
                Text = text
            };
            // Caption in row 0 and value in row 1 of the text column, stacked beside the icon.
            Grid.SetColumn(caption, 1);
            Grid.SetRow(caption, 0);
            return caption;
        }

        /// <summary>
        /// Text is left unbound here; each caller binds it to its own date or priority path with a
        /// converter.
        /// </summary>
        private Label CreateDetailValue(string automationId)
        {
            var value = new Label
            {
                AutomationId = automationId,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Style = (Style)FindStaticResource("DarkNormalSemiboldStyle")
            };
            Grid.SetColumn(value, 1);
            Grid.SetRow(value, 1);
            return value;
        }

        /// <summary>
        /// A not-ready location: the location on a dark bar over a white divider (from piece .7).
        /// </summary>
        private DataTemplate CreateNotReadyLocationTemplate()
        {
            return new DataTemplate(() =>
            {
                var locationLabel = new Label
                {
                    AutomationId = AutomationIds.ValidationTaskSummaryNotReadyValidateItemLocationLabel,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    Style = (Style)FindStaticResource("LightNormalSemiboldStyle")
                };
                locationLabel.SetBinding(Label.TextProperty, "LocationDepartmentText");
                // Column 1 starts after the empty 42-unit column 0, so the text lines up with the
                // location in ready rows, where the status icon fills that same 42-unit column.
                Grid.SetRow(locationLabel, 0);
                Grid.SetColumn(locationLabel, 1);

                var headerGrid = new Grid
                {
                    HeightRequest = 50,
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    BackgroundColor = (Color)FindStaticResource("BlueDarkColor"),
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(42) },
                        new ColumnDefinition { Width = GridLength.Star }
                    }
                };
                headerGrid.Children.Add(locationLabel);

                var layout = new StackLayout
                {
                    Spacing = 0
                };
                layout.Children.Add(headerGrid);
                layout.Children.Add(new BoxView
                {
                    HeightRequest = 0.5,
                    Color = Color.White
                });

                // Unlike the ready template, which returns its StackLayout directly, this layout
                // is wrapped in a SelectableViewCell.
                return new SelectableViewCell
                {
                    View = layout
                };
            });
        }
    }
}
