/*
 * Code-behind for a Xamarin.Forms view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.DistributedTasks.DistributedTaskDetail.Requirements
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class QualityRatingRequirementView : ContentView
	{
		public QualityRatingRequirementView()
		{
			// Builds the XAML layout; named elements stay null until this runs.
			InitializeComponent();
		}
	}
}
