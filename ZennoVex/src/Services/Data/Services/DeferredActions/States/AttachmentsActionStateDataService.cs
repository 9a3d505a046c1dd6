/*
 * Persists the attachments state of a deferred action, making each attachment Id unique per stored
 * state on write. When writing, it appends '#' and the state's data Id to each attachment Id. When
 * reading, it passes each attachment Id through GetSplitId with the same separator.
 */
using Xamarin.Forms.Internals;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.Services.App.Models.UseBy;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.DeferredActions.States;
using ZennoVex.Services.Data.Repositories.DeferredActions.States;
using ZennoVex.Services.Data.Models.Common;

namespace ZennoVex.Services.Data.Services.DeferredActions.States
{
    internal class AttachmentsActionStateDataService : DeferrableDataService<AttachmentsActionState, AttachmentsActionStateData>, IAttachmentsActionStateDataService
    {
        public AttachmentsActionStateDataService(IAttachmentsActionStateRepository repository) : base(repository)
        {}

        protected override void WrapId(AttachmentsActionState entity, string actionId, AttachmentsActionStateData data)
        {
            base.WrapId(entity, actionId, data);
            // data.Id is read after base.WrapId has run, so the suffix is whatever Id the base
            // step left on data; for example, attachment "a1" in state "s7" is stored as "a1#s7".
            data.Attachments.ForEach(attachment => attachment.Id = attachment.Id + '#' + data.Id);
        }

        protected override void RestoreId(AttachmentsActionState entity)
        {
            base.RestoreId(entity);
            // The base restore runs first, then each attachment Id is passed through GetSplitId
            // with the '#' used in WrapId.
            entity.Attachments.ForEach(attachment => attachment.Id = attachment.Id.GetSplitId('#'));
        }
    }
}
