/*
 * Xamarin.Forms page whose Initialize supplies a default KbArticlesListViewModel only when no such
 * view model is bound yet.
 */
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.ViewModels.KnowledgeBase.KbArticlesList;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.KnowledgeBase.KbArticlesList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Master]
    public partial class KbArticlesListPage : BasePage
    {
        /// <summary>
        /// Yields null instead of throwing when the binding context is unset or of another type.
        /// </summary>
        public KbArticlesListViewModel ViewModel => BindingContext as KbArticlesListViewModel;

        public KbArticlesListPage()
        {
            InitializeComponent();
        }

        public override void Initialize()
        {
            // A view model that is already bound is kept, so later Initialize calls don't replace
            // it.
            if (ViewModel is null)
            {
                BindingContext = new KbArticlesListViewModel();
            }
        }
    }
}
