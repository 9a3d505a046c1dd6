/*
 * Page code-behind on BasePage that only loads its XAML-compiled layout.
 */
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.MobileIron {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MobileIronLoadingPage : BasePage {

		public MobileIronLoadingPage() {
			// Builds the elements declared in the page's XAML.
			InitializeComponent();
		}
	}
}
