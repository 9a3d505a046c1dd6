using System.Collections.Generic;
using ZennoVex.Controls.ViewCells;
using ZennoVex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ZennoVex.Views.Tickets.TicketDetail {

    /// <summary>
    /// TicketDetailPage
    /// </summary>
    public partial class TicketDetailPage : global::ZennoVex.Views.BaseViews.BasePage {

        private sealed partial class br {

            internal object LoadDataTemplate() {
                var cell = new SelectableViewCell();
                NameScope.SetNameScope(cell, new NameScope());

                var rowLayout = new StackLayout();
                rowLayout.Spacing = 0d;

                // Follower row
                var followerGrid = new Grid();
                followerGrid.HeightRequest = 50d;
                followerGrid.ColumnSpacing = 0d;
                followerGrid.RowSpacing = 0d;
                followerGrid.BackgroundColor = (Color)FindResource("BlueDarkColor");
                followerGrid.ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("44, *, 40");

                // User image
                var userImage = new global::ZennoVex.Controls.ScaledCachedImage.ScaledCachedImage();
                Grid.SetRow(userImage, 0);
                Grid.SetColumn(userImage, 0);
                userImage.HeightRequest = 30d;
                userImage.WidthRequest = 30d;
                userImage.AutomationId = AutomationIds.TicketDetailFollowersDropdownItemUserImageId;
                userImage.SetBinding(global::FFImageLoading.Forms.CachedImage.SourceProperty,
                    new Binding(".", converter: (IValueConverter)FindResource("UserConverter")));
                userImage.LoadingPlaceholder = (ImageSource)new global::FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("no_account_photo.png");
                userImage.ErrorPlaceholder = (ImageSource)new global::FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("no_account_photo.png");
                userImage.VerticalOptions = LayoutOptions.Center;
                userImage.HorizontalOptions = LayoutOptions.Center;
                followerGrid.Children.Add(userImage);

                // User name
                var userNameLabel = new Label();
                Grid.SetRow(userNameLabel, 0);
                Grid.SetColumn(userNameLabel, 1);
                userNameLabel.AutomationId = AutomationIds.TicketDetailFollowersDropdownItemUserNameLabelId;
                userNameLabel.SetBinding(Label.TextProperty,
                    new Binding(".", converter: (IValueConverter)FindResource("UserConverter")));
                userNameLabel.VerticalOptions = LayoutOptions.Center;
                userNameLabel.HorizontalOptions = LayoutOptions.Start;
                userNameLabel.Style = (Style)FindResource("LightNormalSemiboldStyle");
                followerGrid.Children.Add(userNameLabel);

                // Close image
                var closeImage = new global::ZennoVex.Controls.ScaledCachedImage.ScaledCachedImage();
                Grid.SetRow(closeImage, 0);
                Grid.SetColumn(closeImage, 2);
                closeImage.AutomationId = AutomationIds.TicketDetailFollowersDropdownItemCloseImageId;
                closeImage.Source = (ImageSource)new global::FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("fab_close.png");
                closeImage.VerticalOptions = LayoutOptions.Center;
                closeImage.HorizontalOptions = LayoutOptions.Center;
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += root.MenuItem_Complete;
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                closeImage.GestureRecognizers.Add(tapGestureRecognizer);
                followerGrid.Children.Add(closeImage);

                rowLayout.Children.Add(followerGrid);

                // Separator
                var separator = new BoxView();
                separator.HeightRequest = 0.5;
                separator.Color = Color.White;
                rowLayout.Children.Add(separator);

                cell.View = rowLayout;
                return cell;
            }

            private object FindResource(string key) {
                foreach (var parent in parentValues) {
                    var resources = parent is VisualElement element ? element.Resources : parent as ResourceDictionary;
                    if (resources != null && resources.TryGetValue(key, out var value))
                        return value;
                }
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var applicationValue))
                    return applicationValue;
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
