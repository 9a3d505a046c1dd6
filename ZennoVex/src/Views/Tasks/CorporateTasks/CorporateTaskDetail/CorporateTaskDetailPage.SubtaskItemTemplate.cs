/*
 * Builds the row template for the subtask list: each row is an icon-title-text panel whose texts
 * and arrow bind to the subtask item, whose tap command binds to the drop-down's view model, and
 * whose styles and colour come from a page-then-application resource lookup.
 */
using ZennoVex.Resources;
using ZennoVex.Templates.Panels;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;

namespace ZennoVex.Views.Tasks.CorporateTasks.CorporateTaskDetail
{
    public partial class CorporateTaskDetailPage : BasePage
    {
        /// <summary>
        /// Each read of this property creates a new DataTemplate, and its factory runs once for
        /// each row it builds.
        /// </summary>
        private DataTemplate SubtaskItemTemplate => new DataTemplate(LoadSubtaskItemTemplate);

        private object LoadSubtaskItemTemplate()
        {
            var panel = new IconTitleTextPanel();
            panel.AutomationId = AutomationIds.CorporateTaskDetailSubtasksItemPanel;
            panel.SetBinding(IconTitleTextPanel.TitleProperty, new Binding("Title"));
            panel.TitleStyle = (Style)FindStaticResource("LightBigSemiboldLabelStyle");
            panel.SetBinding(IconTitleTextPanel.TextProperty, new Binding("AssignedDueDetailAndOverdue"));
            panel.TextStyle = (Style)FindStaticResource("LightSmallStyle");
            panel.BackgroundColor = (Color)FindStaticResource("BlueDarkColor");
            panel.SetValue(IconTitleTextPanel.IconDetailSourceProperty, "arrow_circle_white_right.png");
            // The row's BindingContext is the subtask itself, so the command is taken from the
            // drop-down's BindingContext instead.
            panel.SetBinding(IconTitleTextPanel.TappedCommandProperty, new Binding("BindingContext.OpenSubtaskCommand", source: CorporateTaskSubtaskDropDown));
            panel.SetBinding(IconTitleTextPanel.WithArrowProperty, new Binding("IsCanBeOpened"));
            panel.SetValue(IconTitleTextPanel.InnerOffsetProperty, new Thickness(8d, 0d));
            return panel;
        }

        private object FindStaticResource(string key)
        {
            // Page-level resources win over application-wide ones with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // The ResourceDictionary indexer throws KeyNotFoundException when the key is in
            // neither dictionary.
            return Application.Current.Resources[key];
        }
    }
}
