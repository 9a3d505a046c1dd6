/*
 * Connects the task custom form action state model to its stored data form through the deferrable
 * base, passing the data service and null as the second argument, and adds no members of its own.
 */
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Data.Services.DeferredActions;
using ZennoVex.Services.Data.Services.DeferredActions.States;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.Services.Data.Models.DeferredActions.States;

namespace ZennoVex.Services.App.Services.DeferredActions.States
{
    internal class TaskCustomFormActionStateService : DeferrableService<TaskCustomFormActionState, TaskCustomFormActionStateData>, ITaskCustomFormActionStateService
    {
        internal TaskCustomFormActionStateService(ITaskCustomFormActionStateDataService dataService) : base(dataService, null)
        {
        }
    }
}
