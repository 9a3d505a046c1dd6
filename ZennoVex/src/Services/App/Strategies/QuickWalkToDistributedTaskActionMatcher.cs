/*
 * Relates a quick walk to every distributed task linked to it. It queries the task service by the
 * walk's Id and formats one id per returned task. Zero tasks give an empty list, and the service
 * is resolved on each access.
 */
using Splat;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.QuickWalks;
using ZennoVex.Services.App.Services.Tasks;

namespace ZennoVex.Services.App.Strategies
{
    public class QuickWalkToDistributedTaskActionMatcher : IDeferredActionTypeMatcher<QuickWalk>, IMatcher
    {
        private IDistributedTaskService DistributedTaskService => Locator.Current.GetService<IDistributedTaskService>();

        public async Task<IList<string>> Match(QuickWalk entity, DeferredActionType type)
        {
            return (await DistributedTaskService.GetAllByQuickWalkId(entity.Id))
                .Select(x => string.Format(type.ToStrategyId(), x.Id))
                .ToList();
        }
    }
}
