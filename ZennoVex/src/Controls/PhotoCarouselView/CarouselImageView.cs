/*
 * Builds one carousel item: an attachment preview, loading spinners, a tap action and a corner
 * delete control, all driven by bindings to the item's binding context. Both constructors build
 * the layout once, through GetView. GetView nests an inner layout holding the image, a spinner and
 * the delete control inside an outer layout that adds a second spinner. Tapping the image hands
 * the CarouselImageData to its OnTapped callback. Tapping the delete area runs a delete command
 * with the item's ImageId; the command comes from the page's binding context when a page is
 * passed, and from the item otherwise.
 */
using FFImageLoading.Forms;
using ZennoVex.Controls.AttachmentPreviewImage;
using Xamarin.Forms;

namespace ZennoVex.Controls.PhotoCarouselView
{
    public class CarouselImageView : ContentView
    {
        public AttachmentPreviewImage.AttachmentPreviewImage ImageView { get; set; }
        /// <summary>
        /// This is read only once, while the constructor builds the button, so assigning it later
        /// does not change the icon already shown.
        /// </summary>
        public FileImageSource CrossImage { get; set; } = "delete_image_blue.png";
        public CarouselImageView()
        {
            this.Content = GetView();
        }

        /// <summary>
        /// Passing a page makes the delete button use the page's view-model command rather than one
        /// carried by each item.
        /// </summary>
        public CarouselImageView(Page page)
        {
            this.Content = GetView(page);
        }

        private AbsoluteLayout GetView(Page page = null)
        {
            AbsoluteLayout view = new AbsoluteLayout { };
            // Bound against the inherited item context, so the whole inner layout is hidden while
            // that context's IsLoading reads true.
            view.SetBinding(IsVisibleProperty, nameof(AttachmentPreviewImage.AttachmentPreviewImage.IsLoading), converter: new Converters.InverseBooleanConverter());
            view.Padding = new Thickness(0, 10, 10, 0);
            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += (sender, args) =>
            {
                // The handler reads the inner layout's context, not the image's, because the
                // image's own context is rebound to the attachment below.
                if (view.BindingContext is CarouselImageData imageData)
                    imageData?.OnTapped?.Invoke(imageData);
            };
            ImageView = new AttachmentPreviewImage.AttachmentPreviewImage()
            {
                AutomationId = "PhotoCarouselItem"
            };
            ImageView.SetBinding(CachedImage.SourceProperty, "Source");
            ImageView.SetBinding(IsVisibleProperty, nameof(AttachmentPreviewImage.AttachmentPreviewImage.IsLoading), converter: new Converters.InverseBooleanConverter());
            // Once this resolves, the Source and IsLoading paths above are read from the item's
            // Attachment object rather than from the item.
            ImageView.SetBinding(BindingContextProperty, "Attachment");
            ImageView.VerticalOptions = LayoutOptions.Center;
            ImageView.HorizontalOptions = LayoutOptions.Center;
            AbsoluteLayout.SetLayoutBounds(ImageView, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(ImageView, AbsoluteLayoutFlags.All);
            view.Children.Add(ImageView);
            ImageView.GestureRecognizers.Add(tapGesture);

            // Its context is the image control itself, so it spins on the control's own IsLoading
            // rather than on a bound data property.
            var indicator = new ActivityIndicator
            {
                Color = new Color(0.5),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                BindingContext = ImageView
            };
            indicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(AttachmentPreviewImage.AttachmentPreviewImage.IsLoading));
            AbsoluteLayout.SetLayoutBounds(indicator, new Rectangle(.5, .5, 1, 1));
            AbsoluteLayout.SetLayoutFlags(indicator, AbsoluteLayoutFlags.All);
            view.Children.Add(indicator);
            var deleteImage = new Button
            {
                AutomationId = "PhotoCarouselItemDelete",
                ImageSource = CrossImage,
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Start,
                TranslationX = 5,
                TranslationY = -5
            };
            // Inside the 25x25 delete area, the proportional position (0,1) puts this 20x20 button
            // at x 0, y 5, and its translation then moves it to (5,0).
            AbsoluteLayout.SetLayoutBounds(deleteImage, new Rectangle(0, 1, 20, 20));
            AbsoluteLayout.SetLayoutFlags(deleteImage, AbsoluteLayoutFlags.PositionProportional);
            deleteImage.SetBinding(Button.CommandParameterProperty, "ImageId");
            if (page != null)
            {
                deleteImage.SetBinding(Button.CommandProperty, new Binding("BindingContext.ImageDeleteCommand", source: page));
            }
            else
            {
                deleteImage.SetBinding(Button.CommandProperty, nameof(CarouselImageData.ImageDeleteCommand));
            }

            var deleteView = new AbsoluteLayout()
            {
                TranslationX = 10,
                TranslationY = -10,
            };
            AutomationProperties.SetName(deleteView, ZennoVex.Resources.AppStrings.DeletePhoto);
            AbsoluteLayout.SetLayoutFlags(deleteView, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.YProportional);
            // The 25x25 area is anchored to the top-right corner and shifted 10 right and 10 up,
            // so it overhangs the image's corner.
            AbsoluteLayout.SetLayoutBounds(deleteView, new Rectangle(1, 0, 25, 25));
            deleteView.GestureRecognizers.Add(
                new TapGestureRecognizer()
                {
                    TappedCallback = (s, e) =>
                {
                    deleteImage.Command?.Execute(deleteImage.CommandParameter);
                }
                });
            deleteView.SetBinding(IsVisibleProperty, nameof(CarouselImageData.IsShowCrossImage));

            deleteView.Children.Add(deleteImage);
            view.Children.Add(deleteView);

            var loader = new ActivityIndicator
            {
                Color = new Color(0.5),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
            };

            // This spinner sits in the outer layout, so it stays visible while the inner layout is
            // hidden for loading.
            loader.SetBinding(IsVisibleProperty, nameof(AttachmentPreviewImage.AttachmentPreviewImage.IsLoading));
            loader.SetBinding(ActivityIndicator.IsRunningProperty, nameof(AttachmentPreviewImage.AttachmentPreviewImage.IsLoading));

            // The loader is added after the inner layout, so it draws on top of it; both are sized
            // to fill the whole item.
            var layout = new AbsoluteLayout();
            AbsoluteLayout.SetLayoutBounds(view, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(view, AbsoluteLayoutFlags.All);
            layout.Children.Add(view);
            AbsoluteLayout.SetLayoutBounds(loader, new Rectangle(.5, .5, 1, 1));
            AbsoluteLayout.SetLayoutFlags(loader, AbsoluteLayoutFlags.All);
            layout.Children.Add(loader);
            return layout;
        }
    }
}
