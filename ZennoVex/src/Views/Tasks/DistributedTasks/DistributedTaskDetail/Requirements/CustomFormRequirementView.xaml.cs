/*
 * Code-behind for a view whose layout is defined in XAML, compiled ahead of time; it adds no
 * behaviour.
 */
using ZennoVex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.DistributedTasks.DistributedTaskDetail.Requirements
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CustomFormRequirementView : ContentView
	{
		public CustomFormRequirementView()
		{
			// Builds the XAML-defined content; named elements are null until this runs.
			InitializeComponent();
		}
	}
}
