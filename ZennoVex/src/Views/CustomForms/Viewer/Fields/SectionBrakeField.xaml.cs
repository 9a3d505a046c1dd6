/*
 * A list cell whose visible content comes from its paired, build-time-compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.CustomForms.Viewer.Fields
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SectionBrakeField : ViewCell
    {
        public SectionBrakeField()
        {
            // Builds the cell's views from that XAML; without this call the cell renders empty.
            InitializeComponent();
        }
    }
}
