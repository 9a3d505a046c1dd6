/*
 * Builds in code the row views for the inspection page's lists: a product cell, a red "Remove" tap
 * area and a cell for each secondary action. Each template class keeps the owning page in root,
 * and every LoadDataTemplate call builds a new view tree. Styles, colors and converters come from
 * GetStaticResource, which looks in the page's resources first.
 */
using Xamarin.Forms;
using ZennoVex.Controls.ViewCells;
using ZennoVex.Resources;
using ZennoVex.Views.BaseViews;
using ZennoVex.Views.UseBy.UseByChecklist;

namespace ZennoVex.Views.UseBy.UseByInspection {
	public partial class UseByInspectionPage : BasePage {

		/// <summary>
		/// A key not found in the page (or a null page) falls through to the application-wide
		/// dictionary, so page resources override app resources with the same key.
		/// </summary>
		static object GetStaticResource(UseByInspectionPage page, string key)
		{
			if (page != null && page.Resources != null && page.Resources.TryGetValue(key, out var value))
				return value;
			return Application.Current.Resources[key];
		}

		private sealed class InspectionProductCellTemplate
		{
			internal object[] parentValues;
			internal UseByInspectionPage root;
			internal object LoadDataTemplate()
			{
				var inspectionProductCell = new InspectionProductCell ();
				// The parent is found by its x:Name "InspectionPage", so renaming that element
				// breaks this lookup.
				inspectionProductCell.ParentPage = root.FindByName<BasePage>("InspectionPage");
				return inspectionProductCell;
			}
		}

		private sealed class RemoveItemTemplate
		{
			internal object[] parentValues;
			internal UseByInspectionPage root;
			internal object LoadDataTemplate()
			{
				var stackLayout = new StackLayout ();
				// The resource must hold a Color, or this cast throws while the row is being
				// built.
				stackLayout.BackgroundColor = (Color)GetStaticResource(root, "RedDarkColor");
				var SubmitGestureRecognizer = new TapGestureRecognizer ();
				SubmitGestureRecognizer.Tapped += root.TapGestureRecognizer_OnTapped;
				// Binding the parameter to "." passes the whole row item, so the page's tap
				// handler can tell which item to remove.
				SubmitGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
				stackLayout.GestureRecognizers.Add (SubmitGestureRecognizer);
				var StateLabel = new Label ();
				StateLabel.AutomationId = AutomationIds.UseByInspectionAddedProductsItemRemoveLabelId;
				StateLabel.VerticalTextAlignment = TextAlignment.Center;
				StateLabel.HorizontalTextAlignment = TextAlignment.Center;
				StateLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
				StateLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
				StateLabel.Style = (Style)GetStaticResource(root, "LightNormalStyle");
				StateLabel.Text = AppStrings.Remove;
				StateLabel.LineBreakMode = LineBreakMode.NoWrap;
				stackLayout.Children.Add (StateLabel);
				return stackLayout;
			}
		}

		private sealed class SecondaryActionItemTemplate
		{
			internal object[] parentValues;
			internal UseByInspectionPage root;
			internal object LoadDataTemplate()
			{
				var selectableViewCell = new SelectableViewCell ();
				var Label = new Label ();
				Label.AutomationId = AutomationIds.UseByInspectionSecondaryActionsItemLabelId;
				Label.VerticalOptions = LayoutOptions.Center;
				Label.HorizontalOptions = LayoutOptions.Start;
				Label.VerticalTextAlignment = TextAlignment.Center;
				Label.HeightRequest = 40d;
				Label.LineBreakMode = LineBreakMode.NoWrap;
				var converter = (IValueConverter)GetStaticResource(root, "EnumToMultilingualStringConverter");
				// The item itself is an enum value, and the converter turns it into the displayed
				// text.
				Label.SetBinding(Label.TextProperty, new Binding(".", converter: converter));
				Label.Style = (Style)GetStaticResource(root, "LightNormalStyle");
				selectableViewCell.View = Label;
				return selectableViewCell;
			}
		}
	}
}
