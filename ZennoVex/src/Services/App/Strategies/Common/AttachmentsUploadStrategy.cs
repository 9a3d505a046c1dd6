/*
 * Uploads the attachments of an owner as a deferred action. Locally, unless the state is
 * OnlyRemote, the owner's stored attachments are replaced by the new list, and undo puts the old
 * list back. On the server, the list is first reconciled with the pending copies in the attachment
 * store. Each local attachment is then uploaded one at a time until one fails, and the outcome is
 * reported once through the state-changed delegate.
 */
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.Services.App.Resolver;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.DeferredActions.States;
using ZennoVex.Services.App.Validators;
using ZennoVex.Services.App.Validators.Common;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;

namespace ZennoVex.Services.App.Strategies.Common
{
    [Matcher(typeof(AttachmentsActionStateMatcher))]
    [RelatesOn(DeferredActionType.CorporateTaskCreation, typeof(AttachmentsActionStateMatcher))]
    public class AttachmentsUploadStrategy : DefaultDeferredActionStrategy<AttachmentsActionState, AttachmentsActionErrors>
    {
        private IAttachmentService AttachmentService => ResolverContainer.Resolve<IAttachmentService>();

        protected override IValidator<AttachmentsActionState, AttachmentsActionErrors> Validator => ResolverContainer.Resolve<IValidator<AttachmentsActionState, AttachmentsActionErrors>>();
        protected override IDeferrableService<AttachmentsActionState> DeferrableService => ResolverContainer.Resolve<IAttachmentsActionStateService>();

        public AttachmentsUploadStrategy(DeferredActionType deferredActionType) : base(deferredActionType)
        {
        }

        protected override string BuildDeferredActionTitle(DeferredAction<AttachmentsActionState> action)
        {
            return StringHelper.Format(AppStrings.DeferredAttachmentsUploadNamePattern, action.NewState?.Owner?.Title);
        }

        protected override async Task PerformLocalAction(DeferredAction<AttachmentsActionState> action)
        {
            if (!action.NewState.OnlyRemote)
            {
                // The type passed along comes from the first new attachment, or is null when the
                // list is empty.
                await AttachmentService.ReplaceAll(
                    action.NewState.Attachments, 
                    action.NewState.Owner.UniqueGuid,
                    action.NewState.Attachments.FirstOrDefault()?.Type);
            }
        }

        protected override async Task UndoLocalAction(DeferredAction<AttachmentsActionState> action)
        {
            if (!action.NewState.OnlyRemote)
            {
                // Undo restores OldState's attachments but keeps the owner and the type taken from
                // NewState.
                await AttachmentService.ReplaceAll(
                    action.OldState.Attachments,
                    action.NewState.Owner.UniqueGuid,
                    action.NewState.Attachments.FirstOrDefault()?.Type);
            }
        }


        protected override async Task PerformServerAction(DeferredAction<AttachmentsActionState> action,
            OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            // Refresh local attachments from their pending copies; drop those that are gone
            if (!action.NewState.OnlyRemote)
            {
                for (var index = 0; index < action.NewState.Attachments.Count; index++)
                {
                    var attachment = action.NewState.Attachments[index];
                    // Attachments that are not local need no reconciling and are kept as they are.
                    if (!attachment.IsLocal) continue;

                    var pendingAttachment = await AttachmentService.GetBySynchronizationGuid(attachment.ClientSynchronizationGuid);
                    if (pendingAttachment == null)
                    {
                        action.NewState.Attachments.RemoveAt(index);
                        // Stepping the index back after RemoveAt makes the loop check the element
                        // that shifted into this slot. With [A,B] and A gone, index goes to -1 and
                        // then 0, so B is checked.
                        index--;
                    }
                    else if (pendingAttachment.Url != attachment.Url)
                    {
                        // When the pending copy's Url differs, it replaces the Url held in the
                        // action state.
                        attachment.Url = pendingAttachment.Url;
                    }
                }
            }

            // Aggregate API state so that pending actions in the queue are not re-tried
            // on the first error, and the user is presented with the right error message.
            var aggregatedState = new ApiState();

            // Custom form question and response attachments are uploaded with the StoreVisit
            // container type, and every other attachment type uses Unknown.
            var containerType = TtEntityType.Unknown;
            switch (action.NewState.AttachmentType)
            {
                case AttachmentType.CustomFormQuestion:
                case AttachmentType.CustomFormResponse:
                    containerType = TtEntityType.StoreVisit;
                    break;
            }

            // Upload local attachments
            var localAttachments = action.NewState.Attachments.Where(attachment => attachment.IsLocal).ToList();
            foreach (var attachment in localAttachments)
            {
                // Each attachment goes in its own call, so a failure stops the rest. The callback
                // keeps the failing state and returns false to the service.
                await AttachmentService.UploadAttachments(new[] {attachment}, action.NewState.Owner.UniqueGuid, (s, state) =>
                {
                    if (!state.Success) aggregatedState = state;
                    return false;
                }, action.NewState?.Owner?.ContainerEntityId, containerType);
                if (!aggregatedState.Success) break; // Don't continue on errors, try again on the next queue iteration
            }

            // The delegate is called once with the aggregated state. That is the initial state if
            // no callback reported a failure, and otherwise the failing state.
            apiStateChangedDelegate?.Invoke(AttachmentService, aggregatedState);
        }
    }
}
