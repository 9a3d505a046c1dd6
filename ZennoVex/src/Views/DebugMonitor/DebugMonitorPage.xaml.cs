/*
 * A XAML-compiled page that, on Initialize, binds itself to a new DebugMonitorViewModel and sets
 * its bar title.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.ViewModels.DebugMonitor;
using ZennoVex.Views.BaseViews;

namespace ZennoVex.Views.DebugMonitor
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DebugMonitorPage : BasePage
	{
		public DebugMonitorPage ()
		{
			InitializeComponent();
		}

		public override void Initialize()
		{
			// Each Initialize call replaces the binding context with a fresh view model, dropping
			// earlier state.
			BindingContext = new DebugMonitorViewModel();
            ViewModel.BarTitle = "Debug monitor";
        }
    }
}
