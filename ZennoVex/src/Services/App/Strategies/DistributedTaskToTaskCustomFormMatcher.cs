/*
 * Links a distributed task to its custom form action. It loads the task's requirements, takes the
 * first one of type CustomForm, and formats the type's strategy id with that requirement's Value.
 */
using Splat;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Models.Tasks.Requirements;
using ZennoVex.Services.App.Services.Tasks.Requirements;

namespace ZennoVex.Services.App.Strategies
{
    public class DistributedTaskToTaskCustomFormMatcher : IDeferredActionTypeMatcher<DistributedTask>, IMatcher
    {
        /// <summary>
        /// Resolved from Locator on every access instead of being cached.
        /// </summary>
        private IRequirementService RequirementService => Locator.Current.GetService<IRequirementService>();

        public async Task<IList<string>> Match(DistributedTask entity, DeferredActionType type)
        {
            var requirements = await RequirementService.GetAll(entity.Id);
            var customFormRequirement = requirements?.FirstOrDefault(x => x.Type == RequirementType.CustomForm);

            // Null requirements, no CustomForm requirement, or a null Value all give an empty
            // list, so the task then relates to no action of this type.
            if (customFormRequirement?.Value == null)
            {
                return new List<string>();
            }

            return new List<string>() {
                        string.Format(type.ToStrategyId(), customFormRequirement.Value)
                };
        }
    }
}
