/*
 * Builds the task detail panel tree in code and binds each panel by path to the BindingContext:
 * details, subtask, requirement and attachment drop-downs, ticket, comments, quick walk and store
 * visit, then makes the stack the view's Content.
 */
using ZennoVex.Controls.ButtonRoundControl;
using ZennoVex.Controls.DropDownControl;
using ZennoVex.Controls.ScaledCachedImage;
using ZennoVex.Resources;
using ZennoVex.Templates.Panels;
using ZennoVex.Views.Tasks.DistributedTasks.DistributedTaskDetail.Requirements;
using Xamarin.Forms;

namespace ZennoVex.Views.Tasks.DistributedTasks.DistributedTaskDetail.Details
{
    public partial class TaskDetailView : ContentView
    {
        /// <summary>
        /// SetAnchor and the Configurar methods dereference these four fields without a null check.
        /// </summary>
        private DropDownView DistributedTaskSubtaskDropDown;
        private DropDownView DistributedTaskRequirementsDropDown;
        private DropDownView DistributedTaskAttachmentDropDown;
        private DropDownView QuickTaskDetailCommentPanel;

        /// <summary>
        /// Builds the panel tree in code; the four drop-down fields are assigned last, so they stay
        /// null until it finishes.
        /// </summary>
        private void InitializeComponent()
        {
            T Resource<T>(string key) => (T)Application.Current.Resources[key];

            var requirementSelector = new RequirementSelector();
            Resources = new ResourceDictionary();
            Resources.Add("requirementSelector", requirementSelector);

            var mainStack = new StackLayout
            {
                Margin = new Thickness(0, 30, 0, 0),
                BackgroundColor = Color.White,
                Spacing = 0
            };

            var fullDetailsPanel = new IconTitleTextPanel
            {
                AutomationId = AutomationIds.TaskDetailFullDetailPanel
            };
            fullDetailsPanel.SetValue(IconTitleTextPanel.IconSourceProperty, "summary_icon_details.png");
            fullDetailsPanel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("TaskDetail.Parent.IsQuickTask", converter: Resource<IValueConverter>("InverseBooleanConverter")));
            fullDetailsPanel.SetValue(IconTitleTextPanel.TitleProperty, AppStrings.FullTaskDetails);
            fullDetailsPanel.TitleStyle = Resource<Style>("BlueBigSemiboldStyle");
            fullDetailsPanel.SetBinding(IconTitleTextPanel.TappedCommandProperty, new Binding("ShowFullTaskDetailsCommand"));
            fullDetailsPanel.SetValue(IconTitleTextPanel.InnerOffsetProperty, new Thickness(8, 0));
            mainStack.Children.Add(fullDetailsPanel);

            var subtaskDropDown = new DropDownView
            {
                StyleId = "DistributedTaskSubtaskDropDown",
                AutomationId = AutomationIds.TaskDetailSubtasksDropdown
            };
            AutomationProperties.SetIsInAccessibleTree(subtaskDropDown, false);
            subtaskDropDown.SetBinding(DropDownView.ItemsSourceProperty, new Binding("SubtaskList"));
            subtaskDropDown.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSubtaskPanelVisible"));
            subtaskDropDown.SetBinding(DropDownView.IsExpandedProperty, new Binding("IsExpandSubtaskPanel"));
            var subtaskHeader = new IconTitleTextPanel
            {
                AutomationId = AutomationIds.TaskDetailSubtasksHeader
            };
            subtaskHeader.SetValue(IconTitleTextPanel.IconSourceProperty, "summary_icon_subtasks.png");
            subtaskHeader.SetValue(IconTitleTextPanel.TitleProperty, AppStrings.Subtasks);
            subtaskHeader.TitleStyle = Resource<Style>("BlueBigSemiboldStyle");
            subtaskHeader.SetBinding(IconTitleTextPanel.TextProperty, new Binding("SubtaskPanelDescription"));
            subtaskHeader.TextStyle = Resource<Style>("GreySmallStyle");
            subtaskHeader.SetValue(IconTitleTextPanel.InnerOffsetProperty, new Thickness(8, 0));
            subtaskHeader.SetBinding(IconTitleTextPanel.IsOpenedStateProperty, new Binding("IsExpanded", source: subtaskDropDown));
            subtaskDropDown.HeaderContent = subtaskHeader;
            subtaskDropDown.SetValue(DropDownView.ItemTemplateProperty, new DataTemplate(CreateSubtaskItemView));
            mainStack.Children.Add(subtaskDropDown);

            var requirementsDropDown = new DropDownView
            {
                StyleId = "DistributedTaskRequirementsDropDown",
                AutomationId = AutomationIds.TaskDetailRequirementDropdown
            };
            AutomationProperties.SetIsInAccessibleTree(requirementsDropDown, false);
            requirementsDropDown.SetBinding(DropDownView.ItemsSourceProperty, new Binding("Requirements"));
            requirementsDropDown.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRequirementPanelVisible"));
            requirementsDropDown.ItemTemplate = requirementSelector;
            requirementsDropDown.ItemTapped += RequirementsDropDown_OnItemTapped;
            requirementsDropDown.SetBinding(DropDownView.IsExpandedProperty, new Binding("IsExpandRequirementPanel"));
            var requirementsHeader = new IconTitleTextPanel
            {
                AutomationId = AutomationIds.TaskDetailRequirementHeader
            };
            requirementsHeader.SetValue(IconTitleTextPanel.IconSourceProperty, "summary_icon_requirements.png");
            requirementsHeader.SetValue(IconTitleTextPanel.TitleProperty, AppStrings.Requirements);
            requirementsHeader.TitleStyle = Resource<Style>("BlueBigSemiboldStyle");
            requirementsHeader.SetBinding(IconTitleTextPanel.TextProperty, new Binding("RequirementPanelDescription"));
            requirementsHeader.TextStyle = Resource<Style>("GreySmallStyle");
            requirementsHeader.SetValue(IconTitleTextPanel.InnerOffsetProperty, new Thickness(8, 0));
            requirementsHeader.SetBinding(IconTitleTextPanel.IsOpenedStateProperty, new Binding("IsExpanded", source: requirementsDropDown));
            requirementsDropDown.HeaderContent = requirementsHeader;
            mainStack.Children.Add(requirementsDropDown);

            var ticketPanel = new IconTitleCounterPanel
            {
                AutomationId = AutomationIds.TaskDetailTicketPanel
            };
            ticketPanel.SetBinding(IconTitleCounterPanel.TitleProperty, new Binding("TicketTitle"));
            ticketPanel.SetValue(IconTitleCounterPanel.IconSourceProperty, "summary_icon_help_ticket");
            ticketPanel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTicketPanelVisible"));
            ticketPanel.SetBinding(IconTitleCounterPanel.CountProperty, new Binding("TicketCommentsCount"));
            ticketPanel.SetValue(IconTitleCounterPanel.InnerOffsetProperty, new Thickness(8, 0));
            ticketPanel.SetBinding(IconTitleCounterPanel.TappedCommandProperty, new Binding("OpenTicketCommand"));
            ticketPanel.SetValue(IconTitleCounterPanel.WithArrowProperty, true);
            ticketPanel.SetBinding(IconTitleCounterPanel.WithCounterProperty, new Binding("IsTicketCreated"));
            mainStack.Children.Add(ticketPanel);

            var attachmentDropDown = new DropDownView
            {
                StyleId = "DistributedTaskAttachmentDropDown",
                AutomationId = AutomationIds.TaskDetailAttachmentsDropdown
            };
            AutomationProperties.SetIsInAccessibleTree(attachmentDropDown, false);
            attachmentDropDown.SetBinding(DropDownView.ItemsSourceProperty, new Binding("AttachmentList"));
            attachmentDropDown.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAttachmentPanelVisible"));
            attachmentDropDown.SetBinding(DropDownView.IsExpandedProperty, new Binding("IsAttachmentPanelExpanded"));
            var attachmentHeader = new IconTitleCounterPanel
            {
                AutomationId = AutomationIds.TaskDetailAttachmentsHeader
            };
            attachmentHeader.SetValue(IconTitleCounterPanel.IconSourceProperty, "summary_icon_attachments.png");
            attachmentHeader.SetValue(IconTitleCounterPanel.TitleProperty, AppStrings.Attachments);
            attachmentHeader.SetBinding(IconTitleCounterPanel.CountProperty, new Binding("AttachmentList.Count"));
            attachmentHeader.SetBinding(IconTitleCounterPanel.IsOpenedStateProperty, new Binding("IsExpanded", source: attachmentDropDown));
            attachmentHeader.SetValue(IconTitleCounterPanel.InnerOffsetProperty, new Thickness(8, 0));
            attachmentDropDown.HeaderContent = attachmentHeader;
            attachmentDropDown.SetValue(DropDownView.ItemTemplateProperty,
                new DataTemplate(typeof(global::ZennoVex.Templates.Panels.Cells.AttachmentsPanelCell)));
            mainStack.Children.Add(attachmentDropDown);

            var commentPanel = new DropDownView
            {
                StyleId = "QuickTaskDetailCommentPanel",
                AutomationId = AutomationIds.TaskDetailCommentsDropdown
            };
            AutomationProperties.SetIsInAccessibleTree(commentPanel, false);
            commentPanel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCommentPanelVisible"));
            commentPanel.SetBinding(DropDownView.IsExpandedProperty, new Binding("IsCommentPanelExpanded"));
            commentPanel.SetBinding(DropDownView.IsAvailibleProperty, new Binding("IsNoComments"));
            commentPanel.SetBinding(DropDownView.HeaderTappedCommandProperty, new Binding("CommentCommand"));
            var commentHeader = new IconTitleCounterPanel
            {
                AutomationId = AutomationIds.TaskDetailCommentsHeader
            };
            commentHeader.SetValue(IconTitleCounterPanel.InnerOffsetProperty, new Thickness(8, 0));
            commentHeader.SetValue(IconTitleCounterPanel.IconSourceProperty, "summary_icon_comments.png");
            commentHeader.SetValue(IconTitleCounterPanel.TitleProperty, AppStrings.Comments);
            commentHeader.SetBinding(IconTitleCounterPanel.CountProperty, new Binding("CommentsCount"));
            commentHeader.SetBinding(IconTitleCounterPanel.IsOpenedStateProperty, new Binding("IsExpanded", source: commentPanel));
            commentPanel.HeaderContent = commentHeader;
            var noCommentStack = new StackLayout
            {
                Padding = new Thickness(10),
                BackgroundColor = Resource<Color>("BlueDarkColor"),
                Orientation = StackOrientation.Horizontal
            };
            var noCommentLabel = new Label
            {
                AutomationId = AutomationIds.TaskDetailCommentsEmptyLabel,
                Text = AppStrings.NoCommentAdded,
                Style = Resource<Style>("LightNormalStyle"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            noCommentStack.Children.Add(noCommentLabel);
            var addCommentButton = new ButtonRound
            {
                AutomationId = AutomationIds.TaskDetailCommentsCreateButton,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Style = Resource<Style>("TransparentWhiteButtonStyle")
            };
            addCommentButton.SetBinding(Button.CommandProperty, new Binding("AddCommentCommand"));
            addCommentButton.SetValue(Button.TextProperty, AppStrings.AddTheFirst);
            noCommentStack.Children.Add(addCommentButton);
            commentPanel.DropContent = noCommentStack;
            mainStack.Children.Add(commentPanel);

            var quickWalkPanel = new IconTitleTextPanel
            {
                AutomationId = AutomationIds.TaskDetailQuickWalkPanel
            };
            quickWalkPanel.SetBinding(VisualElement.IsVisibleProperty, new Binding("DisplayQuickWalkPanel"));
            quickWalkPanel.SetValue(IconTitleTextPanel.IconSourceProperty, "form_icon_quickwalk.png");
            quickWalkPanel.SetValue(IconTitleTextPanel.TitleProperty, AppStrings.CREATEDFORQUICKWALK);
            quickWalkPanel.SetBinding(IconTitleTextPanel.TextProperty, new Binding("TaskDetail.Parent.QuickWalkName"));
            quickWalkPanel.SetBinding(IconTitleTextPanel.WithArrowProperty, new Binding("CanOpenQuickWalk"));
            quickWalkPanel.SetBinding(IconTitleTextPanel.IsLoadingProperty, new Binding("IsQuickWalkLoading"));
            quickWalkPanel.SetBinding(IconTitleTextPanel.TappedCommandProperty, new Binding("OpenQuickWalkCommand"));
            quickWalkPanel.SetValue(IconTitleTextPanel.WithSeparatorProperty, false);
            mainStack.Children.Add(quickWalkPanel);

            var storeVisitGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                BackgroundColor = Color.White,
                Padding = new Thickness(8, 4),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(40) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            storeVisitGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("DisplayStoreVisitPanel"));
            var storeVisitTap = new TapGestureRecognizer();
            storeVisitTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OpenStoreVisitCommand"));
            storeVisitGrid.GestureRecognizers.Add(storeVisitTap);

            var storeVisitIcon = new ScaledCachedImage
            {
                WidthRequest = 32,
                Source = "label_store_visit.png",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 6, 0)
            };
            Grid.SetRow(storeVisitIcon, 0);
            Grid.SetColumn(storeVisitIcon, 0);
            storeVisitGrid.Children.Add(storeVisitIcon);

            var storeVisitStack = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Spacing = 0
            };
            Grid.SetRow(storeVisitStack, 0);
            Grid.SetColumn(storeVisitStack, 1);

            var createdForLabel = new Label
            {
                Text = AppStrings.CREATEDFORSTOREVISIT,
                Style = Resource<Style>("GreySmallStyle")
            };
            storeVisitStack.Children.Add(createdForLabel);

            var storeVisitNameLabel = new Label
            {
                AutomationId = AutomationIds.TaskDetailStoreVisitNameLabel,
                LineBreakMode = LineBreakMode.TailTruncation,
                Style = Resource<Style>("DarkNormalStyle")
            };
            storeVisitNameLabel.SetBinding(Label.TextProperty, new Binding("TaskDetail.Parent.ParentStoreVisitName"));
            storeVisitStack.Children.Add(storeVisitNameLabel);

            var sectionLabel = new Label
            {
                AutomationId = AutomationIds.TaskDetailStoreVisitSectionLabel
            };
            sectionLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("TaskDetail.Parent.SectionId", converter: Resource<IValueConverter>("IsNotNullOrEmptyConverter")));
            sectionLabel.LineBreakMode = LineBreakMode.TailTruncation;
            sectionLabel.Style = Resource<Style>("SmallBodyGrayLabelStyle");
            var sectionText = new FormattedString();
            sectionText.Spans.Add(new Span { Text = AppStrings.Section_Colon });
            var sectionNameSpan = new Span();
            sectionNameSpan.SetBinding(Span.TextProperty, new Binding("TaskDetail.Parent.SectionName"));
            sectionText.Spans.Add(sectionNameSpan);
            sectionLabel.FormattedText = sectionText;
            storeVisitStack.Children.Add(sectionLabel);

            var questionLabel = new Label
            {
                AutomationId = AutomationIds.TaskDetailStoreVisitQuestionLabel
            };
            questionLabel.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("TaskDetail.Parent.SectionId", converter: Resource<IValueConverter>("IsNotNullOrEmptyConverter")));
            questionLabel.LineBreakMode = LineBreakMode.WordWrap;
            questionLabel.Style = Resource<Style>("SmallBodyGrayLabelStyle");
            var questionText = new FormattedString();
            questionText.Spans.Add(new Span { Text = AppStrings.QuestionColon });
            var questionNameSpan = new Span();
            questionNameSpan.SetBinding(Span.TextProperty, new Binding("TaskDetail.Parent.QuestionName"));
            questionText.Spans.Add(questionNameSpan);
            questionLabel.FormattedText = questionText;
            storeVisitStack.Children.Add(questionLabel);

            storeVisitGrid.Children.Add(storeVisitStack);

            var storeVisitArrow = new ScaledCachedImage
            {
                Source = "arrow_circle_gray_right.png",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetRow(storeVisitArrow, 0);
            Grid.SetColumn(storeVisitArrow, 2);
            storeVisitArrow.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanOpenStoreVisit"));
            storeVisitGrid.Children.Add(storeVisitArrow);

            mainStack.Children.Add(storeVisitGrid);

            DistributedTaskSubtaskDropDown = subtaskDropDown;
            DistributedTaskRequirementsDropDown = requirementsDropDown;
            DistributedTaskAttachmentDropDown = attachmentDropDown;
            QuickTaskDetailCommentPanel = commentPanel;

            Content = mainStack;
        }
    }
}
