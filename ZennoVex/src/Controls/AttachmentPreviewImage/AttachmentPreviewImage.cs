/*
 * Preview image for attachments that picks its scaling from what is shown and downsamples to the
 * view size. The bindable IsImage property switches between AspectFit and AspectFill. A new
 * binding context that is an AttachmentVm, or a gallery item carrying one, switches between
 * AspectFit and Fill and then invalidates measurement so layout recalculates.
 */
using FFImageLoading.Work;
using ZennoVex.Controls.ScaledCachedImage;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks.CorporateTasks;
using Xamarin.Forms;

namespace ZennoVex.Controls.AttachmentPreviewImage
{
    public class AttachmentPreviewImage : ZennoVex.Controls.ScaledCachedImage.ScaledCachedImage
    {
        #region Data

        /// <summary>
        /// Defaults to false and binds one way; the change callback forwards to the instance whose
        /// value changed.
        /// </summary>
        public static readonly BindableProperty IsImageProperty =
            BindableProperty.Create(nameof(IsImage), typeof(bool), typeof(AttachmentPreviewImage), false, BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) => ((AttachmentPreviewImage)bindable).IsImagePropertyChanged(bindable, (bool)oldValue, (bool)newValue));

        #endregion
        #region Properties

        void IsImagePropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is AttachmentPreviewImage image))
            {
                return;
            }

            image.Aspect = (newValue) ? Aspect.AspectFit : Aspect.AspectFill;
        }

        public bool IsImage
        {
            get => (bool)GetValue(IsImageProperty);
            set => SetValue(IsImageProperty, value);
        }

        #endregion
        #region Constructors
        public AttachmentPreviewImage()
        {
            DownsampleToViewSize = true;
        }
        #endregion
        #region Overrides

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext is AttachmentVm attachment)
            {
                InvalidateAspectRatio(attachment);
            }
            else if (BindingContext is AttachmentGalleryViewItem item)
            {
                InvalidateAspectRatio(item.Attachment);
            }
        }
        #endregion
        #region Methods

        void InvalidateAspectRatio(AttachmentVm attachmentVm)
        {
            // A null attachment, or one whose IsImage is not true, gets Fill, which stretches the
            // picture to the bounds.
            Aspect = attachmentVm?.IsImage == true ? Aspect.AspectFit : Aspect.Fill;

            InvalidateMeasure();
        }

        /// <summary>
        /// Lets outside code request a new layout measurement without changing Aspect.
        /// </summary>
        public void Invalidate()
        {
            InvalidateMeasure();
        }

        #endregion
    }
}
