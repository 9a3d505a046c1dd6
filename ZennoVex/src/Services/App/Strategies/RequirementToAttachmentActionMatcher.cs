/*
 * Maps a requirement to one related-action id built from its TaskId, not from its own Id. The
 * requirement is therefore matched through the task it belongs to.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.Tasks.Requirements;

namespace ZennoVex.Services.App.Strategies
{
    public class RequirementToAttachmentActionMatcher : IDeferredActionTypeMatcher<Requirement>, IMatcher
    {
        public Task<IList<string>> Match(Requirement entity, DeferredActionType type)
        {
            return Task.FromResult<IList<string>>(
                new List<string>() {
                    string.Format(type.ToStrategyId(), entity.TaskId)
                });
        }
    }
}
