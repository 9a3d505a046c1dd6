/*
 * Code-behind for a list cell whose layout comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.CustomForms.Viewer.Fields
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DateLineField : ViewCell
    {
        public DateLineField()
        {
            // Builds the XAML-declared content; without this call the cell has no view.
            InitializeComponent();
        }
    }
}
