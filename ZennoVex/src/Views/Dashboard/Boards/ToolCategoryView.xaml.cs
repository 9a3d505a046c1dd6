/*
 * A Xamarin.Forms view whose whole layout comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Dashboard.Boards
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToolCategoryView : ContentView
	{
		public ToolCategoryView ()
		{
		  // Builds the XAML children; named elements stay null until this runs.
		  InitializeComponent ();
        }
	}
}
