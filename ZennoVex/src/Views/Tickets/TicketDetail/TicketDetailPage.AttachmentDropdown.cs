/*
 * Builds in code the row view for each attachment in the ticket detail page's attachment dropdown.
 * LoadDataTemplate lays out a fixed-height grid with a thumbnail and a loading spinner stacked on
 * it, a name label and an arrow icon. It then wraps the grid in a selectable cell with a thin
 * separator line. Row data arrives through bindings to the cell's binding context, while the
 * spinner binds to the thumbnail's own loading state.
 */
using FFImageLoading.Forms;
using ZennoVex.Controls.AttachmentPreviewImage;
using ZennoVex.Controls.ScaledCachedImage;
using ZennoVex.Controls.ViewCells;
using ZennoVex.Resources;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tickets.TicketDetail
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TicketDetailPage : BasePage
    {
        #region DataTemplates

        #region AttachmentDropdown

        private sealed class AttachmentDropdownItemTemplate
        {
            /// <summary>
            /// Each call builds a fresh view tree, so rows never share control instances.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Three columns: a 44-unit icon slot, a star column that takes all remaining width
                // for the name, and a 40-unit arrow slot. The resource lookups throw if the key is
                // missing or holds a value of another type.
                var grid = new Grid
                {
                    BackgroundColor = (Color)App.Current.Resources["BlueDarkColor"],
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    HeightRequest = 50,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(44, GridUnitType.Absolute) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute) },
                    }
                };

                var imgPreview = new AttachmentPreviewImage
                {
                    AutomationId = AutomationIds.TicketDetailAttachmentDropdownItemImageId,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 30,
                    HeightRequest = 30,
                };
                // "Source" has no explicit source, so it resolves against the row's binding
                // context.
                imgPreview.SetBinding(CachedImage.SourceProperty, new Binding("Source"));

                var activityIndicator = new ActivityIndicator
                {
                    AutomationId = AutomationIds.TicketDetailAttachmentDropdownItemActivityIndicatorId,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                };
                // The explicit source makes these bindings read IsLoading from the thumbnail
                // control rather than from the row item. Binding both IsVisible and IsRunning
                // makes the spinner appear and animate only while the image loads.
                activityIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLoading", source: imgPreview));
                activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsLoading", source: imgPreview));

                // Sized to match the 30x30 thumbnail so the overlay lines up; the 0.5 padding
                // insets both children slightly.
                var absoluteLayout = new AbsoluteLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 30,
                    HeightRequest = 30,
                    Padding = .5,
                };
                // With AbsoluteLayoutFlags.All, the rectangle (0, 0, 1, 1) is proportional and
                // fills the whole layout. The thumbnail and spinner therefore overlap, and the
                // spinner, added second, draws on top.
                absoluteLayout.Children.Add(imgPreview, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
                absoluteLayout.Children.Add(activityIndicator, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
                grid.Children.Add(absoluteLayout, 0, 0);

                var nameLabel = new Label
                {
                    AutomationId = AutomationIds.TicketDetailAttachmentDropdownItemNameId,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    Style = (Style)App.Current.Resources["LightNormalSemiboldStyle"]
                };
                nameLabel.SetBinding(Label.TextProperty, new Binding("DisplayName"));
                grid.Children.Add(nameLabel, 1, 0);

                var arrowImage = new ScaledCachedImage
                {
                    AutomationId = AutomationIds.TicketDetailAttachmentDropdownItemArrowIconId,
                    Source = "arrow_circle_white_right.png",
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                };
                // The arrow is hidden for items whose IsCanBePreviewed is false.
                arrowImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCanBePreviewed"));
                grid.Children.Add(arrowImage, 2, 0);

                // Spacing 0 puts the 0.5-high white BoxView directly under the 50-high grid as a
                // row separator.
                var cell = new SelectableViewCell
                {
                    View = new StackLayout
                    {
                        Spacing = 0,
                        Children =
                        {
                            grid,
                            new BoxView
                            {
                                HeightRequest = .5,
                                Color = Color.White
                            }
                        }
                    }
                };

                // The name scope attached to the cell registers the thumbnail under "ImgPreview".
                var nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);
                ((INameScope)nameScope).RegisterName("ImgPreview", imgPreview);
                // Any StyleId that is already set is kept; otherwise the thumbnail gets the same
                // name it was registered under.
                if (imgPreview.StyleId == null)
                {
                    imgPreview.StyleId = "ImgPreview";
                }

                return cell;
            }
        }

        #endregion

        #endregion
    }
}
