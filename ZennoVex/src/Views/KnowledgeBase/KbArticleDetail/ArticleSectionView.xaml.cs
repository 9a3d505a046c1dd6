/*
 * Shows a web view that starts out loading, and its load handler sends the requested URL to the
 * parent's article-detail view model command.
 */
using ZennoVex.ViewModels.KnowledgeBase.KbArticleDetail;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.KnowledgeBase.KbArticleDetail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArticleSectionView : ContentView
    {
        public ArticleSectionView()
        {
            InitializeComponent();
            // Set after InitializeComponent, which creates WebViewContent from the XAML.
            WebViewContent.IsLoading = true;
        }

        private void WebViewContent_OnLoaded(object sender, Controls.WebViewAuth.LoadEventArgs e)
        {
            // With no parent, or a different binding context type, the URL is ignored.
            if (Parent?.BindingContext is KbArticleDetailViewModel viewModel)
            {
                viewModel.OpenUrlCommand.Execute(e.UrlRequest);
            }
        }
    }

}
