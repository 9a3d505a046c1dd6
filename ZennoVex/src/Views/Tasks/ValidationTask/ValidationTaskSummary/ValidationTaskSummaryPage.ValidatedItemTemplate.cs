/*
 * Builds the view shown for one validated item: a 50-unit dark-blue row holding a centred
 * checkmark and a location label bound to the item, with a thin white line beneath it.
 */
using ZennoVex.Controls.ScaledCachedImage;
using ZennoVex.Resources;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.ValidationTask.ValidationTaskSummary
{
    public partial class ValidationTaskSummaryPage : BasePage
    {
        /// <summary>
        /// Each call creates a new tree of controls, so rows never share view instances; the label
        /// text comes only from the binding.
        /// </summary>
        private object LoadDataTemplate()
        {
            var checkmarkImage = new ScaledCachedImage
            {
                Source = "summary_checkmark.png",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 16,
                WidthRequest = 16
            };
            // Cell (0, 0) is the fixed 42-unit left column, so the 16×16 image sits centred in
            // that column.
            Grid.SetRow(checkmarkImage, 0);
            Grid.SetColumn(checkmarkImage, 0);

            var locationLabel = new Label
            {
                AutomationId = AutomationIds.ValidationTaskSummaryValidatedItemLocationLabel,
                Style = (Style) Application.Current.Resources["LightNormalSemiboldStyle"],
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(locationLabel, 0);
            Grid.SetColumn(locationLabel, 1);
            // The path is resolved against each row's BindingContext, so the item must expose
            // LocationDepartmentText.
            locationLabel.SetBinding(Label.TextProperty, "LocationDepartmentText");

            return new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    new Grid
                    {
                        // Both style and colour lookups cast straight from application resources,
                        // so these keys must exist there.
                        BackgroundColor = (Color) Application.Current.Resources["BlueDarkColor"],
                        HeightRequest = 50,
                        ColumnSpacing = 0,
                        RowSpacing = 0,
                        ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(42, GridUnitType.Absolute) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(42, GridUnitType.Absolute) }
                        },
                        Children =
                        {
                            checkmarkImage,
                            locationLabel,
                        }
                    },
                    new BoxView {HeightRequest = 0.5, Color = Color.White}
                }
            };
        }        
    }
}
