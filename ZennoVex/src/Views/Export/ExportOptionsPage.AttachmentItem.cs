/*
 * Builds, in code, the row view for one attachment in the export options list: a 30-unit preview
 * image with a loading spinner over it, a name label and an arrow image, laid out in a
 * three-column grid above a thin separator. The image and label bind to Source and DisplayName on
 * the row's binding context. The spinner instead follows the preview image's own IsLoading, so it
 * appears only while that image reports it is loading.
 */
using System.Linq;
using FFImageLoading.Forms;
using ZennoVex.Controls.AttachmentPreviewImage;
using ZennoVex.Controls.ScaledCachedImage;
using ZennoVex.Models;
using ZennoVex.Resources;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Export
{
    public partial class ExportOptionsPage : BasePage
    {
        /// <summary>
        /// Being static with no captured state, each call returns a new, independent view tree.
        /// </summary>
        private static View CreateAttachmentItemView()
        {
            var imgPreview = new AttachmentPreviewImage
            {
                AutomationId = AutomationIds.ExportAttachmentstPreviewImageId,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 30d,
                HeightRequest = 30d
            };
            // Proportional flags with bounds (0,0,1,1) stretch the image over the whole preview
            // box; the spinner below uses the same bounds so both share one spot.
            AbsoluteLayout.SetLayoutFlags(imgPreview, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(imgPreview, new Rectangle(0d, 0d, 1d, 1d));
            imgPreview.SetBinding(CachedImage.SourceProperty, "Source");

            var loadingIndicator = new ActivityIndicator
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            AbsoluteLayout.SetLayoutFlags(loadingIndicator, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(loadingIndicator, new Rectangle(0d, 0d, 1d, 1d));
            // Giving the image as the binding source makes the spinner read the control's
            // IsLoading rather than the row's binding context.
            loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoading", source: imgPreview));
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsLoading", source: imgPreview));

            // The 30x30 box, start-aligned, sits inside the 44-wide first column, leaving 14 units
            // beside it.
            var previewLayout = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 30d,
                HeightRequest = 30d,
                Padding = new Thickness(0.5)
            };
            Grid.SetRow(previewLayout, 0);
            Grid.SetColumn(previewLayout, 0);
            previewLayout.Children.Add(imgPreview);
            // Added after the image, the spinner is drawn on top of it.
            previewLayout.Children.Add(loadingIndicator);

            var nameLabel = new Label
            {
                AutomationId = AutomationIds.ExportAttachmentstNameLabelId,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            Grid.SetRow(nameLabel, 0);
            Grid.SetColumn(nameLabel, 1);
            nameLabel.SetBinding(Label.TextProperty, "DisplayName");
            // A dynamic resource is looked up by key at runtime and reapplied if that resource
            // changes.
            nameLabel.SetDynamicResource(VisualElement.StyleProperty, "DarkNormalStyle");

            var arrowImage = new ScaledCachedImage
            {
                Source = "arrow_circle_gray_right.png",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetRow(arrowImage, 0);
            Grid.SetColumn(arrowImage, 2);

            // Columns are 44 and 42 fixed with the star column between, so the label gets the
            // remaining width and tail-truncates when the name is too long.
            var itemGrid = new Grid
            {
                HeightRequest = 49.5,
                ColumnSpacing = 0d,
                RowSpacing = 0d,
                BackgroundColor = Color.White,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(44d) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(42d) }
                }
            };
            itemGrid.Children.Add(previewLayout);
            itemGrid.Children.Add(nameLabel);
            itemGrid.Children.Add(arrowImage);

            var separator = new BoxView
            {
                HeightRequest = 0.5
            };
            separator.SetDynamicResource(BoxView.ColorProperty, "GrayLightColor");

            // Zero spacing lets the 49.5 grid plus the 0.5 separator fill the 50-unit height
            // exactly.
            var itemLayout = new StackLayout
            {
                Spacing = 0d,
                HeightRequest = 50d,
                AutomationId = AutomationIds.ExportAttachmentsItemId
            };
            itemLayout.Children.Add(itemGrid);
            itemLayout.Children.Add(separator);

            return itemLayout;
        }
    }
}
