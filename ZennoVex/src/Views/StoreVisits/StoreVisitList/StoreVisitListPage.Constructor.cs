/*
 * Builds the store visit list page from its XAML markup, which the XamlCompilation attribute has
 * compiled at build time instead of being parsed at runtime.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.Services.Navigation;
using ZennoVex.Views.BaseViews;
using Syncfusion.ListView.XForms;

namespace ZennoVex.Views.StoreVisits.StoreVisitList
{
    [XamlCompilation(XamlCompilationOptions.Compile), Root(NavigationStack.NotDefined), Master]
    public partial class StoreVisitListPage : BasePage
    {
        public StoreVisitListPage()
        {
            // Creates the elements declared in the page's XAML; fields for named controls stay
            // null until this call returns.
            InitializeComponent();
        }
    }
}
