/*
 * Presents a deferred action on a quick walk: its title, task count, creation date and a type
 * label picked from the action type and the walk's state. Every property except
 * ActionDataAdditionalInfo reads NewState without a null check, so NewState must be set before
 * bindings read them. Opening the action goes to the create screen for a walk that is not yet
 * created, or to its summary otherwise.
 */
using System;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.QuickWalks;
using ZennoVex.Services.Navigation;
using ZennoVex.ViewModels.QuickWalks.Create;
using ZennoVex.ViewModels.QuickWalks.Summary;

namespace ZennoVex.Models.DeferredActions.QuickWalks
{
    public class QuickWalkDeferredActionVm : DeferredActionVm<QuickWalk>
    {
        public override string? ActionDataTitle => NewState.Title;

        /// <summary>
        /// Prefers the loaded QuickTasks list and falls back to QuickTasksCount when the list is
        /// null. For example, QuickTasks null and QuickTasksCount 3 formats the pattern with 3.
        /// </summary>
        public override string? ActionDataAdditionalInfo => StringHelper.Format(AppStrings.TasksPattern, NewState?.QuickTasks?.Count ?? NewState?.QuickTasksCount);

        /// <summary>
        /// CreatedAt is shown in date-only format.
        /// </summary>
        public override string? ActionDataInfo => StringHelper.Format(AppStrings.DateCreatedColonPattern, NewState.CreatedAt.ToDateTimeFormat(DateTimeFormatType.DateFormat));

        public override string TypeLabel
        {
            get
            {
                switch (Type)
                {
                    case DeferredActionTypeVm.QuickWalkCreation :
                        // A creation counts as "created" only when the walk is local and its Id
                        // does not convert to a long. Otherwise, for example with IsLocal true and
                        // Id "5", it reads as edited.
                        return NewState.IsLocal && !NewState.Id.ToNullableLong().HasValue ? AppStrings.QuickWalkCreated : AppStrings.QuickWalkEdited;
                    case DeferredActionTypeVm.QuickWalkDelete:
                        return AppStrings.QuickWalkDeleted;
                    case DeferredActionTypeVm.QuickWalkChangeStatus:
                        // Only Submitted and Closed have labels; any other status gives an empty
                        // label.
                        switch (NewState.Status)
                        {
                            case QuickWalkStatus.Submitted:
                                return AppStrings.QuickWalkSubmitted;
                            case QuickWalkStatus.Closed:
                                return AppStrings.QuickWalkForceClosed;
                            default:
                                return string.Empty;
                        }
                    default:
                        return base.TypeLabel;
                }
            }
        }

        public override void OpenRelatedScreen()
        {
            // Deleted walks have no screen to open.
            if (Type == DeferredActionTypeVm.QuickWalkDelete)
                return;
            // A walk not yet created reopens the create screen keyed by its Id. The callback
            // copies title and notification settings from NewState and maps location, user and
            // role into view-model types.
            if (NewState.Status == QuickWalkStatus.NotCreated)
            {
                NavigationService.OpenAsync<CreateQuickWalkViewModel>(NewState.Id, initVm =>
                {
                    initVm.QuickWalkTitle = NewState.Title;
                    initVm.QuickWalkLocation = Mapper.Map<Services.App.Models.Common.Location, Models.Common.LocationVm>(NewState.Location);
                    initVm.User = Mapper.Map<Services.App.Models.Common.User, Models.Common.UserVm>(NewState.User);
                    initVm.NotifyRecieverOnTaskAssigned = NewState.NotifyRecieverOnTaskAssigned;
                    initVm.NotifyCreatorOnTaskCompleted = NewState.NotifyCreatorOnTaskCompleted;
                    initVm.AutoNudge = NewState.AutoNudge;
                    initVm.AutoNudgeDays = NewState.AutoNudgeDays;
                    initVm.NotifyOwnerIfOverdue = NewState.NotifyOwnerIfOverdue;
                    initVm.NotifyOwnerOnDistribution = NewState.NotifyOwnerOnDistribution;
                    initVm.NotifyReceiverOnDistribution = NewState.NotifyReceiverOnDistribution;
                    initVm.QTRole = Mapper.Map<Services.App.Models.Common.Role, Models.Common.RoleLevelVm>(NewState.Role);
                }, false);
            }
            else
            {
                NavigationService.OpenAsync<SummaryQuickWalkViewModel>(NewState, initVm =>
                {
                    // The summary gets the whole state object and opens straight into edit only
                    // when the walk has drafts and is not local.
                    initVm.ShouldOpenEdit = NewState.DraftCount > 0 && !NewState.IsLocal;
                }, false);
            }
        }
    }
}
