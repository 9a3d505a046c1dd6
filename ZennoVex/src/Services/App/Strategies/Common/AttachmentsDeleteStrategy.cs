/*
 * Deletes attachments as a deferred action. Locally, unless the state is marked OnlyRemote, the
 * attachments are refreshed from their pending copies and then removed from the attachment store
 * and from the owner's requirement files. Undo restores the old list and may mark the requirement
 * completed again. On the server, only keyed attachments are deleted remotely, the local copies
 * are removed either way, and requirement files go only when the remote call reports success.
 */
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.Services.App.Models.Tasks.Requirements;
using ZennoVex.Services.App.Resolver;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.DeferredActions;
using ZennoVex.Services.App.Services.DeferredActions.States;
using ZennoVex.Services.App.Services.Tasks.Requirements;
using ZennoVex.Services.App.Validators;
using ZennoVex.Services.App.Validators.Common;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace ZennoVex.Services.App.Strategies.Common
{
    [Matcher(typeof(AttachmentsActionStateMatcher))]
    [RelatesOn(DeferredActionType.CorporateTaskCreation, typeof(AttachmentsActionStateMatcher))]
    [RelatesOn(DeferredActionType.AttachmentsUpload, typeof(AttachmentsActionStateMatcher))]
    public class AttachmentsDeleteStrategy : DefaultDeferredActionStrategy<AttachmentsActionState, AttachmentsDeleteActionErrors>
    {
        private IAttachmentService AttachmentService => ResolverContainer.Resolve<IAttachmentService>();
        private IRequirementService RequirementService => ResolverContainer.Resolve<IRequirementService>();

        protected override IValidator<AttachmentsActionState, AttachmentsDeleteActionErrors> Validator => ResolverContainer.Resolve<IValidator<AttachmentsActionState, AttachmentsDeleteActionErrors>>();
        protected override IDeferrableService<AttachmentsActionState> DeferrableService => ResolverContainer.Resolve<IAttachmentsActionStateService>();

        public AttachmentsDeleteStrategy(DeferredActionType deferredActionType) : base(deferredActionType)
        {
        }

        protected override string BuildDeferredActionTitle(DeferredAction<AttachmentsActionState> action)
        {
            // The owner's title fills the pattern. The null-conditional chain passes null instead
            // of throwing when the action, its state or its owner is missing.
            return StringHelper.Format(AppStrings.DeferredAttachmentsDeleteNamePattern, action?.NewState?.Owner?.Title);
        }

        protected override async Task PerformLocalAction(DeferredAction<AttachmentsActionState> action)
        {
            if (!action.NewState.OnlyRemote)
            {
                // Refreshing comes first, so each local attachment carries the data of its pending
                // copy before it is deleted.
                await InvalidateLocalAttachments(action);
                await AttachmentService.DeleteAllLocal(action.NewState.Attachments);
                await RequirementService.DeleteFilesLocal(action.NewState.Owner.Id, action.NewState.Attachments);
            }
        }

        protected override async Task UndoLocalAction(DeferredAction<AttachmentsActionState> action)
        {
            if (!action.NewState.OnlyRemote)
            {
                // The old list is restored under the owner's UniqueGuid, with the type taken from
                // its first attachment, or null when the old list is empty.
                await AttachmentService.ReplaceAll(
                    action.OldState.Attachments,
                    action.NewState.Owner.UniqueGuid,
                    action.OldState.Attachments.FirstOrDefault()?.Type);

                // revert to previous state as a requirement goes only from 'Pending' to 'Completed'
                var requirement = await RequirementService.Get(action.NewState.Owner?.Id);
                // Only a NotCompleted requirement is changed; a missing requirement, or one in any
                // other status, is left alone.
                if (requirement != null && requirement.Status == RequirementStatus.NotCompleted)
                {
                    await RequirementService.ChangeStatusLocal(action.NewState.Owner.Id, RequirementStatus.Completed);
                }
            }
        }

        protected override async Task<DeferredAction<AttachmentsActionState>> MergeActions(DeferredAction<AttachmentsActionState> oldAction, DeferredAction<AttachmentsActionState> newAction)
        {
            newAction = await base.MergeActions(oldAction, newAction);

            // Each attachment of the older action is removed from the new list and appended, so it
            // appears once, at the end. For example, old [A,B] merged into new [B,C] gives [B,C,A]
            // after A and then [C,A,B] after B.
            oldAction.NewState.Attachments.ForEach(x =>
            {
                newAction.NewState.Attachments.Remove(x);
                newAction.NewState.Attachments.Add(x);
            });

            return newAction;
        }

        protected override async Task PerformServerAction(DeferredAction<AttachmentsActionState> action,
            OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            await InvalidateLocalAttachments(action);

            // Attachments with a blank key are left out of the remote call, but the full list
            // still goes to the local delete below.
            var success = await AttachmentService.DeleteAllRemote(action.NewState.Attachments.Where(attachment => !string.IsNullOrWhiteSpace(attachment.Key)).ToList(), apiStateChangedDelegate);
            // The local delete runs whether or not the remote delete succeeded.
            await AttachmentService.DeleteAllLocal(action.NewState.Attachments);
            
            if (success)
            {
                await RequirementService.DeleteFilesRemote(action.NewState.Owner.Id, action.NewState.Attachments, apiStateChangedDelegate);
            }
        }

        /// <summary>
        /// Each local attachment whose pending copy is found by its ClientSynchronizationGuid takes
        /// over that copy's properties in place. The lookup is waited on inside the selector, and
        /// attachments that are not local, or that have no pending copy, are left unchanged.
        /// </summary>
        private async Task InvalidateLocalAttachments(DeferredAction<AttachmentsActionState> action) => await action.NewState.Attachments.ToObservable().Select(attachment =>
        {
            // The attachment may be referenced by deferred actions. if so, we must update the props
            // according to them.
            if (attachment.IsLocal)
            {
                var pendingAttachment = AttachmentService.GetBySynchronizationGuid(attachment.ClientSynchronizationGuid).Result;
                if (pendingAttachment != null)
                    attachment.CopyPropertiesFrom(pendingAttachment);
            }

            return Task.CompletedTask;
        });
    }
}
