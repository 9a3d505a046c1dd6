/*
 * Maps a custom form action state to one related-action id formatted from the type's strategy id
 * and CustomForm.Id. Both the entity and its CustomForm must be non-null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;

namespace ZennoVex.Services.App.Strategies
{
    public class TaskCustomFormInfoToTaskCustomFormInfoMatcher : IDeferredActionTypeMatcher<TaskCustomFormActionState>, IMatcher
    {
        public Task<IList<string>> Match(TaskCustomFormActionState entity, DeferredActionType type)
        {
            return Task.FromResult<IList<string>>(
                new List<string>() {
                        string.Format(type.ToStrategyId(), entity.CustomForm.Id)
                });
        }
    }
}
