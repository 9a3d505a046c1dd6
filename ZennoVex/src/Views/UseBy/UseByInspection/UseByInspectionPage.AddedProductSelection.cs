/*
 * Configures the inspection page's empty-state stub and wires two list handlers. When the
 * added-products list receives an inspection view model as its binding context, it preselects the
 * inspection product whose name matches the view model's added product. Tapping any item in the
 * action popover closes it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Syncfusion.ListView.XForms;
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
		public UseByInspectionPage ()
		{
			InitializeComponent ();
            
            // The theme is read only here, so the stub image stays as chosen at construction even
            // if the theme later changes.
            InspectionPage.StubImageSource = Application.Current.UserAppTheme == OSAppTheme.Light ? "no_inspection.png" : "no_inspection_dark.png";
            InspectionPage.NoDataMessage = ZennoVex.Resources.AppStrings.NoInspectionDue;
            InspectionPage.IsPullToRefreshAvailable = true;
            InspectionPage.HasBottomPadding = true;
        }
        
        private void AddedProductsList_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Selection is synced only when the list's binding context changes, not when the view
            // model's own properties change.
            if (e.PropertyName != nameof(BindingContext)) return;
            if (AddedProductsList.BindingContext is not UseByInspectionViewModel vm) return;
            // Matching is by name, so the first product with that name wins; with no match or no
            // added product, the list passed holds a single null.
            AddedProductsList.SelectItems(new List<object>{vm.Inspection.Products.FirstOrDefault(p => p.Name == vm.AddedProduct?.Name)});
        }

        private void ActionPopoverList_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Any tap closes the popover, whichever item was chosen.
            ActionPopover.IsShown = false;
        }
	}
}
