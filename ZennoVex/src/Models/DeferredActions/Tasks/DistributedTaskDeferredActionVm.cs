/*
 * Presents a deferred action on a distributed task: the task's kind and icon come from its Parent,
 * the creator comes through a chain of name fallbacks, and status changes get a label per status.
 * Title and due date come from TaskDeferredActionVm. Opening the action shows the task detail by
 * Id.
 */
using System;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.Navigation;
using ZennoVex.ViewModels.Tasks.DistributedTasks.DistributedTaskDetail;
using Xamarin.Forms;

namespace ZennoVex.Models.DeferredActions.Tasks
{
    public class DistributedTaskDeferredActionVm : TaskDeferredActionVm<DistributedTask>
    {
        public override string ActionDataAdditionalInfo
        {
            get
            {
                // A quick-task parent is a visit follow-up when ParentStoreVisitId is set,
                // otherwise a quick-walk task when ParentQuickWalkId is set, otherwise a plain
                // quick task.
                if (NewState?.Parent?.IsQuickTask == true)
                {
                    if (NewState?.Parent?.ParentStoreVisitId == null)
                    {
                        return NewState?.Parent?.ParentQuickWalkId == null ? AppStrings.QuickTask : AppStrings.QuickWalkTask;
                    }

                    return AppStrings.VisitFollowUpTask;
                }

                // Any scope other than Individual, and a null Parent, is labelled a location task.
                return NewState?.Parent?.DistributionScope == DistributionType.Individual
                    ? AppStrings.IndividualTask
                    : AppStrings.LocationTask;
            }
        }

        public override ImageSource? ActionDataAdditionalInfoImageSource
        {
            get
            {
                if (NewState?.Parent?.IsQuickTask == true)
                {
                    // Returning a string relies on Xamarin.Forms' implicit conversion from a file
                    // name to an ImageSource. The branches mirror ActionDataAdditionalInfo except
                    // that quick tasks share one icon.
                    return "list_icon_quick_task.png";
                }

                return NewState?.Parent?.DistributionScope == DistributionType.Individual
                    ? "list_icon_indivdual_task.png"
                    : "list_icon_location_task.png";
            }
        }

        /// <summary>
        /// Order of fallbacks: the task creator's Name, the parent creator's Name, then the task
        /// creator's FullName, then the parent creator's FullName. NewState itself is not
        /// null-checked.
        /// </summary>
        public override string ActionDataInfo => StringHelper.Format(AppStrings.FromColonPattern, NewState.Creator?.Name ?? NewState.Parent?.Creator?.Name ?? NewState.Creator?.FullName ?? NewState.Parent?.Creator?.FullName);

        public override string TypeLabel
        {
            get
            {
                if (Type == DeferredActionTypeVm.DistributedTaskChangeStatus)
                {
                    // Each known status has its own label, and unknown statuses give an empty
                    // string.
                    switch (NewState.Status)
                    {
                        case DistributedTaskStatus.Complete:
                            return AppStrings.TaskCompleted;
                        case DistributedTaskStatus.NotComplete:
                            return AppStrings.TaskReopened;
                        case DistributedTaskStatus.NA:
                            return AppStrings.TaskMarkedNa;
                        case DistributedTaskStatus.ForceClosed:
                            return AppStrings.TaskForceClosedTitle;
                        default:
                            return string.Empty;
                    }
                }

                return base.TypeLabel;
            }
        }

        public override void OpenRelatedScreen()
        {
            NavigationService.OpenAsync<DistributedTaskDetailViewModel>(NewState.Id, null, false);
        }
    }
}
