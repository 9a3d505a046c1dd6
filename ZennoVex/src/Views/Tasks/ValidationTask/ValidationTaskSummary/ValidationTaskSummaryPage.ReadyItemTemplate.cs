/*
 * Builds the row template for the ready-to-validate list: a 50-high dark bar holding a status
 * icon, the item's location text and a right arrow, with a half-unit white divider under it.
 * InitializeComponent creates it once and assigns it as the ready list's ItemTemplate.
 */
using Xamarin.Forms;
using ZennoVex.Controls.ScaledCachedImage;
using ZennoVex.Resources;
using ZennoVex.Views.BaseViews;

namespace ZennoVex.Views.Tasks.ValidationTask.ValidationTaskSummary
{
	public partial class ValidationTaskSummaryPage : BasePage
	{
		private DataTemplate CreateReadyItemTemplate()
		{
			// The factory runs once per list item, so every item gets its own views rather than
			// sharing one instance.
			return new DataTemplate(() =>
			{
				// Zero spacing keeps the divider flush against the bar.
				var layout = new StackLayout
				{
					Spacing = 0d
				};

				// The string is parsed the same way as a XAML ColumnDefinitions value, giving two
				// fixed 42-unit columns around a star column. On a 360-wide row, the location
				// column gets 360 - 84 = 276.
				var grid = new Grid
				{
					ColumnSpacing = 0d,
					RowSpacing = 0d,
					HeightRequest = 50d,
					BackgroundColor = (Color)FindStaticResource("BlueDarkColor"),
					ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("42, *, 42")
				};

				var statusImage = new ScaledCachedImage
				{
					Source = "validation_ready.png",
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center,
					HeightRequest = 16d,
					WidthRequest = 16d
				};
				Grid.SetRow(statusImage, 0);
				Grid.SetColumn(statusImage, 0);
				grid.Children.Add(statusImage);

				var locationLabel = new Label
				{
					AutomationId = AutomationIds.ValidationTaskSummaryValidateReadyItemLocationLabel,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					Style = (Style)FindStaticResource("LightNormalSemiboldStyle")
				};
				// Resolved against each item's binding context.
				locationLabel.SetBinding(Label.TextProperty, "LocationDepartmentText");
				Grid.SetRow(locationLabel, 0);
				Grid.SetColumn(locationLabel, 1);
				grid.Children.Add(locationLabel);

				// Centred in the 42-unit column 2, mirroring the status icon in column 0.
				var arrowImage = new ScaledCachedImage
				{
					Source = "arrow_circle_white_right.png",
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center,
					HeightRequest = 16d,
					WidthRequest = 16d
				};
				Grid.SetRow(arrowImage, 0);
				Grid.SetColumn(arrowImage, 2);
				grid.Children.Add(arrowImage);

				layout.Children.Add(grid);

				var separator = new BoxView
				{
					HeightRequest = 0.5,
					Color = Color.White
				};
				layout.Children.Add(separator);

				// The layout is returned as is rather than wrapped in a cell, unlike the not-ready
				// template, which wraps its layout in a SelectableViewCell.
				return layout;
			});
		}
	}
}
