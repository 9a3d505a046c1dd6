/*
 * Maps a distributed task to deferred-action ids for its requirements. It loads every requirement
 * stored for the task and formats the action type's strategy-id pattern with each requirement's
 * TaskId, skipping null entries.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Models.Tasks.Requirements;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Services.Tasks.Requirements;

namespace ZennoVex.Services.App.Strategies.Tasks.Requirements
{
    public class DistributedTaskToRequirementActionMatcher : IDeferredActionTypeMatcher<DistributedTask>, IMatcher
    {
        private IRequirementService RequirementService => Locator.Current.GetService<IRequirementService>();

        public async Task<IList<string>> Match(DistributedTask entity, DeferredActionType type)
        {
            // A null task yields an empty list, but a null result from GetAll makes the method
            // return null.
            if (entity != null)
            {
                var requirements = await RequirementService.GetAll(entity.Id);
                return requirements?.Where(x => x != null).Select(x => string.Format(type.ToStrategyId(), x.TaskId)).ToList();
            }

            return new List<string>();
        }
    }
}
