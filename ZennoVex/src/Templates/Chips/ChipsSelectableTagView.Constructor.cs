/*
 * Builds the chip's compiled XAML layout and marks the chip as an accessibility element on
 * creation.
 */
using ZennoVex.Controls.GradientContentView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Templates.Chips
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public abstract partial class ChipsSelectableTagView : GradientContentView
    {
        public ChipsSelectableTagView ()
        {
            InitializeComponent ();

            // Exposes the whole chip to screen readers as one accessible element.
            Xamarin.Forms.AutomationProperties.SetIsInAccessibleTree(this, true);
        }
    }
}
