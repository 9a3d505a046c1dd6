/*
 * Builds the quick walk summary page in code: a multi-select task list bound to
 * QuickWalk.QuickTasks with header, item, footer and swipe templates, plus a footer of photo,
 * text, voice and Submit controls whose visibility follows view-model flags.
 */
using System;
using ZennoVex.Controls;
using ZennoVex.Controls.ButtonRoundControl;
using ZennoVex.CustomViews;
using ZennoVex.Effects;
using ZennoVex.Resources;
using ZennoVex.Views.BaseViews;

using Syncfusion.ListView.XForms;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace ZennoVex.Views.QuickWalks.Summary
{
    public partial class SummaryQuickWalkPage : BasePage
    {
        /// <summary>
        /// The list is built in code rather than XAML; its ItemsSource binds to
        /// QuickWalk.QuickTasks and swiping follows IsEditable on the binding context.
        /// </summary>
        private SfListView listViewSummaryQW;
        /// <summary>
        /// Holds the remove panel from CreateRemoveItemTemplate, which InitializeComponent assigns
        /// as the list's RightSwipeTemplate.
        /// </summary>
        private DataTemplate LeftSwipeTemplate;

        /// <summary>
        /// Builds the page in code, with the list as page content and a footer row of photo, text
        /// and voice buttons plus Submit, shown only while IsActionsAvailable is true.
        /// </summary>
        private void InitializeComponent()
        {
            IsPullToRefreshAvailable = true;

            listViewSummaryQW = new SfListView
            {
                StyleId = "listViewSummaryQW",
                AutomationId = AutomationIds.SummaryQuickWalkTasksListId,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                BackgroundColor = (Color)Application.Current.Resources["GrayPaleColor"],
                AutoFitMode = AutoFitMode.DynamicHeight,
                FooterSize = 100d,
                HeaderSize = 100d
            };
            AutomationProperties.SetIsInAccessibleTree(listViewSummaryQW, false);
            listViewSummaryQW.SetBinding(SfListView.ItemsSourceProperty, "QuickWalk.QuickTasks");
            listViewSummaryQW.SetBinding(SfListView.AllowSwipingProperty, "IsEditable");
            listViewSummaryQW.SetBinding(SfListView.TapCommandProperty, "SelectTaskCommand");

            LeftSwipeTemplate = CreateRemoveItemTemplate();
            listViewSummaryQW.HeaderTemplate = new DataTemplate(CreateHeaderView);
            listViewSummaryQW.ItemTemplate = new DataTemplate(CreateItemView);
            listViewSummaryQW.RightSwipeTemplate = LeftSwipeTemplate;
            listViewSummaryQW.FooterTemplate = new DataTemplate(CreateFooterView);

            PageContent = listViewSummaryQW;

            var footer = new Grid
            {
                ColumnSpacing = 0d,
                RowSpacing = 0d,
                VerticalOptions = LayoutOptions.End,
                Padding = new Thickness(0d, 10d),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(64d) },
                    new ColumnDefinition { Width = new GridLength(64d) },
                    new ColumnDefinition { Width = new GridLength(64d) },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            footer.SetBinding(IsVisibleProperty, "IsActionsAvailable");
            footer.Effects.Add(new SafeAreaPaddingEffect { IsTopPadding = false, IsBottomPadding = true });

            var photoButton = new LongTappableImage
            {
                AutomationId = AutomationIds.SummaryQuickWalkPhotoButtonId,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 48d,
                WidthRequest = 48d,
                Source = "fab_circle_photo_small.png"
            };
            Grid.SetColumn(photoButton, 1);
            photoButton.SingleTapped += Photo_OnSingleTapped;
            photoButton.LongTapped += Photo_OnLongTapped;
            footer.Children.Add(photoButton);

            var textButton = new LongTappableImage
            {
                AutomationId = AutomationIds.SummaryQuickWalkTextButtonId,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 48d,
                WidthRequest = 48d,
                Source = "fab_circle_pencil_small.png"
            };
            Grid.SetColumn(textButton, 2);
            textButton.SingleTapped += Text_OnSingleTapped;
            textButton.LongTapped += Text_OnLongTapped;
            footer.Children.Add(textButton);

            var voiceButton = new LongTappableImage
            {
                AutomationId = AutomationIds.SummaryQuickWalkVoiceButtonId,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 48d,
                WidthRequest = 48d,
                Source = "fab_circle_voice_small.png"
            };
            Grid.SetColumn(voiceButton, 3);
            voiceButton.SetBinding(IsVisibleProperty, "VoiceBtnEnabled");
            voiceButton.SingleTapped += Voice_OnSingleTapped;
            voiceButton.LongTapped += Voice_OnLongTapped;
            footer.Children.Add(voiceButton);

            var submitLayout = new StackLayout
            {
                Padding = new Thickness(8d, 0d)
            };
            Grid.SetColumn(submitLayout, 4);
            submitLayout.SetBinding(IsVisibleProperty, new Binding("IsEmptyList",
                converter: (IValueConverter)Application.Current.Resources["InverseBooleanConverter"]));

            var submitButton = new ButtonRound
            {
                Padding = new Thickness(25d, 0d),
                AutomationId = AutomationIds.SummaryQuickWalkSubmitButtonId,
                Text = AppStrings.SubmitTasks,
                Style = (Style)Application.Current.Resources["BlueButtonStyle"],
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            submitButton.SetBinding(Button.CommandProperty, "SubmitTasksCommand");
            submitButton.SetValue(ButtonRound.MaxWidthProperty, (double)new OnIdiom<double> { Phone = 150d });
            submitLayout.Children.Add(submitButton);

            footer.Children.Add(submitLayout);

            FooterView = footer;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
