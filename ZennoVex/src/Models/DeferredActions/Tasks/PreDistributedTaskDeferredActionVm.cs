/*
 * Presents a deferred action on a corporate task before distribution. It classifies the task as
 * quick, user-assigned or by distribution scope, and picks an icon and a status-change label.
 * Title, creator and due date come from TaskDeferredActionVm. Opening the action shows the
 * corporate task detail by Id.
 */
using System;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.Navigation;
using ZennoVex.ViewModels.Tasks.CorporateTasks.CorporateTaskDetail;
using Xamarin.Forms;

namespace ZennoVex.Models.DeferredActions.Tasks
{
    public class PreDistributedTaskDeferredActionVm : TaskDeferredActionVm<CorporateTask>
    {
        public override string ActionDataAdditionalInfo
        {
            get
            {
                // NewState is read without a null check here, so it must be set even though the
                // next lines use null-conditional access.
                if (NewState.IsQuickTask)
                {
                    if (NewState?.ParentStoreVisitId == null)
                    {
                        // Quick tasks split the same way as distributed ones: store-visit
                        // follow-up first, then quick-walk task, then plain quick task.
                        return NewState?.ParentQuickWalkId == null ? AppStrings.QuickTask : AppStrings.QuickWalkTask;
                    }

                    return AppStrings.VisitFollowUpTask;
                }

                // A task with an assigned user and no assigned role is labelled a user task before
                // scope is checked. Once a role is set, the label falls back to scope.
                if (NewState.AssignedUser != null && NewState.AssignedRole == null)
                {
                    return AppStrings.UserTask;
                }

                // Scopes other than Individual and Communication, including Location, fall to the
                // location label.
                switch (NewState.DistributionScope)
                {
                    case DistributionType.Individual:
                        return AppStrings.IndividualTask;
                    case DistributionType.Communication:
                        return AppStrings.CommunicationTask;
                    default:
                        return AppStrings.LocationTask;
                }
            }
        }

        public override ImageSource? ActionDataAdditionalInfoImageSource
        {
            get
            {
                if (NewState.IsQuickTask)
                {
                    return "list_icon_quick_task.png";
                }

                switch (NewState.DistributionScope)
                {
                    case DistributionType.Individual:
                        // Individual scope uses the validation icon here, not the individual-task
                        // icon used for distributed tasks. The icon ignores the user-task case and
                        // follows scope only.
                        return "list_icon_validation_task.png";
                    case DistributionType.Communication:
                        return "list_icon_communication_task.png";
                    default:
                        return "list_icon_location_task.png";
                }
            }
        }

        public override string TypeLabel
        {
            get
            {
                if (Type == DeferredActionTypeVm.TeamTaskChangeStatus)
                {
                    // Closed maps to the force-closed title. Distributed and Reopened both read as
                    // reopened; other statuses give an empty label.
                    switch (NewState.Status)
                    {
                        case CorporateTaskStatus.Closed:
                            return AppStrings.TaskForceClosedTitle;
                        case CorporateTaskStatus.Distributed:
                        case CorporateTaskStatus.Reopened:
                            return AppStrings.TaskReopened;
                        default:
                            return string.Empty;
                    }
                }

                return base.TypeLabel;
            }
        }

        public override void OpenRelatedScreen()
        {
            NavigationService.OpenAsync<CorporateTaskDetailViewModel>(NewState.Id, null, false);
        }
    }
}
