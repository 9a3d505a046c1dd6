/*
 * Builds the footer of the quick walk summary page in code. It is a white vertical stack that
 * holds four read-only info panels between two pale gray spacers. Each panel shows a property
 * found under the page's QuickWalk binding path. Converters and colors come through
 * FindStaticResource, which looks in the page's own resources first and then in the application's
 * resources. The finished layout is returned as an object for the caller to place.
 */
using ZennoVex.Resources;
using ZennoVex.Templates.Panels;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;

namespace ZennoVex.Views.QuickWalks.Summary
{
    public partial class SummaryQuickWalkPage : BasePage
    {
        private object CreateFooterView()
        {
            // Spacing is zero so the panels and spacers sit edge to edge, and the gaps come only
            // from the spacer heights and the 16-unit side margins.
            var layout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                BackgroundColor = Color.White,
                Spacing = 0
            };

            var topSpacer = new BoxView
            {
                HeightRequest = 30,
                Color = (Color)FindStaticResource("GrayPaleColor")
            };
            layout.Children.Add(topSpacer);

            var creatorPanel = new ImageTitleTextPanel();
            creatorPanel.SetValue(Element.AutomationIdProperty, AutomationIds.SummaryQuickWalkCreatorPanelId);
            // The image and the text both bind to QuickWalk.Creator through the same
            // UserConverter, so that one converter supplies the value for both properties.
            creatorPanel.SetBinding(ImageTitleTextPanel.ImageSourceProperty,
                new Binding("QuickWalk.Creator", converter: (IValueConverter)FindStaticResource("UserConverter")));
            creatorPanel.SetValue(ImageTitleTextPanel.TitleProperty, AppStrings.CREATEDBY);
            creatorPanel.SetBinding(ImageTitleTextPanel.TextProperty,
                new Binding("QuickWalk.Creator", converter: (IValueConverter)FindStaticResource("UserConverter")));
            creatorPanel.SetValue(ImageTitleTextPanel.WithArrowProperty, false);
            creatorPanel.SetValue(View.MarginProperty, new Thickness(16, 0));
            layout.Children.Add(creatorPanel);

            var datePanel = new IconTitleTextPanel();
            datePanel.SetValue(Element.AutomationIdProperty, AutomationIds.SummaryQuickWalkDatePanelId);
            datePanel.SetValue(IconTitleTextPanel.IconSourceProperty, "label_icon_create_date.png");
            datePanel.SetValue(IconTitleTextPanel.TitleProperty, AppStrings.CREATEDON);
            // The raw CreatedAt value is turned into display text by DateTimeFormatConverter, the
            // same converter the submitted date uses below.
            datePanel.SetBinding(IconTitleTextPanel.TextProperty,
                new Binding("QuickWalk.CreatedAt", converter: (IValueConverter)FindStaticResource("DateTimeFormatConverter")));
            datePanel.SetValue(IconTitleTextPanel.WithArrowProperty, false);
            datePanel.SetValue(View.MarginProperty, new Thickness(16, 0));
            layout.Children.Add(datePanel);

            var submittedPanel = new IconTitleTextPanel();
            submittedPanel.SetValue(Element.AutomationIdProperty, AutomationIds.SummaryQuickWalkSubmittedPanelId);
            // InverseBooleanConverter flips IsDraft, so the submitted date shows only when IsDraft
            // is false and a draft quick walk hides the whole panel.
            submittedPanel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("QuickWalk.IsDraft", converter: (IValueConverter)FindStaticResource("InverseBooleanConverter")));
            submittedPanel.SetValue(IconTitleTextPanel.IconSourceProperty, "label_icon_distribute_date.png");
            submittedPanel.SetValue(IconTitleTextPanel.TitleProperty, AppStrings.SUBMITTED_ON);
            submittedPanel.SetBinding(IconTitleTextPanel.TextProperty,
                new Binding("QuickWalk.SubmittedOn", converter: (IValueConverter)FindStaticResource("DateTimeFormatConverter")));
            submittedPanel.SetValue(IconTitleTextPanel.WithArrowProperty, false);
            submittedPanel.SetValue(View.MarginProperty, new Thickness(16, 0));
            layout.Children.Add(submittedPanel);

            var locationPanel = new IconTitleTextPanel();
            locationPanel.SetValue(Element.AutomationIdProperty, AutomationIds.SummaryQuickWalkLocationPanelId);
            locationPanel.SetValue(IconTitleTextPanel.IconSourceProperty, "details_location.png");
            locationPanel.SetValue(IconTitleTextPanel.TitleProperty, AppStrings.LOCATION);
            // No converter is set here, so the location name is shown as given.
            locationPanel.SetBinding(IconTitleTextPanel.TextProperty, new Binding("QuickWalk.Location.Name"));
            locationPanel.SetValue(IconTitleTextPanel.WithArrowProperty, false);
            locationPanel.SetValue(View.MarginProperty, new Thickness(16, 0));
            // The separator is switched off on the last panel only, since the bottom spacer
            // follows it directly.
            locationPanel.SetValue(IconTitleTextPanel.WithSeparatorProperty, false);
            layout.Children.Add(locationPanel);

            // The bottom spacer is twice the height of the top one, 60 against 30, and uses the
            // same pale gray color.
            var bottomSpacer = new BoxView
            {
                HeightRequest = 60,
                Color = (Color)FindStaticResource("GrayPaleColor")
            };
            layout.Children.Add(bottomSpacer);

            return layout;
        }

        private object FindStaticResource(string key)
        {
            // The page's own dictionary may be null, so it is checked before TryGetValue is
            // called, and a key found there wins over the application-wide entry.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // This fallback needs Application.Current to be set. The caller casts the result to
            // Color or IValueConverter, so a value of the wrong type fails at that cast.
            return Application.Current.Resources[key];
        }
    }
}
