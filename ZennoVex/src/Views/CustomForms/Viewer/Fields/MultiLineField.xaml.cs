/*
 * Backs a list cell whose content comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.CustomForms.Viewer.Fields
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultiLineField : ViewCell
    {
        public MultiLineField()
        {
            // Builds the XAML-declared content; without this call the cell has no view.
            InitializeComponent();
        }
    }
}
