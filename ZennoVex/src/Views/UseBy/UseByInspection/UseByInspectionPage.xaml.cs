/*
 * Runs a Xamarin.Forms page for use-by inspection products. Initialize creates the view model only
 * when none is bound. Callers either run a product's primary action directly or open a popover of
 * its secondary actions; the chosen product is kept so that a tapped popover item runs against it.
 * The added-products list's height follows its item count, and each height change is copied into
 * its absolute layout bounds.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using ZennoVex.Controls.DrawingControls;
using ZennoVex.Controls.Popovers;
using ZennoVex.Converters;
using ZennoVex.Models.UseBy;
using ZennoVex.Services.Navigation;
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.ViewModels.UseBy.UseByInspection;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.UseBy.UseByInspection
{
	[Master]
	[Root(NavigationStack.NotDefined)]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UseByInspectionPage : BasePage
	{
		/// <summary>
		/// Set by SelectSecondaryAction and read by ActionPopoverList_OnItemTapped, so a popover
		/// tap acts on the last product passed in.
		/// </summary>
		private ProductVm _useByProduct;
		public UseByInspectionViewModel ViewModel => BindingContext as UseByInspectionViewModel;
		
		public UseByInspectionPage()
		{
			InitializeComponent();
			// The converter parameter is the height of one row: "118" on desktop and "80"
			// elsewhere.
			AddedProductsList.SetBinding(HeightRequestProperty,
				new Binding("AddedProducts.Count",
					converter: new ListViewHeightConverter(),
					converterParameter: Device.Idiom == TargetIdiom.Desktop ? "118" : "80"));
		}

		public override void Initialize()
		{
			// A binding context set before this call is kept as it is.
			if (ViewModel == null)
			{
				BindingContext = new UseByInspectionViewModel();
				ViewModel.Initialize(null);
				ViewModel.OnInitialized();
			}

			base.Initialize();
		}

		public async Task SelectPrimaryAction(ProductVm useByProduct)
		{
			ViewModel.IsActionPopoverVisible = false;
			await ViewModel.UseByProductActionInvoke(useByProduct, useByProduct.PrimaryAction);
		}

		public void SelectSecondaryAction(View viewParent, ProductVm useByProduct)
		{
			ViewModel.IsActionPopoverVisible = false;
			_useByProduct = useByProduct;
			// With no secondary actions no popover opens, but the stored product has already been
			// replaced.
			if (_useByProduct.SecondaryActions == null || _useByProduct.SecondaryActions.Count == 0)
				return;
			ActionPopoverStack.BindingContext = _useByProduct;
			// Each action gets 40 units plus the vertical padding; for example, 3 actions with
			// padding 8 and 8 give 136.
			ActionPopoverStack.HeightRequest = _useByProduct.SecondaryActions.Count * 40 + ActionPopoverStack.Padding.Top + ActionPopoverStack.Padding.Bottom;
			ActionPopover.PointerPosition = BubblePointerPosition.TopRight;
			ActionPopover.AnchorView = viewParent;
			ViewModel.IsActionPopoverVisible = true;
		}

		private async void ActionPopoverList_OnItemTapped(object sender, ItemTappedEventArgs e)
		{
			if (e.Item is ProductActionVm useByProductActionVm)
				await ViewModel.UseByProductActionInvoke(_useByProduct, useByProductActionVm);
		}

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
			ViewModel.RemoveAddedProductCommand.Execute(((TappedEventArgs)e).Parameter);
        }

        private void AddedProductsList_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
			if (e.PropertyName == HeightRequestProperty.PropertyName)
			{
				// A zero height is skipped, so the previous layout bounds stay in place.
				if (AddedProductsList.HeightRequest == 0)
					return;
                AbsoluteLayout.SetLayoutBounds(AddedProductsList, new Rectangle(0.0, 0.0, 1.0, AddedProductsList.HeightRequest));
                AddedProductsList.ForceLayout();

            }
		}
    }
}
