/*
 * Shows the full-screen startup page, binding a StartupViewModel (created in Initialize if none
 * was set) whose progress callback drives the progress bar. The callback is hooked in Initialize
 * and detached in Dispose, while a repeating breathing animation scales the loading image.
 */
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.ViewModels.Startup;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Startup
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    [FullScreen]
	public partial class StartupPage : BasePage
	{
		#region Properties

		public StartupViewModel ViewModel => BindingContext as StartupViewModel;

		#endregion

		#region Constructors

		public StartupPage()
		{			
			InitializeComponent();
		}

		#endregion

		#region Overrides

        public override void Initialize()
        {
            base.Initialize();

			if (ViewModel == null)
            {
				BindingContext = new StartupViewModel();
			}

			// Set after the fallback above so ViewModel is non-null here.
			ViewModel.OnProgressChanged = OnProgressChanged;

			//Breathing Animation
			var animation = new Animation();

			var shrinkAnimation = new Animation(v => loadingImage.Scale = v, 1, 1.3, Easing.CubicIn);
			// Each 1000 ms cycle scales up for 400 ms, holds at 1.3 for 50 ms, then scales down
			// for 400 ms.
			animation.Add(0, 0.4, shrinkAnimation);

			var expandAnimation = new Animation(v => loadingImage.Scale = v, 1.3, 1, Easing.CubicOut);
			animation.Add(0.45, 0.85, expandAnimation);

			// Repeats until aborted; on finish the scale is reset to 1.
			animation.Commit(loadingImage, "Breathing", length: 1000, rate: 16, repeat: () => true, finished: (d, b) => loadingImage.Scale = 1);
		}

		private void OnProgressChanged(double value)
		{		
			// The callback may arrive off the UI thread, so the 400 ms bar animation is marshalled
			// to the main thread.
			Device.BeginInvokeOnMainThread(() =>
			{
				progressBar.ProgressTo(value, 400, Easing.Linear);
			});
		}

		public override void Dispose()
		{
			base.Dispose();

			// Detaching stops the view model from calling back into this page.
			if (ViewModel != null)
				ViewModel.OnProgressChanged = null;
		}

		#endregion
	}
}
