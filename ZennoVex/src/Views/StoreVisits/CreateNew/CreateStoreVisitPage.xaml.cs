/*
 * Code-behind for a build-time compiled XAML page deriving from BasePage; construction only loads
 * its markup.
 */
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.StoreVisits.CreateNew
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateStoreVisitPage : BasePage
    {
        public CreateStoreVisitPage()
        {
            // Builds the controls declared in the XAML; without this call the page stays empty.
            InitializeComponent();
        }
    }
}
