/*
 * Modal view model for editing a task description. It takes plain text as navigation data and, on
 * Save, closes itself, returning HtmlText rather than Text. On Android it switches the window's
 * soft-input mode to Resize while the page is visible and restores the earlier mode when it
 * disappears.
 */
using System.Threading.Tasks;
using ZennoVex.Resources;
using ZennoVex.ViewModels.BaseViewModels;
using Xamarin.Essentials;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Application = Xamarin.Forms.Application;

namespace ZennoVex.ViewModels.Tasks.CreateEdit
{
	public class EditDescriptionViewModel : BaseViewModel
	{
		/// <summary>
		/// Set in OnAppearing and read in OnDisappearing, so restoring relies on OnAppearing having
		/// run first.
		/// </summary>
		private Xamarin.Forms.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust previousMode;

		public string Text { get; set; }
		public string HtmlText { get; set; }

		public override bool AllowOfflineExecution => true;
		public override string SaveBtnText => AppStrings.Done;

		public EditDescriptionViewModel() { }

		public override void Initialize(object navigationData = null)
		{
			base.Initialize(navigationData);

			// Non-string navigation data leaves Text unset.
			if (navigationData is string text)
			{
				Text = text;
			}
		}

		public override async Task Save()
		{
			 await NavigationService.CloseAsync(this, true, HtmlText);
		}
		
		public override void OnAppearing()
		{
			base.OnAppearing();

			// The current mode is captured before it is replaced, so OnDisappearing can put it
			// back.
			previousMode = Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.GetWindowSoftInputModeAdjust(Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>());
			Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>(), WindowSoftInputModeAdjust.Resize);
		}

		public override void OnDisappearing()
		{
			base.OnDisappearing();

			Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>(), previousMode);
		}
	}
}
