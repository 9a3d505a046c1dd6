/*
 * Code-behind for a page carrying the navigation FullScreen attribute, whose XAML is compiled at
 * build time and built when the page is constructed.
 */
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Login.DomainSelector
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [FullScreen]
    public partial class DomainSelectorPage : BasePage
    {
        public DomainSelectorPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only calls the base version, so the page's initialization matches BasePage.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
