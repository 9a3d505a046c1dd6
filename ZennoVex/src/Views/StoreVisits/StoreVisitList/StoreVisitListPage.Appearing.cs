/*
 * Root master page listing store visits, built from its compiled XAML. It adds no behaviour of its
 * own on appearing: BasePage supplies the status bar effect and, on Android, the scan-barcode
 * alert subscription.
 */
using Xamarin.Forms;
using Lottie.Forms;
using Syncfusion.ListView.XForms;

using CarouselView.FormsPlugin.Abstractions;

using ZennoVex.Services.Navigation;
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.StoreVisits.StoreVisitList;
using ZennoVex.Resources;
using ZennoVex.Controls.Popovers;
using ZennoVex.Views.BaseViews;

namespace ZennoVex.Views.StoreVisits.StoreVisitList
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    [Master]
    [Root(NavigationStack.NotDefined)]
    public partial class StoreVisitListPage: BasePage
    {
        #region Public Constructors
        public StoreVisitListPage(): base()
        {
            InitializeComponent();
        }
        #endregion

        #region Protected Method
        /// <summary>
        /// Logic added here must still call base.OnAppearing, or those subscriptions are lost.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        #endregion
    }
}
