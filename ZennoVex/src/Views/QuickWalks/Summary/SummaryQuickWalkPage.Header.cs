/*
 * Builds the summary page's header as a white vertical stack, with every dynamic part bound to the
 * inherited binding context through its QuickWalk properties plus IsEmptyList. A grey top grid
 * holds the status icon, the status text and the quick walk number. Below it come the
 * pending-actions view, the completion line, the title, and then either the tasks subheader or the
 * empty-list message. Visibility bindings switch each part on the draft, local, deferred-action
 * and empty-list flags.
 */
using FFImageLoading.Forms;
using ZennoVex.Resources;
using ZennoVex.Templates.Views;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;

namespace ZennoVex.Views.QuickWalks.Summary
{
    public partial class SummaryQuickWalkPage : BasePage
    {
        /// <summary>
        /// Styles and converters come from the application resource dictionary by key, so a missing
        /// key fails here when the header is built, and a resource of the wrong type fails the
        /// cast.
        /// </summary>
        private object CreateHeaderView()
        {
            // The icon's 16 width plus its 16 left and 8 right margin comes to 40, which matches
            // the fixed first grid column.
            var statusIcon = new ZennoVex.Controls.ScaledCachedImage.ScaledCachedImage
            {
                AutomationId = AutomationIds.SummaryQuickWalkStatusIconId,
                HeightRequest = 16,
                WidthRequest = 16,
                Margin = new Thickness(16, 8, 8, 8)
            };
            // The icon and the status label bind the same Status value through the same converter
            // resource, so both change together when the status changes.
            statusIcon.SetBinding(CachedImage.SourceProperty,
                new Binding("QuickWalk.Status", converter: (IValueConverter)Application.Current.Resources["StatusConverter"]));

            var statusLabel = new Label
            {
                AutomationId = AutomationIds.SummaryQuickWalkStatusLabelId,
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)Application.Current.Resources["MediumBodyGrayLabelStyle"]
            };
            statusLabel.SetBinding(Label.TextProperty,
                new Binding("QuickWalk.Status", converter: (IValueConverter)Application.Current.Resources["StatusConverter"]));

            var quickWalkNumberPrefix = new Span();
            // With the path "." and an explicit string source, the binding yields that string
            // itself. The format then appends ": #", so the prefix reads the quick-walk word
            // followed by ": #".
            quickWalkNumberPrefix.SetBinding(Span.TextProperty,
                new Binding(".", stringFormat: "{0}: #", source: AppStrings.QuickWalk));

            var quickWalkNumber = new Span();
            // This path has no source, so it resolves against the binding context, and the span
            // shows the id right after the prefix.
            quickWalkNumber.SetBinding(Span.TextProperty, new Binding("QuickWalk.Id"));

            var numberLabel = new Label
            {
                AutomationId = AutomationIds.SummaryQuickWalkNumberLabelId,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.End,
                Margin = new Thickness(0, 0, 16, 0),
                Style = (Style)Application.Current.Resources["MediumBodyGrayLabelStyle"],
                LineBreakMode = LineBreakMode.WordWrap
            };
            numberLabel.SetBinding(Label.TextProperty,
                new Binding(".", stringFormat: "{0}: #", source: AppStrings.QuickWalk));
            // The number is hidden while IsLocal is true, because the inverse converter turns true
            // into false.
            numberLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("QuickWalk.IsLocal", converter: (IValueConverter)Application.Current.Resources["InverseBooleanConverter"]));
            // The two spans are joined into one formatted line, prefix first and then the id.
            numberLabel.FormattedText = new FormattedString
            {
                Spans = { quickWalkNumberPrefix, quickWalkNumber }
            };

            var pendingActionsView = new PendingActionsView
            {
                AutomationId = AutomationIds.SummaryQuickWalkPendingViewId,
                Margin = new Thickness(16, 0)
            };
            pendingActionsView.SetBinding(VisualElement.IsVisibleProperty, new Binding("QuickWalk.HasDeferredActions"));

            var percentSpan = new Span();
            // A PercentComplete of 75 renders as "75%", followed by a space span and the COMPLETE
            // text in grey.
            percentSpan.SetBinding(Span.TextProperty,
                new Binding("QuickWalk.PercentComplete", stringFormat: "{0}%"));
            // The span's style is chosen by the converter from the percentage, with the normal
            // font size resource passed as its parameter.
            percentSpan.SetBinding(Span.StyleProperty,
                new Binding("QuickWalk.PercentComplete",
                    converter: (IValueConverter)Application.Current.Resources["ProgressLabelStyleConverter"],
                    converterParameter: Application.Current.Resources["FontNormalSize"]));

            var completeLabel = new Label
            {
                AutomationId = AutomationIds.SummaryQuickWalkCompleteLabelId,
                Margin = new Thickness(16, 0, 16, 16),
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        percentSpan,
                        new Span { Text = " " },
                        new Span { Text = AppStrings.COMPLETE, Style = (Style)Application.Current.Resources["GreyNormalStyle"] }
                    }
                }
            };
            // Completion is shown only for non-draft quick walks.
            completeLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("QuickWalk.IsDraft", converter: (IValueConverter)Application.Current.Resources["InverseBooleanConverter"]));

            var titleLabel = new Label
            {
                AutomationId = AutomationIds.SummaryQuickWalkTitleLabelId,
                Margin = new Thickness(16, 0, 16, 16),
                Style = (Style)Application.Current.Resources["DarkLargeSemiboldStyle"]
            };
            titleLabel.SetBinding(Label.TextProperty, new Binding("QuickWalk.Title"));

            var tasksHeader = new SubHeaderView
            {
                Margin = new Thickness(16, 0),
                AutomationId = AutomationIds.SummaryQuickWalkTasksHeaderId
            };
            // The tasks subheader and the no-tasks label bind opposite sides of IsEmptyList, so
            // exactly one of them is visible for a given value.
            tasksHeader.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("IsEmptyList", converter: (IValueConverter)Application.Current.Resources["InverseBooleanConverter"]));
            tasksHeader.SetValue(SubHeaderView.TitleProperty, AppStrings.Tasks);

            var noTasksLabel = new Label
            {
                AutomationId = AutomationIds.SummaryQuickWalkNoTasksLabelId,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Text = AppStrings.NoTasksInQW,
                Style = (Style)Application.Current.Resources["GrayNormalSemiboldStyle"],
                Margin = new Thickness(16, 0, 16, 16)
            };
            noTasksLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEmptyList"));

            return new StackLayout
            {
                Spacing = 0,
                BackgroundColor = Color.White,
                Children =
                {
                    //Header
                    new Grid
                    {
                        // The columns are a fixed 40 for the icon, a star width so the status
                        // label takes the leftover space, and an auto width that sizes to the
                        // number label.
                        BackgroundColor = (Color)Application.Current.Resources["GrayVeryPaleColor"],
                        ColumnSpacing = 0,
                        Margin = new Thickness(0, 0, 0, 16),
                        ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = 40 },
                            new ColumnDefinition { Width = GridLength.Star },
                            new ColumnDefinition { Width = GridLength.Auto }
                        },
                        RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                        Children =
                        {
                            { statusIcon, 0, 0 },
                            { statusLabel, 1, 0 },
                            { numberLabel, 2, 0 }
                        }
                    },
                    pendingActionsView,
                    completeLabel,
                    titleLabel,
                    tasksHeader,
                    noTasksLabel
                }
            };
        }
    }
}
