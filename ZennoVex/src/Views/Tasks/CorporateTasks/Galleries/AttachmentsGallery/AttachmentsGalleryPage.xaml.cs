/*
 * Attachments gallery page: Initialize supplies a fresh AttachmentsGalleryViewModel only when no
 * compatible binding context exists, and each binding context change shows the bar view.
 */
using ZennoVex.ViewModels.Tasks.CorporateTasks.Galleries.AttachmentsGallery;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.CorporateTasks.Galleries.AttachmentsGallery
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttachmentsGalleryPage : BasePage
    {
        /// <summary>
        /// Null when BindingContext is unset or of another type, which Initialize treats as
        /// missing.
        /// </summary>
        public AttachmentsGalleryViewModel ViewModel => BindingContext as AttachmentsGalleryViewModel;

        public AttachmentsGalleryPage()
        {
            InitializeComponent();
        }

        public override void Initialize()
        {
            if (ViewModel == null)
            {
                BindingContext = new AttachmentsGalleryViewModel();
            }

            HeaderView = HeaderView;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Skipped while BarView is null.
            if (BarView != null)
            {
                BarView.IsVisible = true;
            }
        }
    }
}
