/*
 * Builds, in code, the visual for one row of the summary list: a white AbsoluteLayout holding a
 * full-size background, a three-row grid of bound labels and icons, and a bottom separator line.
 * Each view is bound by property name to the row's binding context, so the layout holds no data of
 * its own. Styles, colours and converters come from LookupItemResource, which looks in the page's
 * resources before the application's.
 */
using System.Linq;
using ZennoVex.Controls.ScaledCachedImage;
using ZennoVex.Resources;
using ZennoVex.ViewModels.QuickWalks.Summary;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.QuickWalks.Summary
{
    public partial class SummaryQuickWalkPage : BasePage
    {
        /// <summary>
        /// The root's children are added in order (background, grid, separator), so the grid draws
        /// over the background and the separator draws last, on top.
        /// </summary>
        private object CreateItemView()
        {
            var root = new AbsoluteLayout
            {
                BackgroundColor = Color.White
            };

            var background = new BoxView
            {
                HeightRequest = 74d
            };
            // With AbsoluteLayoutFlags.All, the bounds (0,0,1,1) are proportions, so the box
            // always fills the root whatever its height request.
            AbsoluteLayout.SetLayoutBounds(background, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(background, AbsoluteLayoutFlags.All);
            root.Children.Add(background);

            // The 16-unit outer columns frame the star column that holds the text; with 16 more
            // units of right padding, the status icon and arrow sit 16 units from the edge. The
            // first row gets 1.2 shares of the height to the others' 1 each.
            var grid = new Grid
            {
                ColumnSpacing = 0d,
                RowSpacing = 0d,
                Padding = new Thickness(0d, 11d, 16d, 11d),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(16d) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(16d) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1.2d, GridUnitType.Star) },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            AbsoluteLayout.SetLayoutBounds(grid, new Rectangle(0d, 0d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(grid, AbsoluteLayoutFlags.All);

            // Title row
            var titleStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetColumn(titleStack, 1);
            Grid.SetRow(titleStack, 0);
            // A headless layout adds no native view of its own, which works here because these
            // stacks carry no background or gestures.
            CompressedLayout.SetIsHeadless(titleStack, true);

            var deferredIcon = new ScaledCachedImage
            {
                AutomationId = AutomationIds.SummaryQuickWalkItemDeferredIconId,
                Source = "pending_list.png",
                VerticalOptions = LayoutOptions.Center
            };
            // The deferred-actions icon is only shown when HasDeferredActions is true; when
            // hidden, the title takes its place in the horizontal stack.
            deferredIcon.SetBinding(VisualElement.IsVisibleProperty, "HasDeferredActions");
            titleStack.Children.Add(deferredIcon);

            var titleLabel = new Label
            {
                AutomationId = AutomationIds.SummaryQuickWalkItemTitleLabelId,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = (Style)LookupItemResource("DarkNormalSemiboldStyle")
            };
            titleLabel.SetBinding(Label.TextProperty, "Title");
            titleStack.Children.Add(titleLabel);
            grid.Children.Add(titleStack);

            // Assignee row
            var assigneeStack = new StackLayout
            {
                Spacing = 3d,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetColumn(assigneeStack, 1);
            Grid.SetRow(assigneeStack, 1);
            CompressedLayout.SetIsHeadless(assigneeStack, true);

            // The prefix text is fixed and not bound; only the assignee label beside it changes
            // per row.
            var toLabel = new Label
            {
                AutomationId = AutomationIds.SummaryQuickWalkItemToLabelId,
                Text = AppStrings.ToColon,
                Style = (Style)LookupItemResource("GreySmallStyle")
            };
            assigneeStack.Children.Add(toLabel);

            var assigneeLabel = new Label
            {
                AutomationId = AutomationIds.SummaryQuickWalkItemAssigneeLabelId,
                Style = (Style)LookupItemResource("GreySmallStyle")
            };
            assigneeLabel.SetBinding(Label.TextProperty, "AssignedTo");
            assigneeStack.Children.Add(assigneeLabel);
            grid.Children.Add(assigneeStack);

            // Due date row
            var dueDateStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 3d
            };
            Grid.SetColumn(dueDateStack, 1);
            Grid.SetRow(dueDateStack, 2);
            CompressedLayout.SetIsHeadless(dueDateStack, true);

            var dueDateIcon = new ScaledCachedImage
            {
                AutomationId = AutomationIds.SummaryQuickWalkItemDateIconId,
                Source = "list_icon_due_date.png",
                VerticalOptions = LayoutOptions.Center
            };
            // While IsDueDatePassed matches the trigger's Value, the setter swaps in the overdue
            // image. When it stops matching, Xamarin.Forms restores the icon's own source.
            var overdueIconTrigger = new DataTrigger(typeof(ScaledCachedImage))
            {
                Binding = new Binding("IsDueDatePassed"),
                Value = "true"
            };
            overdueIconTrigger.Setters.Add(new Setter
            {
                Property = ScaledCachedImage.SourceProperty,
                Value = ImageSource.FromFile("list_icon_due_overdue.png")
            });
            dueDateIcon.Triggers.Add(overdueIconTrigger);
            dueDateStack.Children.Add(dueDateIcon);

            var dueDateLabel = new Label
            {
                AutomationId = AutomationIds.SummaryQuickWalkItemDateLabelId,
                Style = (Style)LookupItemResource("GreySmallStyle"),
                VerticalOptions = LayoutOptions.Center
            };
            // The text is bound to DueDatePassed, and the colour is switched separately by
            // IsDueDatePassed through the trigger below.
            dueDateLabel.SetBinding(Label.TextProperty, "DueDatePassed");
            var overdueTextTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("IsDueDatePassed"),
                Value = "true"
            };
            overdueTextTrigger.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = LookupItemResource("RedLightColor")
            });
            dueDateLabel.Triggers.Add(overdueTextTrigger);
            dueDateStack.Children.Add(dueDateLabel);
            grid.Children.Add(dueDateStack);

            // Status icon
            var statusIcon = new ScaledCachedImage
            {
                AutomationId = AutomationIds.SummaryQuickWalkItemStatusIconId,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(statusIcon, 2);
            Grid.SetRow(statusIcon, 0);
            // The image comes from the StatusConverter resource, which maps the row's Status value
            // to an image source.
            statusIcon.SetBinding(ScaledCachedImage.SourceProperty,
                new Binding("Status", converter: (IValueConverter)LookupItemResource("StatusConverter")));
            // The status icon is only visible for submitted rows.
            statusIcon.SetBinding(VisualElement.IsVisibleProperty, "IsSubmitted");
            grid.Children.Add(statusIcon);

            // Edit arrow
            var editArrow = new ScaledCachedImage
            {
                VerticalOptions = LayoutOptions.Center,
                Source = "arrow_circle_gray_right.png"
            };
            // The arrow shares column 2 with the status icon but spans all three rows, so it is
            // centred on the whole row. If IsEditable and IsSubmitted are both true, the two
            // images overlap.
            Grid.SetColumn(editArrow, 2);
            Grid.SetRow(editArrow, 0);
            Grid.SetRowSpan(editArrow, 3);
            editArrow.SetBinding(VisualElement.IsVisibleProperty, "IsEditable");
            grid.Children.Add(editArrow);

            root.Children.Add(grid);

            // Separator
            var separator = new BoxView
            {
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(16d, 0d),
                HeightRequest = 0.5,
                Color = (Color)LookupItemResource("GrayLightColor")
            };
            // Only position and width are proportional here: y = 1 puts the line at the bottom and
            // width 1 spans the row, while the height of 1 is in absolute units. The 16-unit side
            // margins inset the line to match the grid's padding.
            AbsoluteLayout.SetLayoutBounds(separator, new Rectangle(0d, 1d, 1d, 1d));
            AbsoluteLayout.SetLayoutFlags(separator, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
            // The "." path passes the row's whole binding context to the IsNotLastListItem
            // converter, along with listViewSummaryQW as the parameter, so it can decide whether
            // this row is the last and hide its separator.
            separator.SetBinding(VisualElement.IsVisibleProperty,
                new Binding(".",
                    converter: (IValueConverter)LookupItemResource("IsNotLastListItem"),
                    converterParameter: listViewSummaryQW));
            root.Children.Add(separator);

            return root;
        }

        /// <summary>
        /// Returns the resource stored under key, preferring the page's dictionary so that it can
        /// override the application's.
        /// </summary>
        private object LookupItemResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // This indexer is reached whenever the page's dictionary is null or lacks the key. The
            // callers' casts then assume the value has the expected type, which matters most for
            // the unboxing Color cast.
            return Application.Current.Resources[key];
        }
    }
}
