/*
 * Code-behind for a use-by checklist page: it groups a Syncfusion list of products, sends product
 * action taps to the view model, and runs an action popover and a sorting popover. A
 * secondary-action tap stores its product in _useByProduct so a later popover item tap can act on
 * it. A group's sort button stores that group's key in _subcategoryIndex so the name or code
 * choice knows which subcategory to re-sort. Sorting fades the list out, re-sorts through the view
 * model, restores the saved scroll offset and fades back in, with ViewModel.IsLoading blocking the
 * sort and category buttons meanwhile.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Syncfusion.DataSource;
using Syncfusion.DataSource.Extensions;
using Syncfusion.ListView.XForms;
using Syncfusion.ListView.XForms.Control.Helpers;
using ZennoVex.Controls.DrawingControls;
using ZennoVex.Controls.Popovers;
using ZennoVex.Controls.ScaledCachedImage;
using ZennoVex.Controls.SfListViewExtension;
using ZennoVex.Controls.StackListControl;
using ZennoVex.Models.UseBy;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.ViewModels.UseBy.UseByChecklist;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.UseBy.UseByChecklist
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class UseByChecklistPage : BasePage 
    {
        /// <summary>
        /// Product whose secondary actions fill the popover; set by SelectSecondaryAction and read
        /// when a popover item is tapped.
        /// </summary>
        private ProductVm _useByProduct;
        /// <summary>
        /// Scroll offset saved before a re-sort so ScrollTo can put the list back afterwards.
        /// </summary>
        private double _scrollY;
        /// <summary>
        /// Group key of the subcategory whose sort button was tapped; SortSubcategory re-sorts this
        /// one.
        /// </summary>
        private int _subcategoryIndex;
        
        /// <summary>
        /// Null until a binding context of this type is set, which Initialize checks.
        /// </summary>
        public UseByChecklistViewModel ViewModel => BindingContext as UseByChecklistViewModel;

        public DataTemplate ListViewItemTemplate { get; set; }

        public UseByChecklistPage ()
	    {
	        InitializeComponent();

	        // Groups items by GroupName; items that are not ProductVm get a null key, and
	        // GroupKeyComparer orders the groups.
	        UseByChecklistPageListView.DataSource.GroupDescriptors.Add(new GroupDescriptor()
            {
                PropertyName = "GroupKey",
                KeySelector = (x) => (x as ProductVm)?.GroupName,
                Comparer = new GroupKeyComparer()
            });
	    }

        public override void Initialize()
        {
            // A view model is created and initialized here only when none was assigned, so one
            // supplied beforehand is kept as is.
            if (ViewModel == null)
            {
                BindingContext = new UseByChecklistViewModel();
                ViewModel.Initialize(null);
                ViewModel.OnInitialized();
            }

            base.Initialize();
        }
        
        private void ListView_OnSelectionChanged(object sender, ItemSelectionChangedEventArgs e)
        {
            // Landscape tablet mode keeps the selection; otherwise it is cleared after every
            // change.
            if (DeviceService.IsLandscapeTabletMode)
                return;
            
            ClearSelecting();
        }
        
        private void ClearSelecting()
        {
            // Queued on the main thread, so the clear runs after the current selection-changed
            // handler returns.
            Device.BeginInvokeOnMainThread((() => UseByChecklistPageListView.SelectedItems.Clear()));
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

            // With no secondary actions the popover stays hidden, though _useByProduct has already
            // been replaced.
            if (_useByProduct.SecondaryActions == null || _useByProduct.SecondaryActions.Count == 0)
                return;

            ActionPopoverStack.BindingContext = _useByProduct;
            // One 40-unit row per action plus vertical padding: three actions with padding 8 top
            // and bottom give 3*40+8+8 = 136.
            ActionPopoverStack.HeightRequest = (_useByProduct.SecondaryActions.Count * 40) + 
                                               ActionPopoverStack.Padding.Top + ActionPopoverStack.Padding.Bottom;
            
            ActionPopover.PointerPosition = BubblePointerPosition.TopRight;
            ActionPopover.AnchorView = viewParent;
            ViewModel.IsActionPopoverVisible = true;
        }
        
        private async void ActionPopoverList_OnItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            // Taps on anything other than a ProductActionVm are ignored.
            if (!(e.Item is ProductActionVm action))
                return;

            await ViewModel.UseByProductActionInvoke(_useByProduct, action);
            // The popover binding is cleared only after the action finishes; popover visibility is
            // not touched here.
            ActionPopoverStack.BindingContext = null;
        }

        private void SortButton_OnClicked(object sender, EventArgs e)
        {
            if (ViewModel.IsLoading)
                return;
            
            // The button's binding context must be a list group; its first product supplies the
            // subcategory key.
            if (!(((View) sender).BindingContext is GroupResult groupResult))
                return;
            
            var useByProduct = groupResult.Items.ToList<ProductVm>().FirstOrDefault();
            
            if (useByProduct == null)
                return;

            _subcategoryIndex = useByProduct.GroupKey;
            ViewModel.IsSortingPopoverVisible = false;
            SortingPopover.PointerPosition = BubblePointerPosition.TopRight;
            SortingPopover.AnchorView = (View) sender;
            
            var sortType = ViewModel.GetSortTypeForSubcategory(_subcategoryIndex);
            
            // The check marks mirror the subcategory's current sort type so the popup shows the
            // active order.
            SortNamePopupImg.IsVisible = (sortType == UseByChecklistViewModel.SubcategorySortType.ByName);
            SortCodePopupImg.IsVisible = (sortType == UseByChecklistViewModel.SubcategorySortType.ByCode);
            ViewModel.IsSortingPopoverVisible = true;
        }
        
        private void SortByNamePopup_OnTapped(object sender, EventArgs e)
        {
            // Choosing the order already in effect just closes the popover without re-sorting.
            if (SortNamePopupImg.IsVisible)
            {
                ViewModel.IsSortingPopoverVisible = false;
                return;
            }
            
            SortCodePopupImg.IsVisible = false;
            SortNamePopupImg.IsVisible = true;
            SortSubcategory(UseByChecklistViewModel.SubcategorySortType.ByName);
        }

        private void SortByCodePopup_OnTapped(object sender, EventArgs e)
        {
            if (SortCodePopupImg.IsVisible)
            {
                ViewModel.IsSortingPopoverVisible = false;
                return;
            }
            
            SortNamePopupImg.IsVisible = false;
            SortCodePopupImg.IsVisible = true;
            SortSubcategory(UseByChecklistViewModel.SubcategorySortType.ByCode);
        }

        private async void SortSubcategory(UseByChecklistViewModel.SubcategorySortType sortType)
        {
            try
            {
                _scrollY = UseByChecklistPageListView.GetScrollView().ScrollY;
                ViewModel.IsSortingPopoverVisible = false;
                ViewModel.IsLoading = true;

                await UseByChecklistPageListView.FadeTo(0, 250);

                ViewModel.SortSubcategory(_subcategoryIndex, sortType);
                UseByChecklistPageListView.ScrollTo(_scrollY, false);

                // Gives the list 350 ms after the scroll before it fades back in.
                await Task.Delay(350);
            }
            finally
            {
                // Runs in finally so the list becomes visible and IsLoading is cleared even if the
                // re-sort throws.
                await UseByChecklistPageListView.FadeTo(1, 250);
                ViewModel.IsLoading = false;
            }
        }

        private void CategoriesMenuBtn_OnClicked(object sender, EventArgs e)
        {
            if (ViewModel.IsLoading)
                return;
            
            ViewModel.IsCategoriesPopoverVisible = true;
        }

        private void Category_OnClicked(object sender, EventArgs e)
        {
            // Hands the tapped ButtonRound's Source to the category command.
            ViewModel.SelectCategoryCommand.Execute((sender as Controls.ButtonRoundControl.ButtonRound).Source);
        }

        /// <summary>
        /// The empty override replaces the base pan handling for this page.
        /// </summary>
        protected override void PanGestureRecognizer_OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            // No need to hide popovers
        }
    }
}
