/*
 * Sets up the sort and filter buttons of the validation summary page, builds a cell template for
 * not-ready location rows, and connects the page's dropdowns and buttons to its view model once a
 * ValidationTaskSummaryViewModel becomes the binding context. Init runs after InitializeComponent
 * because it sets properties on controls the XAML creates. Button visibility and the department
 * placeholder follow view-model streams, and those subscriptions are added to Disposables.
 */
using System;
using System.Reactive.Disposables;
using ZennoVex.Controls.ViewCells;
using ZennoVex.Views.BaseViews;
using ZennoVex.ViewModels.Tasks.ValidationTask.ValidationTaskSummary;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.ValidationTask.ValidationTaskSummary
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ValidationTaskSummaryPage : BasePage
	{
		public ValidationTaskSummaryPage()
		{
			InitializeComponent();
			Init();
		}

		private void Init()
		{
			ValidationSortBtn.AreaImagePath = ImageAdapter.SortAZImage;
			ValidationSortBtn.AreaTextColor = Color.Black;
			ValidationSortBtn.AreaText = ZennoVex.Resources.Strings.ActionLocation;
			ValidationSortBtn.AreaWidthRequest = 100;
			ValidationSortBtn.UnderlineColor = Color.Black;

			// Tablets get a filter area as wide as the sort area (100); other idioms get half that
			// (50).
			if(Device.Idiom == TargetIdiom.Tablet)
				ValidationFilterBtn.AreaWidthRequest = 100;
			else
				ValidationFilterBtn.AreaWidthRequest = 50;

			ValidationFilterBtn.AreaImagePath = ImageAdapter.SortClosedImage;
			ValidationFilterBtn.AreaTextColor = Color.Black;
			ValidationFilterBtn.AreaText = ZennoVex.Resources.Strings.ActionFilter;
			ValidationFilterBtn.UnderlineColor = Color.Black;
		}

		/// <summary>
		/// Checks the page's own dictionary first, so a page-level entry overrides an
		/// application-level one with the same key.
		/// </summary>
		private object FindStaticResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;

			return Application.Current.Resources[key];
		}

		private DataTemplate CreateNotReadyLocationTemplate()
		{
			// The factory runs for each cell created, so every row gets its own label, grid and
			// separator.
			return new DataTemplate(() =>
			{
				var locationLabel = new Label
				{
					AutomationId = ZennoVex.Resources.AutomationIds.ValidationTaskSummaryNotReadyValidateItemLocationLabel,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					Style = (Style)FindStaticResource("LightNormalSemiboldStyle")
				};
				locationLabel.SetBinding(Label.TextProperty, "LocationDepartmentText");
				// Column 1 takes the width left after the fixed 42-unit column 0, which stays
				// empty and acts as a left indent.
				Grid.SetRow(locationLabel, 0);
				Grid.SetColumn(locationLabel, 1);

				var headerGrid = new Grid
				{
					HeightRequest = 50,
					ColumnSpacing = 0,
					RowSpacing = 0,
					BackgroundColor = (Color)FindStaticResource("BlueDarkColor"),
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = new GridLength(42) },
						new ColumnDefinition { Width = GridLength.Star }
					}
				};
				headerGrid.Children.Add(locationLabel);

				var layout = new StackLayout
				{
					Spacing = 0
				};
				layout.Children.Add(headerGrid);
				// A white BoxView 0.5 units high draws a separator under the header.
				layout.Children.Add(new BoxView
				{
					HeightRequest = 0.5,
					Color = Color.White
				});

				return new SelectableViewCell
				{
					View = layout
				};
			});
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			// Wiring happens only for this view-model type; each dropdown passes just its selected
			// item to the matching view-model method.
			if (BindingContext is ValidationTaskSummaryViewModel viewModel)
			{
				SelectDepartmentDropdown.ItemSelected += (_, args) => viewModel.SelectDepartmentDropdownItemSelected(args.SelectedItem);
				SelectMaterialDropdown.ItemSelected += (_, args) => viewModel.SelectMaterialDropdownItemSelected(args.SelectedItem);
				SelectEquipmentDropdown.ItemSelected += (_, args) => viewModel.SelectEquipmentDropdownItemSelected(args.SelectedItem);
				SelectStatusDropdown.ItemSelected += (_, args) => viewModel.SelectStatusDropdownItemSelected(args.SelectedItem);

				ValidationSortBtn.AreaTapped += async (_, _) => await viewModel.SortTapped();
				ValidationFilterBtn.AreaTapped += async (_, _) => await viewModel.FilterTapped();

				// Each emitted value shows or hides both buttons together.
				viewModel
					.TabSortFilterEnableVisibility
					.Subscribe(x =>
					{
						ValidationSortBtn.IsVisible = x;
						ValidationFilterBtn.IsVisible = x;
					})
					.DisposeWith(Disposables);

                viewModel
					.DeptDropdownAdditionalInfo
					.Subscribe(x => 
					{
						SelectDepartmentDropdown.DropdownFormattedPlaceholder = x;
					})
					.DisposeWith(Disposables);
            }
		}
	}
}
