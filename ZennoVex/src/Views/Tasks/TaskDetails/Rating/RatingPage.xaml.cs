/*
 * Defines a rating page whose XAML markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Resources;
using ZennoVex.Views.BaseViews;

namespace ZennoVex.Views.Tasks.TaskDetails.Rating
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RatingPage : BasePage
	{
		public RatingPage()
        {
			// Builds the page from its markup; named elements stay null until this runs.
			InitializeComponent();
		}
	}
}
