/*
 * Builds a row template of a blue two-column grid whose right column holds a green "Undo" area;
 * tapping that area calls MenuItem_UndoValidate, with the row's bound item as the recognizer's
 * command parameter.
 */
using ZennoVex.Resources;
using ZennoVex.ViewModels.Tasks.ValidationTask.ValidationTaskSummary;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.ValidationTask.ValidationTaskSummary
{
    public partial class ValidationTaskSummaryPage : BasePage
    {
        // Row template for a validated item with an undo area on its right side.
        private DataTemplate CreateValidatedItemUndoTemplate()
        {
            // The factory runs for each row the list creates, so every row gets its own grid,
            // recognizer and label.
            return new DataTemplate(() =>
            {
                var itemGrid = new Grid
                {
                    BackgroundColor = (Color)FindStaticResource("BlueColor"),
                    RowSpacing = 0d,
                    ColumnSpacing = 0d
                };
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                // The first column takes what remains after this fixed 100-unit column; on a
                // 360-wide row it gets 260.
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });

                var undoStack = new StackLayout
                {
                    BackgroundColor = (Color)FindStaticResource("GreenColor")
                };
                // Without this the undo stack defaults to column 0.
                Grid.SetColumn(undoStack, 1);

                var undoTap = new TapGestureRecognizer();
                undoTap.Tapped += MenuItem_UndoValidate;
                // The path "." binds the row's whole item, not one of its properties.
                undoTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                undoStack.GestureRecognizers.Add(undoTap);

                var undoLabel = new Label
                {
                    AutomationId = AutomationIds.ValidationTaskSummaryValidatedItemUndoLabel,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Style = (Style)FindStaticResource("LightNormalStyle"),
                    Text = AppStrings.Undo
                };

                undoStack.Children.Add(undoLabel);
                // Only the undo stack is added, so column 0 shows just the grid's blue background.
                itemGrid.Children.Add(undoStack);
                return itemGrid;
            });
        }
    }
}
