/*
 * Builds in code the item template for the dashboard's landscape section list. Each item is a
 * two-row grid with a selection marker in a narrow left column and a count above a title in the
 * right column. Tapping an item sends the item itself to a command found through the page's
 * MainGrid binding context. The item's IsSelected and IsHighlighted values drive a scale
 * animation, a style swap and the marker's visibility. Styles are read from application resources
 * each time an item view is built, so a missing key makes that indexer throw.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.Services.Navigation;
using ZennoVex.Resources;
using ZennoVex.Views.BaseViews;

namespace ZennoVex.Views.Dashboard
{
    public partial class DashboardPage : BasePage
    {
        /// <summary>
        /// The factory lambda runs once for each item view, so every item gets its own grid,
        /// labels, icon and tap recognizer, and nothing is shared between items.
        /// </summary>
        private DataTemplate LoadDataTemplate() =>
            new DataTemplate(() =>
                {
                    Grid grid;
                    TapGestureRecognizer tapGestureRecognizer;
                    Label countLabel;
                    Label titleLabel;
                    Controls.ScaledCachedImage.ScaledCachedImage selectedIcon;

                    tapGestureRecognizer = new TapGestureRecognizer();
                    // The item's own binding context is the section data, so the command is
                    // reached through MainGrid's BindingContext via
                    // CurrentBoard.SectionTapCommand. FindByName is called inside the lambda, so
                    // the lookup happens when each item is created.
                    tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty,
                                                    new Binding("BindingContext.CurrentBoard.SectionTapCommand",
                                                                source: FindByName("MainGrid")));
                    // The "." path passes the whole item as the command parameter, which lets the
                    // shared command tell which section was tapped.
                    tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                    // The count rests at 0.8 scale, anchored at 80% of its height, with a -8
                    // bottom margin that pulls the title row up under it. InputTransparent lets
                    // taps fall through to the grid's recognizer.
                    countLabel = new Label
                        {
                            Style = (Style)Application.Current.Resources["DashboardValueStyle"],
                            InputTransparent = true,
                            HorizontalTextAlignment = TextAlignment.Center,
                            Margin = new Thickness(0, 0, 0, -8),
                            AnchorY = 0.8,
                            Scale = 0.8,
                            AutomationId = AutomationIds.DashboardLandscapeCurrentBoardCountLabelId,
                            LineBreakMode = LineBreakMode.NoWrap,
                            Triggers =
                                {
                                    new DataTrigger(typeof(Label))
                                        {
                                            // When IsSelected matches, the label grows from 0.8 to
                                            // full size over 150 ms with a spring-out easing. When
                                            // it stops matching, the label shrinks back to 0.8
                                            // over 50 ms, matching its resting scale.
                                            Binding = new Binding("IsSelected"),
                                            Value = true.ToString(),
                                            EnterActions =
                                                {
                                                    new TriggerActions.ScaleTriggerAction
                                                        {
                                                            Scale = 1,
                                                            Duration = 150,
                                                            EasingAnimation = TriggerActions.ScaleTriggerAction.EasingFunction
                                                                                                        .SpringOut,
                                                        }
                                                },
                                            ExitActions =
                                                {
                                                    new TriggerActions.ScaleTriggerAction
                                                        {
                                                            Scale = 0.8,
                                                            Duration = 50,
                                                        }
                                                }
                                        },
                                    new DataTrigger(typeof(Label))
                                        {
                                            Binding = new Binding("IsHighlighted"),
                                            Value = "true",
                                            Setters =
                                                {
                                                    new Setter
                                                        {
                                                            // While IsHighlighted matches, the label takes
                                                            // DashboardActiveValueStyle. The setter applies only
                                                            // during that state, so the label falls back to
                                                            // DashboardValueStyle afterward.
                                                            Property = VisualElement.StyleProperty,
                                                            Value = (Style)Application
                                                                          .Current
                                                                          .Resources["DashboardActiveValueStyle"],
                                                        }
                                                }
                                        },
                                },
                        };
                    // Column 1, row 0 places the count above the title, and both sit in the
                    // Auto-sized content column.
                    Grid.SetColumn(countLabel, 1);
                    Grid.SetRow(countLabel, 0);
                    countLabel.SetBinding(Label.TextProperty, new Binding("CountValue"));

                    titleLabel = new Label
                        {
                            Style = (Style)Application.Current.Resources["LightMediumStyle"],
                            InputTransparent = true,
                            HorizontalTextAlignment = TextAlignment.Center,
                            AutomationId = AutomationIds.DashboardLandscapeCurrentBoardTitleLabelId,
                        };
                    Grid.SetColumn(titleLabel, 1);
                    Grid.SetRow(titleLabel, 1);
                    // The title shares column 1 with the count but has no scale, margin or
                    // trigger, so it neither moves nor changes style on selection.
                    titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));

                    // The marker image is rotated 90 degrees, pinned to the start of the 10-unit
                    // column and vertically centred. Its source is converted from a file name
                    // through the FFImageLoading converter.
                    selectedIcon = new Controls.ScaledCachedImage.ScaledCachedImage
                        {
                            AutomationId = AutomationIds.DashboardLandscapeCurrentBoardSelectedIconId,
                            Source =
                                (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("dashboard_metric_selected.png"),
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.Start,
                            Rotation = 90,
                            InputTransparent = true,
                        };
                    Grid.SetRow(selectedIcon, 0);
                    Grid.SetColumn(selectedIcon, 0);
                    // Spanning both rows centres the marker beside the whole count-and-title
                    // block, not beside just one of the rows.
                    Grid.SetRowSpan(selectedIcon, 2);
                    // Binding visibility to IsSelected shows the marker only for the selected
                    // section. The count's scale trigger keys on the same value, so marker and
                    // enlarged count appear together.
                    selectedIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSelected"));

                    // "10, Auto" gives a fixed 10-unit marker column and a content-sized text
                    // column. Zero spacing keeps the marker flush against the text.
                    grid = new Grid
                        {
                            RowSpacing = 0,
                            ColumnSpacing = 0,
                            ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter()
                                                                                .ConvertFromInvariantString("10, Auto"),
                            RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter()
                                                                          .ConvertFromInvariantString("Auto, Auto"),
                            GestureRecognizers =
                                {
                                    tapGestureRecognizer
                                },
                            Children =
                                {
                                    countLabel,
                                    titleLabel,
                                    selectedIcon
                                }
                        };

                    // The grid is the template's root view, and its recognizer covers the full
                    // item area.
                    return grid;
                });
        
    }
}
