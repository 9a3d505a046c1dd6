/*
 * Builds the compiled-XAML page for creating a calendar event, and makes each photo carousel item
 * a view that is given this page.
 */
namespace ZennoVex.Views.Calendar.EventCreate
{
    using System.Reactive.Disposables;
    using ZennoVex.Controls.ChipsView;
    using ZennoVex.ViewModels.Calendar.EventCreate;
    using ZennoVex.Views.BaseViews;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventCreatePage : BasePage
    {
        public EventCreatePage()
        {
            InitializeComponent();

            // This must come after InitializeComponent, which assigns PhotoCarouselView. The
            // factory builds a new CarouselImageView each time the template is used.
            this.PhotoCarouselView.ItemTemplate = new DataTemplate(() =>
            {
                return new Controls.PhotoCarouselView.CarouselImageView(this);
            });
        }
    }
}
