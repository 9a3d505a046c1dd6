/*
 * Builds the user settings screen entirely in code and binds every part to view-model properties
 * by path name, so those names must match the bound view model. InitializeComponent assembles a
 * header, four setting sections, a debug button and a version footer into a three-row grid. It
 * then builds the device-location popover with two options. CreateSettingsSection hands back each
 * section's value label, and the device-location one is stored so the popover can anchor to it.
 * Styles and colors come only from application-level resources through GetResource<T>, so those
 * keys must exist before InitializeComponent runs.
 */
using Xamarin.Forms;

using ZennoVex.Effects;
using ZennoVex.Controls.Popovers;
using ZennoVex.Controls.DrawingControls;
using ZennoVex.Services.Navigation;
using ZennoVex.Services.Navigation.Attributes;
using ZennoVex.Resources;
using ZennoVex.Controls.ScaledCachedImage;
using ZennoVex.Views.BaseViews;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;

namespace ZennoVex.Views.Users
{
    public partial class UserSettingsPage : BasePage
    {
        /// <summary>
        /// Assigned inside InitializeComponent before the popover is built, because the popover's
        /// AnchorView binding uses this label as its source. The "." path makes the anchor the
        /// label itself.
        /// </summary>
        private Label DeviceLocationNameLabel;

        /// <summary>
        /// Builds the whole view in code: header at row 0, setting sections at row 1, version
        /// footer at row 2 of a grid inside a scroll view, with the device-location popover set as
        /// PopoverView.
        /// </summary>
        private void InitializeComponent()
        {
            IsPullToRefreshAvailable = true;
            HasSidePadding = false;

            var header = new Grid
            {
                BackgroundColor = GetResource<Color>("BlueDarkColor"),
                HeightRequest = 120,
                RowSpacing = 4,
                ColumnSpacing = 12,
                Padding = new Thickness(15, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 80 },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            Grid.SetRow(header, 0);
            Grid.SetColumn(header, 0);

            var userImage = new ScaledCachedImage
            {
                AutomationId = AutomationIds.SettingsUserImageId,
                LoadingPlaceholder = "no_account_photo.png",
                ErrorPlaceholder = "no_account_photo.png",
                HeightRequest = 70,
                WidthRequest = 70,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFill
            };
            userImage.SetBinding(CachedImage.SourceProperty, "UserImage");
            userImage.Transformations.Add(new CircleTransformation());
            var changePhotoTap = new TapGestureRecognizer();
            changePhotoTap.SetBinding(TapGestureRecognizer.CommandProperty, "ChangePhotoCommand");
            userImage.GestureRecognizers.Add(changePhotoTap);
            Grid.SetColumn(userImage, 0);
            Grid.SetRow(userImage, 0);
            Grid.SetRowSpan(userImage, 2);
            header.Children.Add(userImage);

            var changePhotoButton = new ImageButton
            {
                HeightRequest = 20,
                WidthRequest = 20,
                TranslationX = 25,
                TranslationY = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Transparent,
                Source = "settings_camera.png"
            };
            changePhotoButton.SetBinding(VisualElement.IsVisibleProperty, "IsChangePhotoAvailable");
            changePhotoButton.SetBinding(ImageButton.CommandProperty, "ChangePhotoCommand");
            Grid.SetColumn(changePhotoButton, 0);
            Grid.SetRow(changePhotoButton, 0);
            Grid.SetRowSpan(changePhotoButton, 2);
            header.Children.Add(changePhotoButton);

            var userNameLabel = new Label
            {
                AutomationId = AutomationIds.SettingsUserNameLabelId,
                VerticalOptions = LayoutOptions.End,
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Style = GetResource<Style>("LightLargeSemiboldStyle")
            };
            userNameLabel.SetBinding(Label.TextProperty, "UserName");
            Grid.SetColumn(userNameLabel, 1);
            Grid.SetRow(userNameLabel, 0);
            header.Children.Add(userNameLabel);

            var userRolesLabel = new Label
            {
                AutomationId = AutomationIds.SettingsUserRolesLabelId,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                MaxLines = 2,
                Style = GetResource<Style>("LightNormalStyle"),
                FontSize = 14
            };
            userRolesLabel.SetBinding(Label.TextProperty, "UserRoles");
            Grid.SetColumn(userRolesLabel, 1);
            Grid.SetRow(userRolesLabel, 1);
            header.Children.Add(userRolesLabel);

            var settingsStack = new StackLayout
            {
                Spacing = 30,
                Padding = new Thickness(20, 20, 15, 0)
            };

            settingsStack.Children.Add(CreateSettingsSection(
                "IsLocationFieldVisible",
                "OpenUserChoosingLocationPageCommand",
                "label_icon_location.png",
                AutomationIds.SettingsLocationLabelId,
                "LocationLabel",
                AutomationIds.SettingsLocationValueLabelId,
                "UserLocation",
                out _));

            settingsStack.Children.Add(CreateSettingsSection(
                "IsPrimaryLocationStackVisible",
                "OpenDeviceLocationPopupCommand",
                "label_notification.png",
                AutomationIds.SettingsDeviceLocationLabelId,
                "DeviceLocationLabel",
                AutomationIds.SettingsDeviceLocationValueLabelId,
                "DeviceLocationNotificationText",
                out var deviceLocationValueLabel));
            deviceLocationValueLabel.StyleId = "DeviceLocationNameLabel";
            DeviceLocationNameLabel = deviceLocationValueLabel;

            settingsStack.Children.Add(CreateSettingsSection(
                "IsUserTimeZoneAvailable",
                "OpenUserChoosingTimeZonePageCommand",
                "label_timezone.png",
                AutomationIds.SettingsTimezoneLabelId,
                "TimeZoneLabel",
                AutomationIds.SettingsTimezoneValueLabelId,
                "UserTimeZone",
                out _));

            settingsStack.Children.Add(CreateSettingsSection(
                "IsUserLanguageVisible",
                "OpenUserChoosingLanguagePageCommand",
                "label_language.png",
                AutomationIds.SettingsLanguageLabelId,
                "LanguageLabel",
                AutomationIds.SettingsLanguageValueLabelId,
                "UserLanguage",
                out _));

            var printDeferredQueueButton = new Button
            {
                Text = "Print Deferred Queue",
                Margin = new Thickness(20, 10, 20, 10),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            printDeferredQueueButton.SetBinding(Button.CommandProperty, "PrintDeferredQueueCommand");
            printDeferredQueueButton.SetBinding(VisualElement.IsVisibleProperty, "DeferredQueueDebugEnabled");
            settingsStack.Children.Add(printDeferredQueueButton);

            var contentStack = new StackLayout();
            contentStack.Effects.Add(new SafeAreaPaddingEffect { IsBottomPadding = true, IsTopPadding = false });
            contentStack.Children.Add(settingsStack);
            Grid.SetColumn(contentStack, 0);
            Grid.SetRow(contentStack, 1);

            var footer = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(0, 0, 0, 3),
                Spacing = 3
            };
            footer.Effects.Add(new SafeAreaPaddingEffect { IsBottomPadding = true, IsTopPadding = false });
            Grid.SetColumn(footer, 0);
            Grid.SetRow(footer, 2);

            var appVersionLabel = new Label
            {
                AutomationId = AutomationIds.SettingsAppVersionLabelId,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Style = GetResource<Style>("DetailsListTextStyle"),
                MaxLines = 1,
                FontSize = 12
            };
            appVersionLabel.SetBinding(Label.TextProperty, "AppVersion");
            footer.Children.Add(appVersionLabel);

            var serverVersionLabel = new Label
            {
                AutomationId = AutomationIds.SettingsServerLabelId,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                MaxLines = 1,
                Style = GetResource<Style>("DetailsListTextStyle"),
                FontSize = 12
            };
            serverVersionLabel.SetBinding(Label.TextProperty, "BackendVersion");
            footer.Children.Add(serverVersionLabel);

            var rootGrid = new Grid
            {
                RowSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = 120 },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            AbsoluteLayout.SetLayoutFlags(rootGrid, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(rootGrid, new Rectangle(0, 0, 1, 1));
            rootGrid.Children.Add(header);
            rootGrid.Children.Add(contentStack);
            rootGrid.Children.Add(footer);

            var scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                AutomationId = "SettingsBaseView",
                Content = rootGrid
            };
            PageContent = scrollView;

            var popover = new PopoverOverlay();
            popover.SetValue(PopoverOverlay.PointerPositionProperty, BubblePointerPosition.TopLeft);
            popover.SetValue(PopoverOverlay.CornerRadiusProperty, 6d);
            popover.SetValue(PopoverOverlay.OverlappingProperty, 4d);
            popover.SetBinding(PopoverOverlay.IsShownProperty, "IsNotificationPopupVisible");
            popover.SetBinding(PopoverOverlay.AnchorViewProperty, new Binding(".", source: DeviceLocationNameLabel));

            var popoverStack = new StackLayout
            {
                Spacing = 16,
                Padding = new Thickness(16)
            };
            popoverStack.Children.Add(CreatePopoverOption(
                "UseMyPrimaryLocationCommand",
                "IsMyPrimaryLocationUse",
                AutomationIds.SettingsMyPrimaryLocationPopoverId,
                AppStrings.MyPrimaryLocation));
            popoverStack.Children.Add(CreatePopoverOption(
                "UseNoLocationCommand",
                "IsNoLocationUse",
                AutomationIds.SettingsNoLocationPopoverId,
                AppStrings.NoLocation));

            popover.SetValue(PopoverOverlay.PopoverContentProperty, popoverStack);
            PopoverView = popover;
        }

        /// <summary>
        /// Returns a vertical stack holding the tappable row and a 1-unit divider. Every path
        /// argument is a binding path resolved against the inherited BindingContext, not a literal
        /// value. For the device-location section, the value label bound to DeviceLocationNameLabel
        /// is the one the popover later points at.
        /// </summary>
        private StackLayout CreateSettingsSection(string isVisiblePath, string commandPath, string iconSource,
            string titleAutomationId, string titlePath, string valueAutomationId, string valuePath, out Label valueLabel)
        {
            var section = new StackLayout { Spacing = 0 };
            // Hiding the section also hides its divider, so a hidden setting leaves no stray
            // separator line.
            section.SetBinding(VisualElement.IsVisibleProperty, isVisiblePath);

            // Two equal star rows split the 54-unit height into 27 each, title above and value
            // below; column widths are 28 icon, remaining text, 16 arrow.
            var row = new Grid
            {
                Padding = new Thickness(0, 0, 0, 0),
                HeightRequest = 54,
                RowSpacing = 0,
                ColumnSpacing = 12,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 28 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 16 }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            // The tap lives on the row rather than on the labels, so touches on the icon, the
            // arrow and the empty space all run the command.
            var rowTap = new TapGestureRecognizer();
            rowTap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            row.GestureRecognizers.Add(rowTap);

            // Spans both rows, so the 28-unit icon column is centered over the full 54-unit height
            // rather than one half.
            var icon = new ScaledCachedImage { Source = iconSource };
            Grid.SetColumn(icon, 0);
            Grid.SetRow(icon, 0);
            Grid.SetRowSpan(icon, 2);
            row.Children.Add(icon);

            var titleLabel = new Label
            {
                AutomationId = titleAutomationId,
                VerticalOptions = LayoutOptions.EndAndExpand,
                TextColor = GetResource<Color>("GrayColor"),
                Style = GetResource<Style>("DetailsListTextStyle")
            };
            // Bound to the title path, so the title text comes from the view model and not from a
            // fixed string.
            titleLabel.SetBinding(Label.TextProperty, titlePath);
            Grid.SetColumn(titleLabel, 1);
            Grid.SetRow(titleLabel, 0);
            row.Children.Add(titleLabel);

            // Returned through the out parameter so a caller can keep one value label, such as the
            // device-location label used as the popover anchor.
            valueLabel = new Label
            {
                AutomationId = valueAutomationId,
                VerticalOptions = LayoutOptions.StartAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = GetResource<Style>("DarkNormalStyle")
            };
            valueLabel.SetBinding(Label.TextProperty, valuePath);
            Grid.SetColumn(valueLabel, 1);
            Grid.SetRow(valueLabel, 1);
            row.Children.Add(valueLabel);

            // Placed only in row 1, so the arrow lines up with the value text rather than the
            // title.
            var arrow = new ScaledCachedImage { Source = "arrow_circle_left_gray_md.png" };
            Grid.SetColumn(arrow, 2);
            Grid.SetRow(arrow, 1);
            row.Children.Add(arrow);

            section.Children.Add(row);

            // The divider takes GrayLightColor as its background, and its 1-unit height fixes the
            // line thickness.
            section.Children.Add(new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = GetResource<Color>("GrayLightColor")
            });

            return section;
        }

        /// <summary>
        /// Builds one popover choice: a 24-unit-high tap target that shows the checked image when
        /// the bound flag is true.
        /// </summary>
        private AbsoluteLayout CreatePopoverOption(string commandPath, string isCheckedPath, string automationId, string text)
        {
            // The 24-unit height bounds every child. The two images with the All flag and bounds
            // of 0,0,1,1 fill the whole option.
            var option = new AbsoluteLayout { HeightRequest = 24 };
            var optionTap = new TapGestureRecognizer();
            // The tap is on the whole option, so tapping the image or the text runs the same bound
            // command.
            optionTap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            option.GestureRecognizers.Add(optionTap);

            // Always visible; the checked image is layered above it rather than this one being
            // hidden.
            var uncheckedImage = new ScaledCachedImage
            {
                Source = "priority_select_unchecked.png",
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            AbsoluteLayout.SetLayoutBounds(uncheckedImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(uncheckedImage, AbsoluteLayoutFlags.All);
            option.Children.Add(uncheckedImage);

            var checkedImage = new ScaledCachedImage
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Source = "priority_select_checked.png"
            };
            // Drawn over the unchecked image at the same bounds, so showing it hides the unchecked
            // state; only IsVisible switches between them.
            AbsoluteLayout.SetLayoutBounds(checkedImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(checkedImage, AbsoluteLayoutFlags.All);
            checkedImage.SetBinding(VisualElement.IsVisibleProperty, isCheckedPath);
            option.Children.Add(checkedImage);

            // Text is a fixed localized string, not a binding, so it does not change with the view
            // model.
            var optionLabel = new Label
            {
                AutomationId = automationId,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Text = text,
                Style = GetResource<Style>("LightNormalStyle")
            };
            // X is an absolute 34 units because YProportional, WidthProportional and
            // HeightProportional leave XProportional unset, so the text clears the 24-unit-high
            // check image. Width and height stay proportional at 1.
            AbsoluteLayout.SetLayoutBounds(optionLabel, new Rectangle(34, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(optionLabel,
                AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional | AbsoluteLayoutFlags.HeightProportional);
            option.Children.Add(optionLabel);

            return option;
        }

        /// <summary>
        /// Throws KeyNotFoundException when the key is missing from the application resources, and
        /// InvalidCastException when the stored value is not a T.
        /// </summary>
        private static T GetResource<T>(string key)
        {
            // Reads only Application.Current.Resources. Unlike the checklist page's lookup, the
            // page's own Resources are never checked, so a page-level entry cannot override these
            // keys.
            return (T)Application.Current.Resources[key];
        }
    }
}
