/*
 * Code-behind for a task detail view that forwards taps and swipes to the
 * DistributedTaskDetailViewModel held in its BindingContext. Requirement taps call
 * RequirementSelect, swipe items run CompleteSubtaskCommand, and subtask taps close open swipe
 * views before running OpenSubtaskCommand. SetAnchor gives one ScrollView to four drop-downs and
 * the comment panel as their scroll anchor.
 */
using System;
using System.Linq;
using ZennoVex.Extensions;
using ZennoVex.Models.Tasks.Requirements;
using ZennoVex.ViewModels.Tasks.DistributedTasks.DistributedTaskDetail;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.DistributedTasks.DistributedTaskDetail.Details
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TaskDetailView
    {
        /// <summary>
        /// Null when BindingContext is unset or of another type, so each handler uses ?. and then
        /// does nothing.
        /// </summary>
        private DistributedTaskDetailViewModel ViewModel => BindingContext as DistributedTaskDetailViewModel;

        public TaskDetailView()
        {
            InitializeComponent();
        }

        private void RequirementsDropDown_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Taps on items that are not RequirementVm are ignored.
            if (!(e.Item is RequirementVm req))
            {
                return;
            }

            ViewModel?.RequirementSelect(req);
        }

        public void SetAnchor(ScrollView scrollView)
        {
            // A null argument leaves the existing anchors unchanged.
            if (scrollView == null)
            {
                return;
            }

            DistributedTaskAttachmentDropDown.ScrollAnchor =
                QuickTaskDetailCommentPanel.ScrollAnchor =
                    DistributedTaskSubtaskDropDown.ScrollAnchor =
                        DistributedTaskRequirementsDropDown.ScrollAnchor = scrollView;
        }

        private void SwipeItem_OnInvoked(object sender, EventArgs e)
        {
            try
            {
                // Failures from the cast or the command go to TrackError and are swallowed.
                ViewModel?.CompleteSubtaskCommand.Execute(((SwipeItem) sender).BindingContext);
            }
            catch (Exception exception)
            {
                exception.TrackError();
            }
        }

        private void SubtaskOnTapped(object sender, EventArgs e)
        {
            var firstChild = DistributedTaskSubtaskDropDown.Children.FirstOrDefault();
            // Only SwipeViews two logical levels below the drop-down's first child are reached and
            // closed.
            var grandchildren = firstChild?.LogicalChildren.FirstOrDefault()?.LogicalChildren;
            if (grandchildren != null)
            {
                foreach (var view in grandchildren)
                {
                    if (view is SwipeView swipe)
                    {
                        swipe.Close();
                    }
                }
            }


            // If sender is not a StackLayout, the command gets null.
            ViewModel?.OpenSubtaskCommand.Execute((sender as StackLayout)?.BindingContext);
        }
    }
}
