/*
 * Sets up the store visit summary page's title, back title, pull-to-refresh and padding, and on
 * Initialize creates a view model only if none is bound yet.
 */
using ZennoVex.ViewModels.StoreVisits.Summary;
using ZennoVex.Resources;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;

namespace ZennoVex.Views.StoreVisits.Summary;

public partial class StoreVisitSummaryPage : BasePage
{
    /// <summary>
    /// Yields null when BindingContext is unset or holds another type.
    /// </summary>
    public StoreVisitSummaryViewModel ViewModel => BindingContext as StoreVisitSummaryViewModel;

    public StoreVisitSummaryPage()
    {
        InitializeComponent();
        NavigationPage.SetBackButtonTitle(this, string.Empty);
        Title = AppStrings.Details;
        IsPullToRefreshAvailable = true;
        HasBottomPadding = true;
    }

    public override void Initialize()
    {
        // Keeps any view model assigned beforehand rather than replacing it.
        if (ViewModel == null)
        {
            BindingContext = new StoreVisitSummaryViewModel();
        }

        // Runs only after a view model is in place.
        base.Initialize();
    }
}
