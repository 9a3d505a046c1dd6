/*
 * Builds the dashboard's section tiles in code rather than XAML, giving each tile the same
 * structure: a count label, a title, an icon that shows when the section is selected, and thin
 * separator lines. Every binding except the tap command reads from the tile's own BindingContext,
 * so the caller must set a BoardSectionViewModel on each returned StackLayout. A tap is sent to
 * the command found on the binding context of DashboardSectionLayout, with the tapped section as
 * its parameter. Each call builds a new tile, so tiles share no views.
 */
using ZennoVex.Controls.ScaledCachedImage;
using ZennoVex.Resources;
using ZennoVex.Services.Navigation;
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.TriggerActions;
using ZennoVex.ViewModels.Dashboard;
using ZennoVex.ViewModels.Dashboard.Boards;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Dashboard
{
    public partial class DashboardPage : BasePage
    {
        /// <summary>
        /// Builds one section tile; its bindings have no source, so they resolve against the
        /// BoardSectionViewModel set as the tile's BindingContext.
        /// </summary>
        private StackLayout GetNewItemView()
        {
            ScaledCachedImage image;

            // The fixed width of 100 gives every tile the same width whatever its count or title
            // text.
            var stackLayout = new StackLayout
            {
                WidthRequest = 100d,
                Spacing = 0
            };

            // The tile is one accessible element named from AccessibilityText, and its child views
            // are taken out of the accessible tree below, so the count and title are not read out
            // a second time.
            stackLayout.SetValue(AutomationProperties.IsInAccessibleTreeProperty, true);
            stackLayout.SetBinding(AutomationProperties.NameProperty, new Binding(nameof(BoardSectionViewModel.AccessibilityText)));

            var tapGestureRecognizer = new TapGestureRecognizer();
            // The command comes from the board that owns DashboardSectionLayout, not from the
            // section, so every tile sends taps to the one shared SectionTapCommand.
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding($"BindingContext.{nameof(BaseBoardViewModel.SectionTapCommand)}", source: DashboardSectionLayout));
            // The path "." passes the tile's whole BindingContext, the section itself, as the
            // command parameter.
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

            stackLayout.GestureRecognizers.Add(tapGestureRecognizer);


            // At rest the count is drawn at 0.8 scale around a point 80% of the way down, so it
            // shrinks toward its baseline and not its centre. The negative bottom margin of 8
            // pulls the title row up under it. TextAlignmentConverter turns the same strings XAML
            // would use into the enum values.
            var label = new Label()
            {
                Style = (Style)Application.Current.Resources["DashboardValueStyle"],
                VerticalTextAlignment = (TextAlignment)(new TextAlignmentConverter().ConvertFromInvariantString("End")),
                VerticalOptions = LayoutOptions.End,
                HorizontalTextAlignment = (TextAlignment)(new TextAlignmentConverter().ConvertFromInvariantString("Center")),
                InputTransparent = true,
                Margin = new Thickness(0, 0, 0, -8),
                AnchorY = 0.8d,
                Scale = 0.8d,
                LineBreakMode = LineBreakMode.NoWrap,

                Triggers =
                {
                    new DataTrigger(typeof(Label))
                    {
                        // When IsSelected becomes true the count grows from 0.8 to full size with
                        // a spring-out easing over 150, and when it turns false it drops back to
                        // 0.8 over a shorter 50.
                        Binding = new Binding(nameof(BoardSectionViewModel.IsSelected)),
                        Value = true.ToString(),
                        EnterActions =
                                {
                                    new ScaleTriggerAction()
                                    {
                                        Scale = 1d,
                                        Duration = 150,
                                        EasingAnimation = ScaleTriggerAction.EasingFunction.SpringOut
                                    },
                                },
                        ExitActions =
                                {
                                    new ScaleTriggerAction()
                                    {
                                        Scale = 0.8d,
                                        Duration = 50,
                                    },
                                }
                    },
                    new DataTrigger(typeof(Label))
                    {
                        Binding = new Binding(nameof(BoardSectionViewModel.IsHighlighted)),
                        Value = "true",
                        Setters =
                               {
                                   new Setter()
                                   {
                                       // While IsHighlighted holds, this setter replaces
                                       // DashboardValueStyle with DashboardActiveValueStyle, and
                                       // the base style returns when the trigger exits.
                                       Property = Label.StyleProperty,
                                       Value = (Style)Application.Current.Resources["DashboardActiveValueStyle"]
                                   }
                               }
                    }
                }
            };

            // The AutomationId stays set while the label is out of the accessible tree, so UI
            // tests can still find the count even though screen readers skip it.
            label.SetValue(Element.AutomationIdProperty, AutomationIds.DashboardSectionItemCountLabelId);
            label.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);


            // CountValue is shown as it is, with no converter or string format, and NoWrap keeps
            // it on one line inside the 100-wide tile.
            label.SetBinding(Label.TextProperty, new Binding(nameof(BoardSectionViewModel.CountValue)));

            stackLayout.Children.Add(label);

            var titleLabel = new Label()
            {
                Style = (Style)Application.Current.Resources["LightMediumStyle"],
                VerticalTextAlignment = (TextAlignment)(new TextAlignmentConverter().ConvertFromInvariantString("End")),
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = (TextAlignment)(new TextAlignmentConverter().ConvertFromInvariantString("Center")),
                InputTransparent = true,
            };

            // Row 0 is the star-sized row of the grid built below, so the title takes all the
            // height left after the two fixed rows.
            titleLabel.SetValue(Grid.RowProperty, 0);
            titleLabel.SetValue(Grid.ColumnProperty, 0);

            titleLabel.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);
            titleLabel.SetValue(Element.AutomationIdProperty, AutomationIds.DashboardSectionItemTitleLabelId);

            titleLabel.SetBinding(Label.TextProperty, new Binding(nameof(BoardSectionViewModel.Title)));


            // Worked layout: the rows "*, 10, 1" are the title, a 10-high strip for the selected
            // icon, and a 1-high bottom line. The columns "*, 1" are the content and a 1-wide
            // vertical divider at the right edge.
            var itemCountContainerGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                RowDefinitions = (RowDefinitionCollection)((new RowDefinitionCollectionTypeConverter()).ConvertFromInvariantString("*, 10, 1")),
                ColumnDefinitions = (ColumnDefinitionCollection)((new ColumnDefinitionCollectionTypeConverter()).ConvertFromInvariantString("*, 1"))
            };

            itemCountContainerGrid.SetValue(AutomationProperties.IsInAccessibleTreeProperty, false);

            itemCountContainerGrid.Children.Add(titleLabel);

            // Setting the Source once here means every tile shows the same icon, and only its
            // visibility changes.
            image = new ScaledCachedImage
            {
                Source = ImageSource.FromFile("dashboard_metric_selected.png"),
            };

            image.SetValue(Grid.RowProperty, 1);
            image.SetValue(Grid.ColumnProperty, 0);
            image.SetValue(Element.AutomationIdProperty, AutomationIds.DashboardSectionItemSelectedIconId);
            image.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
            image.SetValue(View.VerticalOptionsProperty, LayoutOptions.End);

            // This uses the string overload of SetBinding, so the icon appears and disappears with
            // IsSelected and takes no space-reserving opacity step.
            image.SetBinding(VisualElement.IsVisibleProperty, nameof(BoardSectionViewModel.IsSelected));
            // Child views that ignore input let taps fall through to the StackLayout's gesture
            // recognizer.
            image.SetValue(VisualElement.InputTransparentProperty, true);

            itemCountContainerGrid.Children.Add(image);

            var separatorLineBoxView = new BoxView
            {
                BackgroundColor = (Color)Application.Current.Resources["BlueBrightColor"],
            };
            // Row span 2 makes the divider cover the title and icon rows but not the bottom line
            // row, so it does not cross that line.
            separatorLineBoxView.SetValue(Grid.ColumnProperty, 1);
            separatorLineBoxView.SetValue(Grid.RowProperty, 0);
            separatorLineBoxView.SetValue(Grid.RowSpanProperty, 2);
            separatorLineBoxView.SetValue(VisualElement.WidthRequestProperty, 1d);
            // Visibility follows IsLastSection through the InverseBooleanConverter resource. The
            // indexer on Application.Current.Resources expects that key, like the style and colour
            // keys above, to be there when the tile is built.
            separatorLineBoxView.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(BoardSectionViewModel.IsLastSection),
                                        mode: BindingMode.Default,
                                        converter: (IValueConverter)Application.Current.Resources["InverseBooleanConverter"],
                                        converterParameter: null,
                                        stringFormat: null,
                                        source: null));
            separatorLineBoxView.SetValue(VisualElement.InputTransparentProperty, true);

            itemCountContainerGrid.Children.Add(separatorLineBoxView);

            // This line has no visibility binding, so it is drawn on every tile. Spanning both
            // columns lets it run under the divider across the full width.
            var separatorIsFocusedLineBoxView = new BoxView
            {
                BackgroundColor = (Color)Application.Current.Resources["BlueBrightColor"],
            };
            separatorIsFocusedLineBoxView.SetValue(Grid.ColumnProperty, 0);
            separatorIsFocusedLineBoxView.SetValue(Grid.RowProperty, 2);
            separatorIsFocusedLineBoxView.SetValue(Grid.ColumnSpanProperty, 2);
            separatorIsFocusedLineBoxView.SetValue(View.VerticalOptionsProperty, LayoutOptions.Start);
            separatorIsFocusedLineBoxView.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Fill);
            // A height request of 1 with Start placement keeps the line at the top of its 1-high
            // row even if the row were taller.
            separatorIsFocusedLineBoxView.SetValue(VisualElement.HeightRequestProperty, 1d);

            itemCountContainerGrid.Children.Add(separatorIsFocusedLineBoxView);

            // The grid is added after the count label, so the stack draws the count above the
            // title, icon and lines.
            stackLayout.Children.Add(itemCountContainerGrid);

            return stackLayout;
        }
    }
}
