/*
 * Builds the header template for grouped store visit rows: a padded pale stack holding one label
 * that shows the group's Key. Colors and styles are resolved by looking in the page's resources
 * first, then in the application's.
 */
using ZennoVex.Resources;
using ZennoVex.Services.Navigation;
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.Views.BaseViews;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.StoreVisits.StoreVisitList
{
    public partial class StoreVisitListPage : BasePage
    {
        private DataTemplate CreateHeaderTemplate()
        {
            // The factory runs once per header, so each group gets its own layout and label.
            return new DataTemplate(() =>
            {
                var headerLayout = new StackLayout
                {
                    BackgroundColor = (Color)LookupResource("GrayVeryPaleColor"),
                    Padding = new Thickness(8, 4)
                };

                var headerLabel = new Label
                {
                    AutomationId = AutomationIds.StoreVisitListHeaderLabelId,
                    Style = (Style)LookupResource("ListHeaderLabelStyle"),
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Binds to the Key property of whatever group object becomes the header's binding
                // context.
                headerLabel.SetBinding(Label.TextProperty, "Key");

                headerLayout.Children.Add(headerLabel);
                return headerLayout;
            });
        }

        private object LookupResource(string key)
        {
            // Page entries are checked first, so they override application entries with the same
            // key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // Falls back to application resources. A key missing here makes the indexer throw
            // rather than return null.
            return Application.Current.Resources[key];
        }
    }
}
