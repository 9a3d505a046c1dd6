/*
 * Maps a subtasks state to one id formatted with the first subtask's TaskId. An empty Subtasks
 * list still yields one id, formatted with null. A null Subtasks list would throw.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;

namespace ZennoVex.Services.App.Strategies
{
    public class SubtasksToSubtasksActionMatcher : IDeferredActionTypeMatcher<SubtasksActionState>, IMatcher
    {
        public Task<IList<string>> Match(SubtasksActionState entity, DeferredActionType type)
        {
            return Task.FromResult<IList<string>>(
               new List<string>() {
                        string.Format(type.ToStrategyId(), entity.Subtasks.FirstOrDefault()?.TaskId)
               });
        }
    }
}
