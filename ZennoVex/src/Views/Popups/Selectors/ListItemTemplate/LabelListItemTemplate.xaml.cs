/*
 * A DataTemplate whose XAML is compiled at build time rather than parsed at runtime.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Popups.Selectors.ListItemTemplate
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LabelListItemTemplate : DataTemplate
    {
        public LabelListItemTemplate()
        {
            // Loads the template's XAML-defined content; without this call, the template stays
            // empty.
            InitializeComponent();
        }
    }
}
