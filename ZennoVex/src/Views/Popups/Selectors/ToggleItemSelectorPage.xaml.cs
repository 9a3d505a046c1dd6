/*
 * Popup selector page that exposes its binding context as a toggle-item view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.ViewModels.Popups.Selectors;

namespace ZennoVex.Views.Popups.Selectors
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToggleItemSelectorPage : CommonItemSelectorPage
    {
        /// <summary>
        /// The as-cast gives null rather than throwing when BindingContext holds a different view
        /// model type.
        /// </summary>
        public new ToggleItemSelectorViewModel ViewModel => BindingContext as ToggleItemSelectorViewModel;

        public ToggleItemSelectorPage()
        {
            InitializeComponent();
        }
    }
}
