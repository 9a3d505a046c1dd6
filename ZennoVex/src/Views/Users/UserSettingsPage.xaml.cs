/*
 * Defines a XAML-backed page tagged with the Master, Root and FullScreen attributes; it has no
 * logic beyond loading its markup.
 */
using ZennoVex.Services.Navigation;
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Users
{
	[Master]
	[Root(NavigationStack.NotDefined)]
	[FullScreen]
	public partial class UserSettingsPage : BasePage
	{
		public UserSettingsPage()
		{
			// Builds the controls declared in the paired XAML, so named elements stay null until
			// this call has run.
			InitializeComponent();
		}
	}
}
