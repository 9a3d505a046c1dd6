/*
 * Maps an attachments action state to one related-action id by formatting the type's strategy id
 * with the state's Owner.UniqueGuid.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;

namespace ZennoVex.Services.App.Strategies
{
    public class AttachmentsActionStateMatcher : IDeferredActionTypeMatcher<AttachmentsActionState>, IMatcher
    {
        public Task<IList<string>> Match(AttachmentsActionState entity, DeferredActionType type)
        {
            // The entity and its Owner are dereferenced without null checks, so both must be set
            // before Match is called.
            return Task.FromResult<IList<string>>(
               new List<string>() {
                        string.Format(type.ToStrategyId(), entity.Owner.UniqueGuid)
               });
        }
    }
}
