/*
 * Builds the export options page's view tree in code: a modal header bound to Title, then a
 * padded, scrolling column of seven sections. Each section is a StackLayout whose IsVisible is
 * bound to a boolean path on the binding context, so the view model decides which export options
 * appear. Five sections hold tappable panels from CreatePanel: a fixed-height two-column row with
 * a title view and a right arrow, whose tap runs a command found by binding path. The subtasks and
 * attachments sections instead hold StackListView lists bound to collections under ExportData, and
 * their taps go to handlers on the page. Styles, colours and the converter are read from the
 * application's resource dictionary, so those keys must exist before the page is built.
 */
using ZennoVex.Controls.ScaledCachedImage;
using ZennoVex.Controls.StackListControl;
using ZennoVex.Resources;
using ZennoVex.Templates.Views;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Export
{
    public partial class ExportOptionsPage : BasePage
    {
        /// <summary>
        /// The order of the Children.Add calls is the top-to-bottom order on screen. A hidden
        /// section takes up no room in the StackLayout, so the rest close up around it. The
        /// ScrollView lets the column grow past the screen when many sections are visible at once.
        /// </summary>
        private void InitializeComponent()
        {
            var headerView = new ModalHeaderView {IconSource = "title_export.png"};
            headerView.SetBinding(ModalHeaderView.TitleProperty, "Title");
            HeaderView = headerView;

            var content = new StackLayout {Spacing = 0, Padding = new Thickness(16, 0)};
            content.Children.Add(CreateTaskDetailSection());
            content.Children.Add(CreateArticleSection());
            content.Children.Add(CreateValidationSection());
            content.Children.Add(CreateStoreVisitSection());
            content.Children.Add(CreateDistributedTaskSection());
            content.Children.Add(CreateSubtasksSection());
            content.Children.Add(CreateAttachmentsSection());

            PageContent = new ScrollView {Content = content};
        }

        private static View CreateTaskDetailSection()
        {
            var section = CreateSection("IsTaskDetail", AutomationIds.ExportTaskDetailLayoutId);
            section.Children.Add(CreateSeparator());

            var titleLabel = CreateTitleLabel(AppStrings.TaskDetails);
            titleLabel.AutomationId = AutomationIds.ExportTaskDetailLabelId;
            // When the bound IsDistributedTaskCompleted value matches the trigger's Value, the
            // label shows TaskResults instead of TaskDetails. When the condition stops matching,
            // the trigger restores the original text.
            var taskResultsTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("IsDistributedTaskCompleted"),
                Value = "True"
            };
            taskResultsTrigger.Setters.Add(new Setter {Property = Label.TextProperty, Value = AppStrings.TaskResults});
            titleLabel.Triggers.Add(taskResultsTrigger);

            var combinedLabel = new Label
            {
                Text = AppStrings.CombinedDetailsAndCompleteSurvey,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = FromResources<Style>("GreySmallStyle")
            };
            // This second line is only shown when IsDistributedTaskResultsCombined is true;
            // otherwise the title layout holds just the title label.
            combinedLabel.SetBinding(VisualElement.IsVisibleProperty, "IsDistributedTaskResultsCombined");

            var titleLayout = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.Center,
                Children = {titleLabel, combinedLabel}
            };

            // A separator above and below frames the panel, and tapping it runs
            // GetTaskDetailContentCommand.
            section.Children.Add(CreatePanel(titleLayout, "GetTaskDetailContentCommand", AutomationIds.ExportTaskDetailPanelId));
            section.Children.Add(CreateSeparator());
            return section;
        }

        private static View CreateArticleSection()
        {
            var section = CreateSection("IsKnowledgeBase", AutomationIds.ExportArticleLayoutId);
            section.Children.Add(CreateSeparator());
            section.Children.Add(CreatePanel(CreateTitleLabel(AppStrings.Article), "GetArticleContentCommand",
                AutomationIds.ExportArticlePanelId));
            section.Children.Add(CreateSeparator());
            return section;
        }

        private static View CreateValidationSection()
        {
            // The outer flag IsValidationTask and the inner flag IsValidationSurveyResultsVisible
            // must both be true for the panel to show. If only the outer one is true, the section
            // shows just its top separator.
            var section = CreateSection("IsValidationTask", AutomationIds.ExportValidationTaskLayoutId);
            section.Children.Add(CreateSeparator());

            var surveyResults = CreateSection("IsValidationSurveyResultsVisible",
                AutomationIds.ExportValidationSurveyResultsLayoutId);
            surveyResults.Children.Add(CreatePanel(CreateTitleLabel(AppStrings.SurveyResults),
                "GetValidationSurveyResultsContentCommand", AutomationIds.ExportValidationSurveyResultsPanelId));
            surveyResults.Children.Add(CreateSeparator());
            section.Children.Add(surveyResults);

            return section;
        }

        private static View CreateStoreVisitSection()
        {
            // The top separator is shared. The survey-results and full-report subsections are
            // hidden independently, and each brings its own bottom separator, so the lines stay
            // single whichever of them is visible.
            var section = CreateSection("IsStoreVisitResults", AutomationIds.ExportStoreVisitResultsLayoutId);
            section.Children.Add(CreateSeparator());

            var surveyResults = CreateSection("IsStoreVisitSurveyResultsVisible",
                AutomationIds.ExportStoreVisitSurveyResultsLayoutId);
            surveyResults.Children.Add(CreatePanel(CreateTitleLabel(AppStrings.StoreVisitResults),
                "GetStoreVisitSurveyResultsContentCommand", AutomationIds.ExportStoreVisitSurveyResultsPanelId));
            surveyResults.Children.Add(CreateSeparator());
            section.Children.Add(surveyResults);

            var fullReport = CreateSection("IsStoreVisitFullReportVisible",
                AutomationIds.ExportStoreVisitFullReportLayoutId);
            fullReport.Children.Add(CreatePanel(CreateTitleLabel(AppStrings.FullReport),
                "GetStoreVisitFullReportContentCommand", AutomationIds.ExportStoreVisitFullReportPanelId));
            fullReport.Children.Add(CreateSeparator());
            section.Children.Add(fullReport);

            return section;
        }

        private static View CreateDistributedTaskSection()
        {
            // Unlike the other sections, this one adds no leading separator. Each of its three
            // subsections ends with its own separator.
            var section = CreateSection("IsDistributedTask", AutomationIds.ExportDistributedTaskLayoutId);

            var surveyQuestions = CreateSection("IsDistributedSurveyVisible",
                AutomationIds.ExportDistributedTaskSurveyLayoutId);
            var questionsLabel = new Label
            {
                AutomationId = AutomationIds.ExportDistributedSurveyQuestionsLabelId,
                Style = FromResources<Style>("DarkNormalStyle"),
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center
            };
            // The panel title comes from the view model's DistributedSurveyQuestions text rather
            // than a fixed string.
            questionsLabel.SetBinding(Label.TextProperty, "DistributedSurveyQuestions");
            surveyQuestions.Children.Add(CreatePanel(questionsLabel, "GetDistributedSurveyQuestionsContentCommand",
                AutomationIds.ExportDistributedTaskSurveyPanelId));
            surveyQuestions.Children.Add(CreateSeparator());
            section.Children.Add(surveyQuestions);

            // This subsection and the file-upload one below are given no automation id, so
            // CreateSection leaves AutomationId unset.
            var surveyResults = CreateSection("IsDistributedSurveyResultsVisible");
            var resultsLabel = new Label
            {
                Style = FromResources<Style>("DarkNormalStyle"),
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center
            };
            resultsLabel.SetBinding(Label.TextProperty, "DistributedSurveyResults");
            var customFormLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = FromResources<Style>("GreySmallStyle")
            };
            // The dotted path walks from ExportData to its CustomFormDetail property on the
            // binding context.
            customFormLabel.SetBinding(Label.TextProperty, "ExportData.CustomFormDetail");
            var resultsLayout = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.Center,
                Children = {resultsLabel, customFormLabel}
            };
            surveyResults.Children.Add(CreatePanel(resultsLayout, "GetDistributedSurveyResultsContentCommand"));
            surveyResults.Children.Add(CreateSeparator());
            section.Children.Add(surveyResults);

            var fileUpload = CreateSection("IsDistributedAttachmentVisible");
            var fileUploadLabel = new Label
            {
                Text = AppStrings.FileUpload,
                Style = FromResources<Style>("DarkNormalStyle"),
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center
            };
            var fileNameLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = FromResources<Style>("GreySmallStyle")
            };
            fileNameLabel.SetBinding(Label.TextProperty, "ExportData.FileUploadName");
            // A horizontal row with the attachment icon and the bound file name sits under the
            // fixed "File Upload" label.
            var fileNameLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                Children =
                {
                    new ScaledCachedImage
                    {
                        Source = "store_visit_task_attachments.png",
                        VerticalOptions = LayoutOptions.CenterAndExpand
                    },
                    fileNameLabel
                }
            };
            var fileUploadLayout = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.Center,
                Children = {fileUploadLabel, fileNameLayout}
            };
            fileUpload.Children.Add(CreatePanel(fileUploadLayout, "GetFileUploadCommand"));
            fileUpload.Children.Add(CreateSeparator());
            section.Children.Add(fileUpload);

            return section;
        }

        /// <summary>
        /// This is an instance method, not static, because it subscribes the page's
        /// Subtasks_OnItemTapped handler. The top margin of 50 sets the list apart from the panels
        /// above.
        /// </summary>
        private View CreateSubtasksSection()
        {
            var section = CreateSection("IsDistributedSubtasksVisible", AutomationIds.ExportDistributedSubtasksLayoutId);
            section.Margin = new Thickness(0, 50, 0, 0);

            var subHeader = new SubHeaderView();
            // The title is set once to a fixed string. The attachments header below binds its
            // title instead.
            subHeader.SetValue(SubHeaderView.TitleProperty, AppStrings.Subtasks);
            section.Children.Add(subHeader);

            var subtasksList = new StackListView {AutomationId = AutomationIds.ExportDistributedSubtasksListId};
            subtasksList.SetBinding(StackListView.ItemsSourceProperty, "ExportData.Subtasks");
            subtasksList.ItemTapped += Subtasks_OnItemTapped;
            subtasksList.SetValue(StackListView.ItemTemplateProperty, CreateDistributedSubtaskItemTemplate());
            section.Children.Add(subtasksList);

            return section;
        }

        /// <summary>
        /// This is an instance method for the same reason as the subtasks section: it wires
        /// Attachments_OnItemTapped on the page.
        /// </summary>
        private View CreateAttachmentsSection()
        {
            var section = CreateSection("IsAttachmentsVisible", AutomationIds.ExportAttachmentsLayoutId);
            section.Margin = new Thickness(0, 50, 0, 0);

            var subHeader = new SubHeaderView {AutomationId = AutomationIds.ExportAttachmentsTitleLayoutId};
            subHeader.SetBinding(SubHeaderView.TitleProperty, "AttachmentsViewTitle");
            // The header's visibility is bound separately from the section's, so the list can be
            // shown without its title.
            subHeader.SetBinding(VisualElement.IsVisibleProperty, "IsAttachmentsViewTitleVisible");
            section.Children.Add(subHeader);

            var separator = CreateSeparator();
            // The separator binds to the same flag as the sub-header, but the value passes through
            // the InverseBooleanConverter resource first.
            separator.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("IsAttachmentsViewTitleVisible",
                    converter: FromResources<IValueConverter>("InverseBooleanConverter")));
            section.Children.Add(separator);

            var attachmentsList = new StackListView {AutomationId = AutomationIds.ExportAttachmentsListId};
            attachmentsList.SetBinding(StackListView.ItemsSourceProperty, "ExportData.Attachments");
            attachmentsList.ItemTapped += Attachments_OnItemTapped;
            // The DataTemplate wraps a factory method, so CreateAttachmentItemView is called to
            // build a view for each item.
            attachmentsList.SetValue(StackListView.ItemTemplateProperty, new DataTemplate(CreateAttachmentItemView));
            section.Children.Add(attachmentsList);

            return section;
        }

        /// <summary>
        /// visibilityPath is resolved against the binding context the section inherits. A null
        /// automationId leaves AutomationId at its default.
        /// </summary>
        private static StackLayout CreateSection(string visibilityPath, string automationId = null)
        {
            var section = new StackLayout {Spacing = 0};
            section.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            if (automationId != null)
                section.AutomationId = automationId;
            return section;
        }

        /// <summary>
        /// The row is 50 units high. The first column takes all remaining width and the second is
        /// fixed at 40 for the arrow. The tap gesture is attached to the whole grid, so a tap on
        /// the arrow also runs the command.
        /// </summary>
        private static Grid CreatePanel(View titleView, string commandPath, string automationId = null)
        {
            var panel = new Grid
            {
                HeightRequest = 50,
                ColumnSpacing = 0,
                BackgroundColor = Color.White,
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = GridLength.Star},
                    new ColumnDefinition {Width = 40}
                }
            };
            if (automationId != null)
                panel.AutomationId = automationId;

            var tapGesture = new TapGestureRecognizer();
            // The command is looked up by path on the binding context, so each panel can trigger a
            // different view-model action without any code-behind.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            panel.GestureRecognizers.Add(tapGesture);

            // The title view keeps the default row 0, and column 0 is set explicitly.
            // CreateArrowImage places itself in column 1 before it is added.
            Grid.SetColumn(titleView, 0);
            panel.Children.Add(titleView);
            panel.Children.Add(CreateArrowImage());
            return panel;
        }

        private static Label CreateTitleLabel(string text)
        {
            return new Label
            {
                Text = text,
                Style = FromResources<Style>("DarkNormalStyle"),
                VerticalOptions = LayoutOptions.Center
            };
        }

        private static ScaledCachedImage CreateArrowImage()
        {
            var arrow = new ScaledCachedImage
            {
                Source = "arrow_circle_gray_right.png",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            // These attached properties are set before the image is added, so a plain Children.Add
            // in CreatePanel still lands it in row 0, column 1.
            Grid.SetRow(arrow, 0);
            Grid.SetColumn(arrow, 1);
            return arrow;
        }

        private static BoxView CreateSeparator()
        {
            // A 0.5-unit-high BoxView draws a hairline divider in the GrayLightColor resource.
            return new BoxView {HeightRequest = 0.5, Color = FromResources<Color>("GrayLightColor")};
        }

        private static T FromResources<T>(string key)
        {
            // The ResourceDictionary indexer throws KeyNotFoundException for a missing key. The
            // cast throws InvalidCastException if the stored object is not a T, and a boxed Color
            // must unbox as exactly Color. Application.Current must already be set when a section
            // is built.
            return (T) Application.Current.Resources[key];
        }
    }
}
