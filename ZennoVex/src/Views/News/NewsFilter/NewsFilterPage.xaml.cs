/*
 * Code-behind for a compiled XAML page that exposes its binding context as a NewsFilterViewModel.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.ViewModels.News.NewsFilter;
using ZennoVex.Views.BaseViews;

namespace ZennoVex.Views.News.NewsFilter
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsFilterPage : BasePage
    {
        /// <summary>
        /// Hides the base ViewModel and yields null whenever BindingContext is unset or another
        /// type.
        /// </summary>
        public new NewsFilterViewModel ViewModel
        {
            get { return BindingContext as NewsFilterViewModel; }
        }

        public NewsFilterPage()
        {
            InitializeComponent();
        }
    }
}
