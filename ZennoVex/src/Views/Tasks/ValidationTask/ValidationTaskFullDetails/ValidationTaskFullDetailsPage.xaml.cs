/*
 * Xamarin.Forms page built on BasePage, with its layout taken from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Views.BaseViews;

namespace ZennoVex.Views.Tasks.ValidationTask.ValidationTaskFullDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ValidationTaskFullDetailsPage : BasePage
    {
        public ValidationTaskFullDetailsPage()
        {
            // Creates the controls declared in the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
