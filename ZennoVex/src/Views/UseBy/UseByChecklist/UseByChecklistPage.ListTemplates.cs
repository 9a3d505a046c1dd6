/*
 * Builds the three row templates of a grouped checklist list. The group header shows the group's
 * key as a title, with a tappable sort icon at its bottom-right corner. Each product row is an
 * InspectionProductCell linked to ChecklistPage. The footer is a blank white strip. Font sizes
 * come from the page's resources first and then from the application's, and each template's
 * factory builds fresh views every time a row is realized.
 */
using Syncfusion.ListView.XForms;
using ZennoVex.Controls.Popovers;
using ZennoVex.Controls.StackListControl;
using ZennoVex.Models;
using ZennoVex.Resources;
using ZennoVex.Templates.Views;
using ZennoVex.ViewModels.UseBy;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;


namespace ZennoVex.Views.UseBy.UseByChecklist
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UseByChecklistPage : BasePage
    {
        #region Declare

        #endregion Declare

        #region Initial

        private DataTemplate CreateGroupHeaderTemplate()
        {
            // The lambda runs once per realized header, so each header gets its own views and its
            // own tap recognizer wired to the shared handler.
            return new DataTemplate(() =>
            {
                var headerLayout = new AbsoluteLayout
                {
                    HeightRequest = 76d,
                    BackgroundColor = Color.White
                };

                var subHeader = new SubHeaderView
                {
                    AutomationId = AutomationIds.UseByChecklistProductItemSubheaderId,
                    VerticalOptions = LayoutOptions.EndAndExpand
                };
                // Binds to the Key of the header's binding context, which is the group's key.
                subHeader.SetBinding(SubHeaderView.TitleProperty, "Key");
                AbsoluteLayout.SetLayoutFlags(subHeader, AbsoluteLayoutFlags.All);
                // With All flags, bounds (0,0,1,1) make the subheader fill the whole 76-unit
                // header.
                AbsoluteLayout.SetLayoutBounds(subHeader, new Rectangle(0d, 0d, 1d, 1d));
                var fontSize = new OnIdiom<double>
                {
                    Phone = (double)GetStaticResource("FontNormalSize"),
                    Tablet = (double)GetStaticResource("FontBiggerSize")
                };
                // Casting OnIdiom picks the Phone or Tablet value for the running device; the
                // resource casts require each value to be a boxed double.
                subHeader.SetValue(SubHeaderView.FontSizeProperty, (double)fontSize);
                headerLayout.Children.Add(subHeader);

                var sortLayout = new StackLayout
                {
                    Padding = new Thickness(3d),
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.End
                };
                AbsoluteLayout.SetLayoutFlags(sortLayout, AbsoluteLayoutFlags.PositionProportional);
                // Proportional position (1,1) with auto size pins the icon's stack to the
                // bottom-right, drawn over the subheader because it is added later.
                AbsoluteLayout.SetLayoutBounds(sortLayout, new Rectangle(1d, 1d, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
                var sortTap = new TapGestureRecognizer();
                sortTap.Tapped += SortButton_OnClicked;
                sortLayout.GestureRecognizers.Add(sortTap);

                var sortIcon = new Image
                {
                    AutomationId = AutomationIds.UseByChecklistProductItemSortIconId,
                    Source = ImageSource.FromFile("sorting_button.png"),
                    BackgroundColor = Color.Transparent
                };
                sortLayout.Children.Add(sortIcon);
                headerLayout.Children.Add(sortLayout);

                return headerLayout;
            });
        }

        private DataTemplate CreateProductItemTemplate()
        {
            return new DataTemplate(() =>
            {
                // ChecklistPage is read when each cell is built, not when the template is created.
                var productCell = new InspectionProductCell
                {
                    ParentPage = ChecklistPage
                };
                return productCell;
            });
        }

        private DataTemplate CreateFooterTemplate()
        {
            return new DataTemplate(() =>
            {
                var footerLayout = new AbsoluteLayout
                {
                    HeightRequest = 48d,
                    BackgroundColor = Color.White
                };
                return footerLayout;
            });
        }

        private object GetStaticResource(string key)
        {
            // Looks in the page's dictionary first; if absent, the application-level indexer is
            // used, which throws when the key is missing there as well.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }

        #endregion Initial
    }
}
