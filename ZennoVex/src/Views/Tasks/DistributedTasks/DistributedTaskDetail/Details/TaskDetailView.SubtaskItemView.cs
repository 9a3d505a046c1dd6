/*
 * Builds in code the view for one subtask row: a swipe view with a right-side Complete item,
 * wrapping a tappable panel. The swipe item and the panel both take the swipe view's binding
 * context, so the same row object reaches the swipe handler and the panel's tapped command.
 * Resources are looked up in the view's own dictionary first, then in the application's.
 */
namespace ZennoVex.Views.Tasks.DistributedTasks.DistributedTaskDetail.Details
{
    using ZennoVex.Resources;
    using ZennoVex.Templates.Panels;
    using Xamarin.Forms;

    public partial class TaskDetailView : ContentView
    {
        private View CreateSubtaskItemView()
        {
            var swipeView = new SwipeView
            {
                StyleId = "swipeView",
                Threshold = 150d
            };
            // IsEnabled follows IsCompleted through the converter stored under this key, so the
            // swipe action depends on the row's completion state.
            swipeView.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsCompleted", converter: (IValueConverter)this.GetResource("InverseBooleanConverter")));

            var swipeItems = new SwipeItems
            {
                SwipeBehaviorOnInvoked = SwipeBehaviorOnInvoked.Close
            };

            var completeItem = new SwipeItem
            {
                Text = AppStrings.Complete
            };
            completeItem.Invoked += this.SwipeItem_OnInvoked;
            // Binding the item's context to the swipe view's gives it the row object, so the "."
            // binding on the next line passes that row as CommandParameter.
            completeItem.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: swipeView));
            completeItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
            completeItem.BackgroundColor = (Color)this.GetResource("GreenColor");
            swipeItems.Add(completeItem);
            swipeView.RightItems = swipeItems;

            var layout = new StackLayout();
            var tapGesture = new TapGestureRecognizer();
            // Taps on the layout go to SubtaskOnTapped, separately from the panel's own command
            // binding below.
            tapGesture.Tapped += this.SubtaskOnTapped;
            layout.GestureRecognizers.Add(tapGesture);

            var panel = new IconTitleTextPanel();
            panel.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: swipeView));
            panel.SetBinding(BasePanel.CommandParameterProperty, new Binding("."));
            // The command is resolved on the row object, so each row supplies its own
            // SubtaskSelectedCommand and receives itself as the parameter.
            panel.SetBinding(IconTitleTextPanel.TappedCommandProperty, new Binding("SubtaskSelectedCommand"));
            panel.AutomationId = AutomationIds.TaskDetailSubtasksItemPanel;
            panel.SetValue(IconTitleTextPanel.InnerOffsetProperty, new Thickness(8d, 0d));
            panel.SetBinding(IconTitleTextPanel.TitleProperty, new Binding("Title"));
            panel.TitleStyle = (Style)this.GetResource("LightBigSemiboldLabelStyle");
            panel.SetBinding(IconTitleTextPanel.TextProperty, new Binding("AssignedDueDetailAndOverdue"));
            panel.TextStyle = (Style)this.GetResource("LightSmallStyle");
            panel.BackgroundColor = (Color)this.GetResource("BlueDarkColor");
            panel.SetValue(IconTitleTextPanel.IconDetailSourceProperty, "arrow_circle_white_right.png");
            // TwoWay means a strikethrough change on the panel is written back to IsCompleted.
            panel.SetBinding(IconTitleTextPanel.IsTextStrikethroughProperty, new Binding("IsCompleted", BindingMode.TwoWay));

            // When HasDeferredActions matches "True", the setter swaps the panel icon for the
            // pending image.
            var deferredTrigger = new DataTrigger(typeof(IconTitleTextPanel))
            {
                Binding = new Binding("HasDeferredActions"),
                Value = "True"
            };
            deferredTrigger.Setters.Add(new Setter
            {
                Property = IconTitleTextPanel.IconSourceProperty,
                Value = "pending_white.png"
            });
            panel.Triggers.Add(deferredTrigger);

            layout.Children.Add(panel);
            swipeView.Content = layout;
            return swipeView;
        }

        private object GetResource(string key)
        {
            if (this.Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            // Falls back to application resources; the indexer throws if the key is absent there
            // too.
            return Application.Current.Resources[key];
        }
    }
}
