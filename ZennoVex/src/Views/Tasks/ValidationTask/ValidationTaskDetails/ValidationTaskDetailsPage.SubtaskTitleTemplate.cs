/*
 * Builds the data template that draws each subtask heading on the validation task details page, as
 * an icon panel whose title and strikethrough are bound to the item's Title and IsCompleted. A
 * trigger swaps in a checkmark icon for completed items. Styles and colours come through
 * FindResource, which looks in the page's resources before the application's.
 */
namespace ZennoVex.Views.Tasks.ValidationTask.ValidationTaskDetails
{
    using ZennoVex.Resources;
    using ZennoVex.Templates.Panels;
    using ZennoVex.ViewModels.Tasks.ValidationTask;
    using ZennoVex.Views.BaseViews;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class ValidationTaskDetailsPage : BasePage
    {
        private DataTemplate CreateSubtaskTitleTemplate()
        {
            // The factory runs once per templated item, so each heading gets its own panel,
            // binding and trigger instance.
            return new DataTemplate(() =>
            {
                var panel = new IconTitleTextPanel();
                panel.AutomationId = AutomationIds.ValidationTaskDetailSubtaskTitlePanel;
                panel.SetValue(IconTitleTextPanel.InnerOffsetProperty, new Thickness(8d, 0d));
                panel.SetBinding(IconTitleTextPanel.TitleProperty, new Binding("Title"));
                // The casts throw InvalidCastException if the resource under that key has a
                // different type.
                panel.TitleStyle = (Style)FindResource("LightBigSemiboldLabelStyle");
                panel.BackgroundColor = (Color)FindResource("BlueDarkColor");
                panel.SetValue(IconTitleTextPanel.WithArrowProperty, false);
                // TwoWay lets a strikethrough change made by the panel write back to the item's
                // IsCompleted.
                panel.SetBinding(IconTitleTextPanel.IsTextStrikethroughProperty, new Binding("IsCompleted", BindingMode.TwoWay));

                // The setter applies only while the bound IsCompleted value matches Value, and is
                // undone when it stops matching.
                var completedTrigger = new DataTrigger(typeof(IconTitleTextPanel))
                {
                    Binding = new Binding("IsCompleted"),
                    Value = "True"
                };
                completedTrigger.Setters.Add(new Setter
                {
                    Property = IconTitleTextPanel.IconSourceProperty,
                    Value = "icon_white_checkmark.png"
                });
                panel.Triggers.Add(completedTrigger);

                return panel;
            });
        }

        private object FindResource(string key)
        {
            // Page-level entries shadow application-level entries with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }
    }
}
