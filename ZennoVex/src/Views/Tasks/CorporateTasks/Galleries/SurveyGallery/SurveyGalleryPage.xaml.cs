/*
 * Xamarin.Forms page for the survey gallery that creates its own SurveyGalleryViewModel only when
 * none is bound, and shows its bar view each time the binding context changes.
 */
using Xamarin.Forms;

using ZennoVex.ViewModels.Tasks.CorporateTasks.Galleries.SurveyGallery;
using ZennoVex.Views.BaseViews;

namespace ZennoVex.Views.Tasks.CorporateTasks.Galleries.SurveyGallery
{
    public partial class SurveyGalleryPage : BasePage
    {
        /// <summary>
        /// Yields null when the binding context is unset or of another type, which is the condition
        /// Initialize checks.
        /// </summary>
        public SurveyGalleryViewModel ViewModel => BindingContext as SurveyGalleryViewModel;

        public SurveyGalleryPage()
        {
            InitializeComponent();
        }

        public override void Initialize()
        {
            if (ViewModel is null)
            {
                BindingContext = new SurveyGalleryViewModel();
            }

            HeaderView = HeaderView;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // The bar view may be null, so it is checked before being shown.
            if (BarView != null)
            {
                BarView.IsVisible = true;
            }
        }
    }
}
