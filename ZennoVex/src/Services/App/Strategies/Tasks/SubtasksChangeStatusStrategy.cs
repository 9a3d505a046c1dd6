/*
 * Runs one deferred action that changes the status of several subtasks at once, with the old and
 * new states held as subtask lists. Validation checks each subtask against its old state and drops
 * the ones that fail, so the action proceeds with the rest. Merging a newer action into an older
 * one combines their subtask lists. The action id is tracked on every stored subtask from
 * AddDeferredActionReferences until Finalize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Services;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Services.DeferredActions.States;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.App.Validators;
using ZennoVex.Services.App.Validators.Tasks;
using Xamarin.Forms.Internals;

namespace ZennoVex.Services.App.Strategies.Tasks
{
    [Matcher(typeof(SubtasksToSubtasksActionMatcher))]
    public class SubtasksChangeStatusStrategy : MergableDeferredActionStrategy<SubtasksActionState, Subtask, SubtaskChangeStatusErrors>
    {
        private ISubtaskService SubtaskService => Locator.Current.GetService<ISubtaskService>();
        protected override IValidator<Subtask, SubtaskChangeStatusErrors> Validator => Locator.Current.GetService<IValidator<Subtask, SubtaskChangeStatusErrors>>();
        protected override IDeferrableService<SubtasksActionState> DeferrableService => Locator.Current.GetService<ISubtasksActionStateService>();

        public SubtasksChangeStatusStrategy(DeferredActionType deferredActionType) : base(deferredActionType) { }

        /// <summary>
        /// For each subtask, the stored copy is loaded, the action id is appended and deduplicated,
        /// and the list is mirrored into NewState; all changed subtasks are then saved in one
        /// batch.
        /// </summary>
        protected override async Task AddDeferredActionReferences(DeferredAction<SubtasksActionState> action)
        {
            var currentSubtasksState = new List<Subtask>();
            foreach (var subtask in action.NewState.Subtasks)
            {
                var currentSubtask = await SubtaskService.Get(subtask.Id);
                currentSubtask.DeferredActionIds.Add(action.Id);
                currentSubtask.DeferredActionIds = currentSubtask.DeferredActionIds.Distinct().ToList();
                subtask.DeferredActionIds = currentSubtask.DeferredActionIds;
                currentSubtasksState.Add(currentSubtask);
            }
            await SubtaskService.InsertAll(currentSubtasksState);
        }

        protected override async Task<bool> Validate(DeferredAction<SubtasksActionState> action)
        {
            var i = 0;

            // NewState.Subtasks is filtered in place. Each removal decrements i so that the
            // following i++ lands on the shifted element. For example, with [A, B, C] and B
            // invalid at i = 1, the list becomes [A, C], i goes to 0 and then 1, and C is checked
            // next.
            while (i < action.NewState.Subtasks.Count)
            {
                var subtask = action.NewState.Subtasks[i];
                var oldState = action.OldState.Subtasks.FirstOrDefault(x => Equals(x.Id, subtask.Id));
                if (oldState != null)
                {
                    var validationResult = await Validator.Validate(oldState, subtask);
                    if (!validationResult.IsValid)
                    {
                        action.NewState.Subtasks.RemoveAt(i);
                        // A dropped subtask also loses the action id on its stored copy, so it no
                        // longer references this action.
                        var currentSubtask = await SubtaskService.Get(subtask.Id);
                        if (currentSubtask != null)
                        {
                            currentSubtask.DeferredActionIds.Remove(action.Id);
                            await SubtaskService.Insert(currentSubtask);
                        }

                        i--;

                        // Silent failures are dropped without a message. Otherwise only the first
                        // error is shown, either as its reason alone or inside the status-specific
                        // pattern with the subtask title.
                        if (!validationResult.IsSilent)
                        {
                            var validationError = validationResult.ValidationErrors.FirstOrDefault();
                            var subtaskTitle = AppStrings.DeferredSubtaskActionNamePattern.Format(subtask.Title);
                            var description = validationError.IsShowOnlyReason() ?
                                 validationError.ToMultilingualString() :
                                 string.Format(GetErrorMessagePattern(subtask),
                                    subtaskTitle,
                                    validationError.ToMultilingualString());
                            await DisplayError(action, description);
                        }
                    }
                }
                else
                {
                    // A subtask that has no matching old state cannot be validated, so it is
                    // removed silently in the same way.
                    action.NewState.Subtasks.RemoveAt(i);
                    var currentSubtask = await SubtaskService.Get(subtask.Id);
                    if (currentSubtask != null)
                    {
                        currentSubtask.DeferredActionIds.Remove(action.Id);
                        await SubtaskService.Insert(currentSubtask);
                    }

                    i--;
                }
                i++;
            }

            // Validation passes only if at least one subtask survives, so an action whose subtasks
            // all failed is rejected.
            return action.NewState.Subtasks.Any();
        }

        protected override string BuildDeferredActionTitle(DeferredAction<SubtasksActionState> action)
        {
            return AppStrings.Subtasks;
        }

        protected override string GetErrorMessagePattern(DeferredAction<SubtasksActionState> action)
        {
            return AppStrings.WasNotUpdatedBecausePattern;
        }

        private string GetErrorMessagePattern(Subtask subtask)
        {
            // The mapping mirrors the distributed task case: Open means reopened, Closed means
            // completed and Archive means marked N/A; null or any other value falls back to
            // completed.
            switch (subtask?.Status)
            {
                case SubtaskStatus.Open:
                    return AppStrings.WasNotReopenedBecausePattern;
                case SubtaskStatus.Closed:
                    return AppStrings.WasNotCompletedBecausePattern;
                case SubtaskStatus.Archive:
                    return AppStrings.WasNotMarkedAsNaBecausePattern;
            }
            return AppStrings.WasNotCompletedBecausePattern;
        }

        protected override async Task PerformLocalAction(DeferredAction<SubtasksActionState> action)
        {
            await SubtaskService.ChangeStatusLocal(action.NewState.Subtasks);
        }

        protected override async Task UndoLocalAction(DeferredAction<SubtasksActionState> action)
        {
            await SubtaskService.ChangeStatusLocal(action.OldState.Subtasks);
        }

        protected override Task MergeServerState<TServer>(DeferredAction<SubtasksActionState> action, TServer serverState)
        {
            {
                // The server may return a single subtask or a list; each one is merged the same
                // way, and any other type is ignored.
                if (serverState is Subtask subtask)
                {
                    MergeSubtask(action,subtask);
                }

                if (serverState is IList<Subtask> subtasks)
                {
                    foreach (var subtaskItem in subtasks)
                    {
                        MergeSubtask(action, subtaskItem);
                    }
                }
            }

            return Task.CompletedTask;
        }

        private void MergeSubtask(DeferredAction<SubtasksActionState> action, Subtask serverState)
        {
            if (action?.OldState == null)
            {
                return;
            }

            // Server subtasks that have no old state in this action are left untouched.
            var oldState = action.OldState.Subtasks.FirstOrDefault(x => x.Id == serverState.Id);
            if (oldState != null)
            {
                // If the server still holds the old status, it takes the new status from NewState.
                // Otherwise OldState records the server's status, so an undo restores what the
                // server has.
                if (oldState.Status == serverState.Status)
                {
                    var newState = action.NewState.Subtasks.FirstOrDefault(x => x.Id == serverState.Id);

                    if (newState!=null)
                    {
                        serverState.Status = newState.Status;
                    }

                }
                else
                {
                    oldState.Status = serverState.Status;
                }
            }
        }

        protected override async Task<DeferredAction<SubtasksActionState>> MergeActions(DeferredAction<SubtasksActionState> oldAction, DeferredAction<SubtasksActionState> newAction)
        {
            // List.Remove followed by Add replaces any equal entry with the other list's version.
            // The merged undo state therefore keeps the older action's old values, and the merged
            // new state keeps the newer action's targets.
            oldAction.OldState.Subtasks.ForEach(x =>
            {
                newAction.OldState.Subtasks.Remove(x);
                newAction.OldState.Subtasks.Add(x);
            });

            newAction.NewState.Subtasks.ForEach(x =>
            {
                oldAction.NewState.Subtasks.Remove(x);
                oldAction.NewState.Subtasks.Add(x);
            });

            // The older action is finalized before being discarded, which removes its id from
            // every stored subtask in the combined new-state list.
            await Finalize(oldAction);
            // The newer action survives the merge and carries the combined new-state list sorted
            // by due date.
            newAction.NewState.Subtasks = oldAction.NewState.Subtasks.OrderBy(x => x.DueDate).ToList();
            return newAction;
        }

        protected override async Task PerformServerAction(DeferredAction<SubtasksActionState> action, OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            await SubtaskService.ChangeStatusRemote(action.NewState.Subtasks, apiStateChangedDelegate);
        }

        protected override async Task Finalize(DeferredAction<SubtasksActionState> action)
        {
            var currentSubtasksState = new List<Subtask>();
            // Null entries and subtasks that are not stored are skipped. The batch is saved once,
            // even when it is empty.
            var subtasks = action.NewState?.Subtasks;
            if (subtasks != null)
            {
                foreach (var subtask in subtasks)
                {
                    if (subtask != null)
                    {
                        var currentSubtask = await SubtaskService.Get(subtask.Id);
                        if (currentSubtask != null)
                        {
                            currentSubtask.DeferredActionIds.Remove(action.Id);
                            currentSubtask.DeferredActionIds = currentSubtask.DeferredActionIds.Distinct().ToList();
                            currentSubtasksState.Add(currentSubtask);
                        }
                    }
                }
            }

            await SubtaskService.InsertAll(currentSubtasksState);
        }
    }
}
