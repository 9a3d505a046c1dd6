/*
 * Builds the swipe template for the validation summary list: a blue grid whose right-hand column
 * holds a green, tappable "Validate" label. Colours and the label style are looked up in the
 * page's own resources first, then in the application's. A tap raises MenuItem_Validate with the
 * tapped row's item as the command parameter.
 */
using Syncfusion.ListView.XForms;
using ZennoVex.Resources;
using ZennoVex.Services;
using ZennoVex.ViewModels.Tasks.ValidationTask;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static ZennoVex.Resources.AppStrings;

namespace ZennoVex.Views.Tasks.ValidationTask.ValidationTaskSummary
{
    public partial class ValidationTaskSummaryPage : BasePage
    {
        private DataTemplate CreateValidateSwipeTemplate()
        {
            // The factory runs once for each swipe view it creates, so every row gets its own
            // grid, tap recognizer and handler subscription.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    BackgroundColor = (Color)FindResource("BlueColor"),
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = 100 }
                    }
                };

                var validateLayout = new StackLayout
                {
                    BackgroundColor = (Color)FindResource("GreenColor")
                };
                // Column 1 is the fixed 100-unit column, so the green area stays 100 wide while
                // column 0 stretches and shows the grid's blue.
                Grid.SetColumn(validateLayout, 1);

                var validateTap = new TapGestureRecognizer();
                validateTap.Tapped += MenuItem_Validate;
                // A "." path binds the parameter to the row's binding context, which tells the
                // handler which item was swiped.
                validateTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                validateLayout.GestureRecognizers.Add(validateTap);

                var validateLabel = new Label
                {
                    AutomationId = AutomationIds.ValidationTaskSummaryValidateReadyItemsValidateLabel,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Style = (Style)FindResource("LightNormalStyle"),
                    Text = AppStrings.Validate
                };

                validateLayout.Children.Add(validateLabel);
                grid.Children.Add(validateLayout);
                return grid;
            });
        }

        private object FindResource(string key)
        {
            // A key in the page dictionary takes precedence over an application-level one with the
            // same name.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // A key absent from both dictionaries makes this indexer throw instead of returning
            // null.
            return Application.Current.Resources[key];
        }
    }
}
