/*
 * Defines a DataTemplate whose content comes from compiled XAML, loaded by its constructor.
 */
using ZennoVex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Popups.Selectors.ListItemTemplate
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IconLabelListItemTemplate : DataTemplate
    {
        public IconLabelListItemTemplate()
        {
            // Without this call the template has no content to create.
            InitializeComponent();
        }
    }
}
