/*
 * Popup selector page that exposes its binding context as a marked-item view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.ViewModels.Popups.Selectors;

namespace ZennoVex.Views.Popups.Selectors
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MarkedItemSelectorPage : CommonItemSelectorPage
    {
        /// <summary>
        /// Returns null when BindingContext holds another type; callers holding a base-typed
        /// reference get the hidden base property instead.
        /// </summary>
        public new MarkedItemSelectorViewModel ViewModel => BindingContext as MarkedItemSelectorViewModel;

        public MarkedItemSelectorPage()
        {
            InitializeComponent();
        }
    }
}
