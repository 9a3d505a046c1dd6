/*
 * Builds the row template for the use-by checklist's category list. Each row is a full-size
 * rounded button showing the category name, with a 40x40 white circle and status image laid over
 * its left end. The button's Source is bound to the whole item, and clicks go to
 * Category_OnClicked. Style and colour lookups go through FindStaticResource, which checks the
 * page's resources and then the application's.
 */
using ZennoVex.Controls.StackListControl;
using System.Linq;
using ZennoVex.Resources;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Controls.ButtonRoundControl;
using ZennoVex.Controls.DrawingControls;
using ZennoVex.Controls.ScaledCachedImage;
using FFImageLoading.Forms;
using Color = Xamarin.Forms.Color;

namespace ZennoVex.Views.UseBy.UseByChecklist
{
    public partial class UseByChecklistPage : BasePage
    {
        #region Category item template
        private DataTemplate CreateCategoryItemTemplate()
        {
            // The factory runs once per realized item, so each row gets its own controls and its
            // own Clicked subscription.
            return new DataTemplate(() =>
            {
                var itemLayout = new AbsoluteLayout
                {
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.Start
                };

                var categoryButton = new ButtonRound();
                AbsoluteLayout.SetLayoutFlags(categoryButton, AbsoluteLayoutFlags.All);
                AbsoluteLayout.SetLayoutBounds(categoryButton, new Rectangle(0d, 0d, 1d, 1d));
                categoryButton.SetBinding(Button.TextProperty, "Name");
                categoryButton.AutomationId = AutomationIds.UseByChecklistCategoriesMenuItemButtonId;
                categoryButton.Style = (Style)FindStaticResource("TransparentButtonStyle");
                // The 60 left padding keeps the text clear of the 40-wide icon at the left edge,
                // leaving a 20-unit gap.
                categoryButton.Padding = new Thickness(60d, 0d, 20d, 0d);
                // A missing key returns null here, and unboxing null to Color throws.
                categoryButton.BackgroundColor = (Color)FindStaticResource("ShadowTransparentColor");
                categoryButton.Opacity = 0.6;
                categoryButton.HeightRequest = 40d;
                categoryButton.CornerRadius = 20;
                categoryButton.SetBinding(ButtonRound.SourceProperty, ".");
                categoryButton.Clicked += Category_OnClicked;
                itemLayout.Children.Add(categoryButton);

                // InputTransparent lets taps on the icon area pass through to the button
                // underneath.
                var iconLayout = new AbsoluteLayout { InputTransparent = true };
                AbsoluteLayout.SetLayoutFlags(iconLayout, AbsoluteLayoutFlags.PositionProportional);
                // With PositionProportional, the position (0,0) means the top-left corner, while
                // the 40x40 size stays in absolute units.
                AbsoluteLayout.SetLayoutBounds(iconLayout, new Rectangle(0d, 0d, 40d, 40d));

                var circle = new CircleShape { InputTransparent = true };
                AbsoluteLayout.SetLayoutFlags(circle, AbsoluteLayoutFlags.PositionProportional);
                AbsoluteLayout.SetLayoutBounds(circle, new Rectangle(0d, 0d, 40d, 40d));
                // A radius of 19 gives a 38-wide circle inside the 40 box, leaving a 1-unit margin
                // on each side.
                circle.SetValue(CircleShape.CircleRadiusProperty, 19d);
                circle.SetValue(CircleShape.ShapeColorProperty, Color.White);
                iconLayout.Children.Add(circle);

                var statusImage = new ScaledCachedImage
                {
                    AutomationId = AutomationIds.UseByChecklistCategoriesMenuItemImageId,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                AbsoluteLayout.SetLayoutFlags(statusImage, AbsoluteLayoutFlags.PositionProportional);
                AbsoluteLayout.SetLayoutBounds(statusImage, new Rectangle(0d, 0d, 40d, 40d));
                statusImage.SetBinding(CachedImage.SourceProperty, "StatusIcon");
                statusImage.InputTransparent = true;
                iconLayout.Children.Add(statusImage);

                itemLayout.Children.Add(iconLayout);
                return itemLayout;
            });
        }

        private object FindStaticResource(string key)
        {
            // Page-level resources are checked first, so they override application-level entries
            // with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // Returns null when neither dictionary holds the key.
            return null;
        }
        #endregion
    }
}
