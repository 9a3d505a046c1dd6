/*
 * Extends requirement completion with a rating held in the requirement's Value. Each local, undo
 * and server step first handles the rating and then runs the inherited status step. Merging
 * settles Value before handing over to the base status merge.
 */
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.Tasks.Requirements;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Validators.Tasks.Requirements;

namespace ZennoVex.Services.App.Strategies.Tasks.Requirements
{
    [RelatesOn(DeferredActionType.RequirementRatingCompletion, typeof(EntityToActionMatcher<Requirement>))]
    public class RequirementRatingCompletionStrategy : RequirementCompletionStrategy
    {
        public RequirementRatingCompletionStrategy(DeferredActionType deferredActionType) : base(deferredActionType)
        {
        }

        protected override async Task PerformLocalAction(DeferredAction<Requirement> action)
        {
            await RequirementService.UpdateRatingLocal(action.NewState.Id, action.NewState.Value);
            await base.PerformLocalAction(action);
        }

        protected override async Task UndoLocalAction(DeferredAction<Requirement> action)
        {
            // The old rating is written back under NewState's id before the base undo reverts the
            // status.
            await RequirementService.UpdateRatingLocal(action.NewState.Id, action.OldState.Value);
            await base.UndoLocalAction(action);
        }

        protected override async Task PerformServerAction(DeferredAction<Requirement> action,
            OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            // The rating goes to the server first, then the inherited completion call runs.
            await RequirementService.UpdateRatingRemote(action.NewState,
                apiStateChangedDelegate);
            await base.PerformServerAction(action, apiStateChangedDelegate);
        }

        protected override Task MergeServerState(DeferredAction<Requirement> action, Requirement serverState)
        {
            // object.Equals compares by content, including boxed or null values. An unchanged
            // server value takes the new rating; otherwise OldState adopts the server's. The base
            // merge then compares statuses and copies the server copy into OldState.
            if (Equals(action.OldState.Value, serverState.Value))
            {
                serverState.Value = action.NewState.Value;
            }
            else
            {
                action.OldState.Value = serverState.Value;
            }

            return base.MergeServerState(action, serverState);
        }
    }
}
