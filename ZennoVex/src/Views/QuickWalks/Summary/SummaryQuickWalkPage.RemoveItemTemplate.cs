/*
 * Builds a data template in which each item is a white two-column grid: a star-width column left
 * empty and a fixed 100-unit red column holding a centred "Remove" label. Tapping the red column
 * raises MenuItem_Validate. Colour and style lookups go through GetStaticResource, which checks
 * page resources before application resources.
 */
using ZennoVex.Resources;
using ZennoVex.Services;
using ZennoVex.ViewModels.QuickWalks;
using ZennoVex.ViewModels.QuickWalks.Summary;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.QuickWalks.Summary
{
	public partial class SummaryQuickWalkPage : BasePage
    {
        private DataTemplate CreateRemoveItemTemplate()
        {
            // The factory runs for every item the template creates, so each row gets its own grid
            // and tap recognizer.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    BackgroundColor = Color.White,
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = new GridLength(100) }
                    }
                };

                var removeLayout = new StackLayout
                {
                    BackgroundColor = (Color)GetStaticResource("RedDarkColor")
                };
                Grid.SetColumn(removeLayout, 1);

                var tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += MenuItem_Validate;
                // Binding to "." passes the row's own BindingContext, the item itself, as the
                // command parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                removeLayout.GestureRecognizers.Add(tapGesture);

                var removeLabel = new Label
                {
                    AutomationId = AutomationIds.SummaryQuickWalkItemRemoveLabelId,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Style = (Style)GetStaticResource("LightNormalStyle"),
                    Text = AppStrings.Remove
                };

                removeLayout.Children.Add(removeLabel);
                grid.Children.Add(removeLayout);
                return grid;
            });
        }

        private object GetStaticResource(string key)
        {
            // Page-level resources take precedence. A key missing from both dictionaries reaches
            // the application indexer unguarded.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }
    }
}
