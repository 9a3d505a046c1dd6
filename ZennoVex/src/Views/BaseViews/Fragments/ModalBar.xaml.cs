/*
 * Code-behind for a XAML-defined ContentView; the XamlCompilation attribute has its markup
 * compiled at build time.
 */
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;
using ZennoVex.Effects;
using ZennoVex.Resources;
using ZennoVex.Controls.ButtonRoundControl;
namespace ZennoVex.Views.BaseViews.Fragments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ModalBar : ContentView
	{
		public ModalBar ()
		{
			// Builds the child elements declared in the XAML; without this call the view would be
			// empty.
			InitializeComponent ();
		}
	}
}
