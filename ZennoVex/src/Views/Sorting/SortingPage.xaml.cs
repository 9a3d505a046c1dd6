/*
 * Code-behind for a BasePage-derived page whose whole layout comes from its compiled XAML markup.
 */
using Syncfusion.ListView.XForms;
using ZennoVex.Resources;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Sorting
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SortingPage : BasePage
    {
        public SortingPage()
        {
            // Builds the controls declared in the XAML; without it the page stays empty.
            InitializeComponent();
        }
    }
}
