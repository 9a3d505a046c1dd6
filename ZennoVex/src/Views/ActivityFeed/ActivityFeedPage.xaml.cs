/*
 * Sets up its own ActivityFeedViewModel in Initialize when no such view model is bound yet, then
 * hands over to the base page's setup.
 */
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.ViewModels.ActivityFeed;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.ActivityFeed
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [Master]
    public partial class ActivityFeedPage : BasePage
    {
        public ActivityFeedViewModel ViewModel => BindingContext as ActivityFeedViewModel;

        public ActivityFeedPage()
        {
            InitializeComponent();
        }

        public override void Initialize()
        {
            if (ViewModel == null)
            {
                // Any binding context that is not an ActivityFeedViewModel is replaced here.
                BindingContext = new ActivityFeedViewModel();
                ViewModel.Initialize(null);
                ViewModel.OnInitialized();
            }

            // Runs after the view model is bound, so the base setup can apply page values to it.
            base.Initialize();
        }
    }
}
