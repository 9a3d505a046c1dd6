/*
 * Extends requirement completion with a work-effort value held in the requirement's Value. Each
 * local, undo and server step first writes the work effort and then runs the inherited status
 * step. Merging settles Value before the base status merge.
 */
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.Tasks.Requirements;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Validators.Tasks.Requirements;

namespace ZennoVex.Services.App.Strategies.Tasks.Requirements
{
    public class RequirementWorkEffortCompletionStrategy : RequirementCompletionStrategy
    {
        public RequirementWorkEffortCompletionStrategy(DeferredActionType deferredActionType) : base(
            deferredActionType)
        {
        }

        protected override async Task PerformLocalAction(DeferredAction<Requirement> action)
        {
            await RequirementService.UpdateWorkEffortLocal(action.NewState.Id, action.NewState.Value);
            await base.PerformLocalAction(action);
        }

        protected override async Task UndoLocalAction(DeferredAction<Requirement> action)
        {
            // The old work effort is restored under NewState's id, then the base undo reverts the
            // status.
            await RequirementService.UpdateWorkEffortLocal(action.NewState.Id, action.OldState.Value);
            await base.UndoLocalAction(action);
        }

        protected override async Task PerformServerAction(DeferredAction<Requirement> action,
            OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            // Work effort is sent before the inherited completion call.
            await RequirementService.UpdateWorkEffortRemote(action.NewState,
                apiStateChangedDelegate);
            await base.PerformServerAction(action, apiStateChangedDelegate);
        }

        protected override Task MergeServerState(DeferredAction<Requirement> action, Requirement serverState)
        {
            // A server value equal to OldState's takes the new work effort (old X, server X, new Y
            // gives server Y); a different one replaces OldState's value (server Z gives old Z).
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
