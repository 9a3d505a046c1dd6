/*
 * Presents a deferred action on a store visit: form name as title, conductor and location as
 * formatted info. Status changes are labelled as reopening or completion. Opening the action
 * navigates to the visit summary unless the action is a deletion. The display properties use
 * null-conditional access on NewState, but OpenRelatedScreen and TypeLabel do not.
 */
using System;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.Navigation;
using ZennoVex.ViewModels.StoreVisits.Summary;

namespace ZennoVex.Models.DeferredActions.StoreVisits
{
    public class StoreVisitDeferredActionVm : DeferredActionVm<BaseStoreVisit>
    {
        public override string? ActionDataTitle => NewState?.CustomFormName;

        public override string? ActionDataInfo => StringHelper.Format(AppStrings.ConductedByColonPattern, NewState?.ConductorName);

        public override string? ActionDataAdditionalInfo => StringHelper.Format(AppStrings.LocationColonPattern, NewState?.LocationName);

        public override void OpenRelatedScreen()
        {
            // A deleted visit has no summary to show, so nothing opens.
            if(Type != DeferredActionTypeVm.StoreVisitDeleting)
            {
                NavigationService.OpenAsync<StoreVisitSummaryViewModel>(NewState.Id, targetVm =>
                {
                    // Reload is turned off and the page title is built from form name and
                    // location, for example "Audit Store 12".
                    targetVm.ShouldReload = false;
                    targetVm.Title = $"{NewState.CustomFormName} {NewState.LocationName}";
                }, true);
            }
        }

        public override string TypeLabel
        {
            get
            {
                if (Type == DeferredActionTypeVm.StoreVisitChangeStatus)
                {
                    // Only InProgress and Completed map to labels; other statuses give an empty
                    // label. Other action types use the base label.
                    switch (NewState.Status)
                    {
                        case StoreVisitStatus.InProgress:
                            return AppStrings.StoreVisitReopening;
                        case StoreVisitStatus.Completed:
                            return AppStrings.StoreVisitCompletion;
                        default:
                            return string.Empty;
                    }
                }
                return base.TypeLabel;
            }
        }
    }
}
