/*
 * Builds, in code, the data template for each category row on the use-by inspection page, binding
 * controls to the row item's StatusIcon, Name, RemainingDetail and AllCount properties.
 * GetResource supplies the converter, styles and colour, looking at the page's dictionary before
 * the application's. Each row is a three-column grid with a status icon, two stacked labels and an
 * arrow, plus a one-unit separator row beneath.
 */
using FFImageLoading.Forms;
using ZennoVex.Controls.ScaledCachedImage;
using ZennoVex.Resources;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;

namespace ZennoVex.Views.UseBy.UseByInspection
{
    public partial class UseByInspectionPage : BasePage
    {
        #region -- Private Methods --

        private object GetResource(string key)
        {
            // The page's own dictionary wins, so a page-level entry can override an
            // application-wide one with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // With no page match, the key must exist in the application dictionary; there is no
            // other fallback.
            return Application.Current.Resources[key];
        }

        private DataTemplate CreateCategoryItemTemplate()
        {
            // The factory lambda runs for each realized row, so every row gets its own control
            // instances and repeats these resource lookups.
            return new DataTemplate(() =>
            {
                // Row heights 49 + 1 add up to the 50 HeightRequest. The 40-unit outer columns
                // frame the star-sized text column.
                var grid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    BackgroundColor = Color.White,
                    HeightRequest = 50,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = 40 },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = 40 }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = 49 },
                        new RowDefinition { Height = 1 }
                    }
                };

                var statusIcon = new ScaledCachedImage
                {
                    AutomationId = AutomationIds.UseByInspectionCategoriesItemStatusIconId,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start
                };
                statusIcon.SetBinding(CachedImage.SourceProperty, "StatusIcon");
                // Visibility follows AllCount through the converter, so the status icon is hidden
                // when the converter rejects the count. The arrow at the right uses the same
                // binding, so both icons show or hide together.
                statusIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("AllCount", converter: (IValueConverter)GetResource("IsNotNullOrEmptyConverter")));
                grid.Children.Add(statusIcon, 0, 0);

                var textStack = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 2
                };

                var nameLabel = new Label
                {
                    AutomationId = AutomationIds.UseByInspectionCategoriesItemNameLabelId,
                    VerticalTextAlignment = TextAlignment.Center
                };
                nameLabel.SetBinding(Label.TextProperty, "Name");
                // OnIdiom picks the phone or tablet style at runtime. Both resources are looked up
                // regardless of the device.
                nameLabel.Style = new OnIdiom<Style>
                {
                    Phone = (Style)GetResource("DarkMediumSemiboldStyle"),
                    Tablet = (Style)GetResource("DarkNormalSemiboldStyle")
                };
                textStack.Children.Add(nameLabel);

                var detailLabel = new Label
                {
                    AutomationId = AutomationIds.UseByInspectionCategoriesItemDetailLabelId
                };
                detailLabel.SetBinding(Label.TextProperty, "RemainingDetail");
                detailLabel.Style = (Style)GetResource("GreySmallStyle");
                // A value set directly on the label takes precedence over any setter for this
                // property in the style.
                detailLabel.VerticalTextAlignment = TextAlignment.Center;
                textStack.Children.Add(detailLabel);

                grid.Children.Add(textStack, 1, 0);

                var arrowIcon = new ScaledCachedImage
                {
                    AutomationId = AutomationIds.UseByInspectionCategoriesItemArrowIconId,
                    Source = "arrow_circle_gray_right.png",
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End
                };
                arrowIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("AllCount", converter: (IValueConverter)GetResource("IsNotNullOrEmptyConverter")));
                grid.Children.Add(arrowIcon, 2, 0);

                var separator = new BoxView
                {
                    HeightRequest = 1,
                    Color = (Color)GetResource("GrayLightColor")
                };
                // Spanning all three columns lets the line run the full row width.
                Grid.SetColumnSpan(separator, 3);
                grid.Children.Add(separator, 0, 1);

                return grid;
            });
        }

        #endregion
    }
}
