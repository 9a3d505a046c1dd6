/*
 * Builds the per-item view for the export page's list of distributed subtasks in code, and loads
 * the page's XAML. Each item is a stack holding a two-column grid above a thin separator line: the
 * left column shows the bound title and assigned/due text, and a fixed 42-unit right column shows
 * an arrow image. Styles and colours are looked up first in the page's own resources, then in the
 * application's.
 */
using ZennoVex.Controls.ScaledCachedImage;
using ZennoVex.Resources;
using ZennoVex.ViewModels.Export;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Export
{
    public partial class ExportOptionsPage : BasePage
    {
        private void __InitComponentRuntime()
        {
            this.LoadFromXaml(typeof(ExportOptionsPage));
        }

        /// <summary>
        /// A key found in the page's dictionary takes precedence over one of the same name in the
        /// application's dictionary.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }

        private DataTemplate CreateDistributedSubtaskItemTemplate()
        {
            // The factory runs once per item the list creates, so every item gets its own
            // controls, bound to that item's BindingContext.
            return new DataTemplate(() =>
            {
                var titleLabel = new Label
                {
                    AutomationId = AutomationIds.ExportDistributedSubtasksItemTitleLabelId,
                    VerticalOptions = LayoutOptions.Center,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Style = (Style)FindStaticResource("DarkNormalStyle")
                };
                // The path is matched by name at runtime, so renaming the item's Title property
                // stops the text from showing, without any compile error.
                titleLabel.SetBinding(Label.TextProperty, "Title");

                var assignedDueLabel = new Label
                {
                    AutomationId = AutomationIds.ExportDistributedSubtasksItemAssignedDueLabelId,
                    VerticalOptions = LayoutOptions.Center,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Style = (Style)FindStaticResource("GreySmallStyle")
                };
                assignedDueLabel.SetBinding(Label.TextProperty, "AssignedDueDetail");

                var textStack = new StackLayout
                {
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Center
                };
                // The column is stored on the view itself and read once the grid lays it out, so
                // it can be set before the view is added.
                Grid.SetColumn(textStack, 0);
                textStack.Children.Add(titleLabel);
                textStack.Children.Add(assignedDueLabel);

                var arrowImage = new ScaledCachedImage
                {
                    Source = ImageSource.FromFile("arrow_circle_gray_right.png"),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End
                };
                Grid.SetColumn(arrowImage, 1);

                // The grid's 49.5 plus the separator's 0.5 with zero spacing gives exactly the
                // item stack's 50.
                var grid = new Grid
                {
                    HeightRequest = 49.5,
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    BackgroundColor = Color.White,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = new GridLength(42) }
                    }
                };
                grid.Children.Add(textStack);
                grid.Children.Add(arrowImage);

                var separator = new BoxView
                {
                    HeightRequest = 0.5,
                    Color = (Color)FindStaticResource("GrayLightColor")
                };

                var itemStack = new StackLayout
                {
                    Spacing = 0,
                    HeightRequest = 50,
                    AutomationId = AutomationIds.ExportDistributedSubtasksItemId
                };
                itemStack.Children.Add(grid);
                itemStack.Children.Add(separator);

                return itemStack;
            });
        }
    }
}
