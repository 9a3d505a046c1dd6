/*
 * Code-behind for a ViewCell whose content is defined entirely in its build-compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.CustomForms.Viewer.Fields
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NumberLineField : ViewCell
    {
        public NumberLineField()
        {
            // Builds the XAML-defined views; without this call the cell stays empty.
            InitializeComponent();
        }
    }
}
