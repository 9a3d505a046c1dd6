/*
 * A list item data template whose layout comes from its paired XAML, compiled at build time.
 */
namespace ZennoVex.Views.Popups.Selectors.ListItemTemplate
{
    using System.Runtime.CompilerServices;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CircleAbbrLabelItemTemplate : DataTemplate
    {
        public CircleAbbrLabelItemTemplate()
        {
            // Loads the content declared in the paired XAML into this template.
            InitializeComponent();
        }
    }
}
