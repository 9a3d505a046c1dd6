/*
 * Produces the related-action id for an attachments owner by formatting the action type's strategy
 * id with the owner's UniqueGuid. The result is returned as a one-element list in an already
 * completed task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.DeferredActions;

namespace ZennoVex.Services.App.Strategies
{
    public class AttachmentOwnerToActionMatcher<TAttachmentsOwner> : IDeferredActionTypeMatcher<TAttachmentsOwner>, IMatcher
       where TAttachmentsOwner : IAttachmentsOwner
    {
        public Task<IList<string>> Match(TAttachmentsOwner entity, DeferredActionType type)
        {
            // A null entity does not throw here. entity?.UniqueGuid yields null, which
            // string.Format renders as empty text, so the list still holds one id.
            return Task.FromResult<IList<string>>(
                new List<string>() {
                        string.Format(type.ToStrategyId(), entity?.UniqueGuid)
                });
        }
    }
}
