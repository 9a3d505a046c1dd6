/*
 * Moves the attachments of one owner to another as a deferred action. Locally, the upload actions
 * still queued for the source owner are repointed to the target owner first, and then the stored
 * attachments are moved. Undo repoints them back and moves the attachments the other way. On the
 * server, the move is requested from the old owner and type to the new ones, after which the
 * target owner's attachments are synchronized. The attributes tie this strategy to upload actions
 * through the attachments state matcher.
 */
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.Services.App.Resolver;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.DeferredActions;
using ZennoVex.Services.App.Services.DeferredActions.States;
using ZennoVex.Services.App.Validators;
using ZennoVex.Services.App.Validators.Common;
using System.Threading.Tasks;
using Acr.UserDialogs;

namespace ZennoVex.Services.App.Strategies.Common
{
    [Matcher(typeof(AttachmentsActionStateMatcher))]
    [RelatesOn(DeferredActionType.AttachmentsUpload, typeof(AttachmentsActionStateMatcher))]
    public class AttachmentsCopyStrategy : DefaultDeferredActionStrategy<AttachmentsActionState, AttachmentsCopyActionErrors>
    {
        private IAttachmentService AttachmentService => ResolverContainer.Resolve<IAttachmentService>();

        private IDeferredActionService DeferredActionService => ResolverContainer.Resolve<IDeferredActionService>();

        protected override IValidator<AttachmentsActionState, AttachmentsCopyActionErrors> Validator => ResolverContainer.Resolve<IValidator<AttachmentsActionState, AttachmentsCopyActionErrors>>();
        protected override IDeferrableService<AttachmentsActionState> DeferrableService => ResolverContainer.Resolve<IAttachmentsActionStateService>();

        public AttachmentsCopyStrategy(DeferredActionType deferredActionType) : base(deferredActionType)
        {
        }

        /// <summary>
        /// This override is left empty, so a failure of this action shows no message to the user.
        /// </summary>
        protected override void ShowErrorMessage(DeferredAction<AttachmentsActionState> action, string reason)
        {
        }

        protected override string BuildDeferredActionTitle(DeferredAction<AttachmentsActionState> action)
        {
            // Every copy action gets an empty title.
            return string.Empty;
        }

        protected override async Task PerformLocalAction(DeferredAction<AttachmentsActionState> action)
        {
            // Pending uploads are repointed before the attachments move, so an upload that runs
            // afterwards targets the new owner rather than the old one.
            await RepointPendingUploads(action, action.NewState.Owner.UniqueGuid);

            await AttachmentService.MoveAttachmentsLocal(action.OldState, action.NewState);
        }

        protected override async Task UndoLocalAction(DeferredAction<AttachmentsActionState> action)
        {
            // Undo runs the same two steps in reverse: uploads go back to the old owner, then the
            // attachments move from NewState back to OldState.
            await RepointPendingUploads(action, action.OldState.Owner.UniqueGuid);

            await AttachmentService.MoveAttachmentsLocal(action.NewState, action.OldState);
        }

        /// <summary>
        /// The uploads still queued for the copy's old state are pointed at ownerGuid and saved.
        /// A repointed upload keeps the action id of the old owner, so undo finds it through the
        /// old state too.
        /// </summary>
        private async Task RepointPendingUploads(DeferredAction<AttachmentsActionState> action, string ownerGuid)
        {
            // The matcher registered under the upload type's strategy id finds the queued upload
            // actions whose state matches this copy's OldState.
            var strategy = ResolverContainer.Resolve<IDeferredActionTypeMatcher<AttachmentsActionState>>(DeferredActionType.AttachmentsUpload.ToStrategyId());
            var matchingActionIds = await strategy.Match(action.OldState, DeferredActionType.AttachmentsUpload);
            var matchingActions = await DeferredActionService.GetAllByActionIds<AttachmentsActionState>(matchingActionIds);

            foreach (var matchingAction in matchingActions)
            {
                // Both states are repointed, so a later upload, or its undo, targets that owner.
                matchingAction.OldState.Owner.UniqueGuid = ownerGuid;
                matchingAction.NewState.Owner.UniqueGuid = ownerGuid;
            }

            // The repointed actions are written back through the deferred action service, so the
            // changed owners are stored.
            await DeferredActionService.InsertAll(matchingActions);
        }

        protected override async Task PerformServerAction(DeferredAction<AttachmentsActionState> action,
            OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            await AttachmentService.MoveAttachmentsRemote(
                action.OldState.Owner.UniqueGuid,
                action.OldState.Type,
                action.NewState.Owner.UniqueGuid,
                action.NewState.Type,
                apiStateChangedDelegate
                );

            // Synchronization of the new owner is started without being awaited, so this method
            // returns before that synchronization completes.
            AttachmentService.SynchronizeAllAsync(action.NewState.Owner.UniqueGuid, action.NewState.Type);
        }
    }
}
