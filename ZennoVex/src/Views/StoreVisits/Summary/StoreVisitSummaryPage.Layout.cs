/*
 * Builds the store visit summary page in code: a scrolling stack with status header, alert, score,
 * progress, question, task and comment panels and visit details, and a two-button footer whose
 * labels switch through IsCompleted triggers.
 */
using System;
using System.Runtime.CompilerServices;
using FFImageLoading.Forms;
using ZennoVex.Controls.ButtonRoundControl;
using ZennoVex.Controls.ScaledCachedImage;
using ZennoVex.Resources;
using ZennoVex.Templates.Panels;
using ZennoVex.Templates.Views;
using ZennoVex.ViewModels.StoreVisits.Summary;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;

namespace ZennoVex.Views.StoreVisits.Summary
{
    public partial class StoreVisitSummaryPage : BasePage
    {
        /// <summary>
        /// Builds the whole layout in code, with every value bound by path against the page's
        /// binding context.
        /// </summary>
        private void InitializeComponent()
        {
            var scrollView = new ScrollView
            {
                BackgroundColor = GetStaticResource<Color>("GrayPaleColor")
            };

            var mainLayout = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(0, 0, 0, 80)
            };

            // Header with status and visit number
            var headerGrid = new Grid
            {
                BackgroundColor = GetStaticResource<Color>("GrayVeryPaleColor"),
                ColumnSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(40) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            var statusIcon = new ScaledCachedImage
            {
                AutomationId = AutomationIds.StoreVisitSummaryStatusIconId,
                HeightRequest = 16,
                WidthRequest = 16,
                Margin = new Thickness(16, 8, 8, 8)
            };
            AutomationProperties.SetIsInAccessibleTree(statusIcon, false);
            statusIcon.SetBinding(CachedImage.SourceProperty,
                new Binding("StoreVisit", converter: GetStaticResource<IValueConverter>("StatusConverter")));
            headerGrid.Children.Add(statusIcon, 0, 0);

            var statusLabel = new Label
            {
                AutomationId = AutomationIds.StoreVisitSummaryStatusLabelId,
                VerticalOptions = LayoutOptions.Center,
                Style = GetStaticResource<Style>("MediumBodyGrayLabelStyle")
            };
            statusLabel.SetBinding(Label.TextProperty, "StoreVisit.Status");
            headerGrid.Children.Add(statusLabel, 1, 0);

            var visitTitleSpan = new Span();
            visitTitleSpan.SetBinding(Span.TextProperty,
                new Binding(".", source: AppStrings.StoreVisit, stringFormat: "{0}: #"));
            var visitIdSpan = new Span();
            visitIdSpan.SetBinding(Span.TextProperty, "StoreVisit.Id");
            var visitNumberText = new FormattedString();
            visitNumberText.Spans.Add(visitTitleSpan);
            visitNumberText.Spans.Add(visitIdSpan);

            var numberLabel = new Label
            {
                AutomationId = AutomationIds.StoreVisitSummaryNumberLabelId,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.End,
                Margin = new Thickness(0, 0, 16, 0),
                Style = GetStaticResource<Style>("MediumBodyGrayLabelStyle"),
                LineBreakMode = LineBreakMode.WordWrap,
                FormattedText = visitNumberText
            };
            headerGrid.Children.Add(numberLabel, 2, 0);

            mainLayout.Children.Add(headerGrid);

            // Visit alert, shown outside conductor mode
            var alertContainer = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(16),
                BackgroundColor = Color.White
            };
            alertContainer.SetBinding(IsVisibleProperty,
                new Binding("IsConductorMode", converter: GetStaticResource<IValueConverter>("InverseBooleanConverter")));

            var alertLayout = new StackLayout
            {
                Spacing = 0,
                Padding = new Thickness(16),
                BackgroundColor = GetStaticResource<Color>("BluePaleColor")
            };
            alertLayout.Children.Add(new Label
            {
                AutomationId = AutomationIds.StoreVisitSummaryVisitAlertLabelId,
                Text = AppStrings.VisitAlert,
                Style = GetStaticResource<Style>("BlueDeepDarkMediumStyle"),
                VerticalOptions = LayoutOptions.Center
            });
            alertContainer.Children.Add(alertLayout);
            mainLayout.Children.Add(alertContainer);

            // Summary with title, score and progress
            var summaryLayout = new StackLayout
            {
                Padding = new Thickness(15, 15, 15, 25),
                BackgroundColor = Color.White
            };
            summaryLayout.SetBinding(IsVisibleProperty, "IsConductorMode");

            var pendingActionsView = new PendingActionsView
            {
                AutomationId = AutomationIds.StoreVisitSummaryPendingActionsViewId,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            pendingActionsView.SetBinding(IsVisibleProperty, "StoreVisit.HasDeferredActions");
            summaryLayout.Children.Add(pendingActionsView);

            var titleLabel = new Label
            {
                AutomationId = AutomationIds.StoreVisitSummaryTitleLabelId,
                Style = GetStaticResource<Style>("DarkLargeSemiboldStyle")
            };
            titleLabel.SetBinding(Label.TextProperty, "Title");
            summaryLayout.Children.Add(titleLabel);

            var progressLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };

            var scoreLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            scoreLayout.SetBinding(IsVisibleProperty, "IsScoreVisible");

            var scoreValueLabel = new Label
            {
                AutomationId = AutomationIds.StoreVisitSummaryScoreValueLabelId,
                Style = GetStaticResource<Style>("BlueDarkNormalSemiboldStyle"),
                VerticalOptions = LayoutOptions.Center
            };
            scoreValueLabel.SetBinding(Label.TextColorProperty,
                new Binding("StoreVisit.AverageScore", converter: GetStaticResource<IValueConverter>("ScoreToColorConverter")));
            scoreValueLabel.SetBinding(Label.TextProperty,
                new Binding("StoreVisit.AverageScore", stringFormat: "{0}%"));
            scoreValueLabel.SetBinding(IsVisibleProperty, "StoreVisit.HasAverageScore");
            scoreLayout.Children.Add(scoreValueLabel);

            var scoreNaLabel = new Label
            {
                AutomationId = AutomationIds.StoreVisitSummaryScoreNaLabelId,
                Style = GetStaticResource<Style>("BlueDarkNormalSemiboldStyle"),
                Text = AppStrings.NAUpper,
                VerticalOptions = LayoutOptions.Center
            };
            scoreNaLabel.SetBinding(IsVisibleProperty,
                new Binding("StoreVisit.HasAverageScore", converter: GetStaticResource<IValueConverter>("InverseBooleanConverter")));
            scoreLayout.Children.Add(scoreNaLabel);

            scoreLayout.Children.Add(new Label
            {
                AutomationId = AutomationIds.StoreVisitSummaryScoreLabelId,
                Text = AppStrings.SCORE,
                Style = GetStaticResource<Style>("GreyNormalStyle"),
                VerticalOptions = LayoutOptions.Center
            });

            scoreLayout.Children.Add(new BoxView
            {
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 1,
                Color = GetStaticResource<Color>("GrayLightColor")
            });

            progressLayout.Children.Add(scoreLayout);

            var percentValueLabel = new Label
            {
                AutomationId = AutomationIds.StoreVisitSummaryPercentValueLabelId,
                VerticalOptions = LayoutOptions.Center
            };
            percentValueLabel.SetBinding(StyleProperty,
                new Binding("StoreVisit.PercentComplete",
                    converter: GetStaticResource<IValueConverter>("ProgressLabelStyleConverter"),
                    converterParameter: GetStaticResource<object>("FontNormalSize")));
            percentValueLabel.SetBinding(Label.TextProperty,
                new Binding("StoreVisit.PercentComplete", stringFormat: "{0}%"));
            progressLayout.Children.Add(percentValueLabel);

            progressLayout.Children.Add(new Label
            {
                AutomationId = AutomationIds.StoreVisitSummaryCompleteLabelId,
                Text = AppStrings.COMPLETE,
                Style = GetStaticResource<Style>("GreyNormalStyle"),
                VerticalOptions = LayoutOptions.Center
            });

            summaryLayout.Children.Add(progressLayout);
            mainLayout.Children.Add(summaryLayout);

            // Questions, tasks and comments
            var sectionsLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                Spacing = 0,
                Margin = new Thickness(0, 30, 0, 0)
            };
            sectionsLayout.SetBinding(IsVisibleProperty, "IsConductorMode");

            var questionsPanel = new IconHeaderDescriptionPanel
            {
                AutomationId = AutomationIds.StoreVisitSummaryQuestionsPanelId,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TitleStyle = GetStaticResource<Style>("BlueBigSemiboldStyle")
            };
            questionsPanel.SetValue(IconHeaderDescriptionPanel.InnerOffsetProperty, new Thickness(8, 0));
            questionsPanel.SetValue(IconHeaderDescriptionPanel.IconSourceProperty, "summary_icon_requirements.png");
            questionsPanel.SetValue(IconHeaderDescriptionPanel.TitleTextProperty, AppStrings.Questions);
            questionsPanel.SetBinding(IconHeaderDescriptionPanel.DescriptionTextProperty, "SectionsCompleted");
            questionsPanel.SetBinding(IconHeaderDescriptionPanel.TappedCommandProperty, "OpenQuestionsResultCommand");
            questionsPanel.SetBinding(IsVisibleProperty, "IsEditMode");
            var questionsCompletedTrigger = new DataTrigger(typeof(IconHeaderDescriptionPanel))
            {
                Binding = new Binding("IsCompleted"),
                Value = "True"
            };
            questionsCompletedTrigger.Setters.Add(new Setter
            {
                Property = IconHeaderDescriptionPanel.TitleTextProperty,
                Value = AppStrings.Results
            });
            questionsPanel.Triggers.Add(questionsCompletedTrigger);
            sectionsLayout.Children.Add(questionsPanel);

            var tasksPanel = new IconTitleCounterPanel
            {
                AutomationId = AutomationIds.StoreVisitSummaryTaskPanelId
            };
            tasksPanel.SetValue(IconTitleCounterPanel.InnerOffsetProperty, new Thickness(8, 0));
            tasksPanel.SetValue(IconTitleCounterPanel.IconSourceProperty, "summary_icon_tasks.png");
            tasksPanel.SetValue(IconTitleCounterPanel.TitleProperty, AppStrings.FollowUpTasks);
            tasksPanel.SetBinding(IconTitleCounterPanel.CountProperty, "TasksCount");
            tasksPanel.SetBinding(IconTitleCounterPanel.TappedCommandProperty, "OpenTasksViewCommand");
            sectionsLayout.Children.Add(tasksPanel);

            var commentsPanel = new IconTitleCounterPanel
            {
                AutomationId = AutomationIds.StoreVisitSummaryCommentPanelId
            };
            commentsPanel.SetValue(IconTitleCounterPanel.InnerOffsetProperty, new Thickness(8, 0));
            commentsPanel.SetValue(IconTitleCounterPanel.IconSourceProperty, "summary_icon_comments.png");
            commentsPanel.SetValue(IconTitleCounterPanel.TitleProperty, AppStrings.Comments);
            commentsPanel.SetBinding(IconTitleCounterPanel.CountProperty, "CommentsCount");
            commentsPanel.SetBinding(IconTitleCounterPanel.TappedCommandProperty, "OpenCommentsViewCommand");
            commentsPanel.SetValue(IconTitleCounterPanel.WithSeparatorProperty, false);
            sectionsLayout.Children.Add(commentsPanel);

            mainLayout.Children.Add(sectionsLayout);

            // Visit details
            var detailsLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                Spacing = 0,
                Margin = new Thickness(0, 30, 0, 0),
                Padding = new Thickness(16, 0)
            };

            var typePanel = new IconTitleTextPanel
            {
                AutomationId = AutomationIds.StoreVisitSummaryTypePanelId
            };
            typePanel.SetValue(IconTitleTextPanel.IconSourceProperty, "icon_type_sm.png");
            typePanel.SetValue(IconTitleTextPanel.TitleProperty, AppStrings.VISITTYPE);
            typePanel.SetBinding(IconTitleTextPanel.TextProperty, "StoreVisit.CustomFormName");
            typePanel.SetValue(IconTitleTextPanel.WithArrowProperty, false);
            detailsLayout.Children.Add(typePanel);

            var conductorPanel = new ImageTitleTextPanel
            {
                AutomationId = AutomationIds.StoreVisitSummaryConductorPanelId
            };
            conductorPanel.SetBinding(ImageTitleTextPanel.ImageSourceProperty,
                new Binding("StoreVisit.Conductor", converter: GetStaticResource<IValueConverter>("UserConverter")));
            conductorPanel.SetValue(ImageTitleTextPanel.TitleProperty, AppStrings.CONDUCTOR);
            conductorPanel.SetBinding(ImageTitleTextPanel.TextProperty,
                new Binding("StoreVisit.Conductor", converter: GetStaticResource<IValueConverter>("UserConverter")));
            conductorPanel.SetValue(ImageTitleTextPanel.WithArrowProperty, false);
            detailsLayout.Children.Add(conductorPanel);

            var receiverPanel = new ImageTitleTextPanel
            {
                AutomationId = AutomationIds.StoreVisitSummaryReceiverPanelId
            };
            receiverPanel.SetBinding(ImageTitleTextPanel.ImageSourceProperty,
                new Binding("StoreVisit.Receiver", converter: GetStaticResource<IValueConverter>("UserConverter")));
            receiverPanel.SetValue(ImageTitleTextPanel.TitleProperty, AppStrings.VISITRECEIVER);
            receiverPanel.SetBinding(ImageTitleTextPanel.TextProperty,
                new Binding("StoreVisit.Receiver", converter: GetStaticResource<IValueConverter>("UserConverter")));
            receiverPanel.SetValue(ImageTitleTextPanel.WithArrowProperty, false);
            detailsLayout.Children.Add(receiverPanel);

            var locationPanel = new IconTitleTextPanel
            {
                AutomationId = AutomationIds.StoreVisitSummaryLocationPanelId
            };
            locationPanel.SetValue(IconTitleTextPanel.IconSourceProperty, "details_location.png");
            locationPanel.SetValue(IconTitleTextPanel.TitleProperty, AppStrings.LOCATION);
            locationPanel.SetBinding(IconTitleTextPanel.TextProperty, "StoreVisit.LocationName");
            locationPanel.SetValue(IconTitleTextPanel.WithArrowProperty, false);
            locationPanel.SetBinding(IconTitleTextPanel.WithSeparatorProperty,
                new Binding("StoreVisit.ConductedOn", converter: GetStaticResource<IValueConverter>("CheckNotNullConverter")));
            detailsLayout.Children.Add(locationPanel);

            var datePanel = new IconTitleTextPanel
            {
                AutomationId = AutomationIds.StoreVisitSummaryDatePanelId
            };
            datePanel.SetBinding(IsVisibleProperty,
                new Binding("StoreVisit.ConductedOn", converter: GetStaticResource<IValueConverter>("CheckNotNullConverter")));
            datePanel.SetValue(IconTitleTextPanel.IconSourceProperty, "details_date_closed.png");
            datePanel.SetValue(IconTitleTextPanel.TitleProperty, AppStrings.COMPLETEDON);
            datePanel.SetBinding(IconTitleTextPanel.TextProperty,
                new Binding("StoreVisit.ConductedOn", converter: GetStaticResource<IValueConverter>("DateTimeFormatConverter")));
            datePanel.SetValue(IconTitleTextPanel.WithArrowProperty, false);
            datePanel.SetValue(IconTitleTextPanel.WithSeparatorProperty, false);
            detailsLayout.Children.Add(datePanel);

            mainLayout.Children.Add(detailsLayout);

            scrollView.Content = mainLayout;
            PageContent = scrollView;

            // Footer with action buttons
            var footerLayout = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 16),
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                Spacing = 1
            };
            footerLayout.SetBinding(IsVisibleProperty, "IsActionsAvailable");

            var completeButton = new ButtonRound
            {
                AutomationId = AutomationIds.StoreVisitSummaryCompleteButtonId,
                Padding = new Thickness(25, 0),
                Text = AppStrings.Complete,
                Style = GetStaticResource<Style>("BlueButtonStyle")
            };
            completeButton.SetValue(ButtonRound.IsRoundedRightCornersProperty, false);
            completeButton.SetBinding(Button.CommandProperty, "CompleteOrReopenStoreVisitCommand");
            var reopenTrigger = new DataTrigger(typeof(ButtonRound))
            {
                Binding = new Binding("IsCompleted"),
                Value = "True"
            };
            reopenTrigger.Setters.Add(new Setter
            {
                Property = Button.TextProperty,
                Value = AppStrings.Reopen
            });
            completeButton.Triggers.Add(reopenTrigger);
            footerLayout.Children.Add(completeButton);

            var conductButton = new ButtonRound
            {
                AutomationId = AutomationIds.StoreVisitSummaryConductButtonId,
                Padding = new Thickness(25, 0),
                Text = AppStrings.Conduct,
                Style = GetStaticResource<Style>("BlueButtonStyle")
            };
            conductButton.SetValue(ButtonRound.IsRoundedLeftCornersProperty, false);
            conductButton.SetBinding(Button.CommandProperty, "ConductOrViewResultsCommand");
            var viewResultsTrigger = new DataTrigger(typeof(ButtonRound))
            {
                Binding = new Binding("IsCompleted"),
                Value = "True"
            };
            viewResultsTrigger.Setters.Add(new Setter
            {
                Property = Button.TextProperty,
                Value = AppStrings.ViewResults
            });
            conductButton.Triggers.Add(viewResultsTrigger);
            footerLayout.Children.Add(conductButton);

            FooterView = footerLayout;
        }

        /// <summary>
        /// Looks up the page's own resources first, then the application's; a key missing from both
        /// throws, and a value of the wrong type fails the cast.
        /// </summary>
        private T GetStaticResource<T>(string key)
        {
            // A page-level entry overrides an application entry with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (T)value;
            return (T)Application.Current.Resources[key];
        }
    }
}
