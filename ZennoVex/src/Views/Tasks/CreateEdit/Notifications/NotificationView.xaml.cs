/*
 * Code-behind for a compiled XAML notification view whose content comes from its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.CreateEdit.Notifications
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NotificationView : ContentView
	{
		public NotificationView ()
		{
            
            // Builds the elements declared in the markup, so it must run first.
            InitializeComponent ();
		}
	}
}
