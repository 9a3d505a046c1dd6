/*
 * Connects the subtasks action state model to its stored data form through the deferrable base,
 * passing the data service and null, and adds no members.
 */
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.Services.Data.Models.DeferredActions.States;
using ZennoVex.Services.Data.Services.DeferredActions.States;

namespace ZennoVex.Services.App.Services.DeferredActions.States
{
    internal class SubtasksActionStateService : DeferrableService<SubtasksActionState, SubtasksActionStateData>, ISubtasksActionStateService
    {
        internal SubtasksActionStateService(ISubtasksActionStateDataService dataService)
            : base(dataService, null)
        {
        }
    }
}
