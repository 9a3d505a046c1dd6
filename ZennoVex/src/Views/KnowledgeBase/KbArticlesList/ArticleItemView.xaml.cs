/*
 * Code-behind for a XAML-compiled content view; the constructor only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.KnowledgeBase.KbArticlesList
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ArticleItemView : ContentView
	{
		public ArticleItemView()
		{
			// Creates the child elements declared in the XAML.
			InitializeComponent();
		}
	}
}
