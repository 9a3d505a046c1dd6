/*
 * A page built from compiled XAML on BasePage, whose constructor only loads its markup.
 */
using ZennoVex.Views.BaseViews;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Calendar.EventDetail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventDetailPage : BasePage
    {
        public EventDetailPage()
        {
            // Builds the element tree declared in the page's XAML.
            InitializeComponent();
        }
    }
}
