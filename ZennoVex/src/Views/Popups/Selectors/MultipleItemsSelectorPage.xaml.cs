/*
 * Popup selector page that exposes its binding context as a multiple-items view model.
 */
using System.Runtime.CompilerServices;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Controls.ChipsView;
using ZennoVex.ViewModels.Popups.Selectors;

namespace ZennoVex.Views.Popups.Selectors
{
    public partial class MultipleItemsSelectorPage : CommonItemSelectorPage
    {
        public new MultipleItemsSelectorViewModel ViewModel => BindingContext as MultipleItemsSelectorViewModel;

        public MultipleItemsSelectorPage()
        {
            // Builds the controls declared in the page's XAML, so it must run before code touches
            // any of them.
            InitializeComponent();
        }
    }
}
