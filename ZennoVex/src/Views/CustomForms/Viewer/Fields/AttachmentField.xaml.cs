/*
 * Shows an attachment field as a list cell whose photo carousel draws each image with a
 * delete-cross icon.
 */
using ZennoVex.Controls.PhotoCarouselView;
using ZennoVex.Models.CustomForms.Fields;
using ZennoVex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.CustomForms.Viewer.Fields
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttachmentField : ViewCell
    {
        #region Properties
        /// <summary>
        /// Null when the binding context is not an AttachmentFieldVm.
        /// </summary>
        public AttachmentFieldVm ViewModel => BindingContext as AttachmentFieldVm;
        #endregion

        #region Constructors
        public AttachmentField()
        {
            InitializeComponent();

            // Set after InitializeComponent, which creates PhotoCarouselView; the factory builds a
            // fresh view per item.
            PhotoCarouselView.ItemTemplate = new DataTemplate(() =>
            {
                return new CarouselImageView()
                {
                    CrossImage = new FileImageSource()
                    {
                        File = "delete_image.png"
                    }
                };
            });
        }
        #endregion
    }
}
