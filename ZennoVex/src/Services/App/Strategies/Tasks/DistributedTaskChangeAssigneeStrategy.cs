/*
 * Defers changing which user a distributed task is assigned to. The local step and undo set the
 * assignee from the new state and the old state. The server step sends the new state. Merge
 * reconciles the action with a newer server copy. `AddDeferredActionReferences` records the
 * action's id on the stored task, and `Finalize` removes it again. Because of this, references
 * must be added before `Finalize` runs, or the id removal has nothing to remove.
 */
using System.Threading.Tasks;
using Splat;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.App.Validators;
using ZennoVex.Services.App.Validators.Tasks;

namespace ZennoVex.Services.App.Strategies.Tasks
{
	public class DistributedTaskChangeAssigneeStrategy : MergableDeferredActionStrategy<DistributedTask, DistributedTask, DistributedTaskChangeAssigneeErrors>
	{
		protected override IValidator<DistributedTask, DistributedTaskChangeAssigneeErrors> Validator => Locator.Current.GetService<IValidator<DistributedTask, DistributedTaskChangeAssigneeErrors>>();

		protected override IDeferrableService<DistributedTask> DeferrableService => DistributedTaskService;

		private IDistributedTaskService DistributedTaskService => Locator.Current.GetService<IDistributedTaskService>();

		public DistributedTaskChangeAssigneeStrategy(DeferredActionType deferredActionType)
			: base(deferredActionType)
		{
		}

		protected override async Task AddDeferredActionReferences(DeferredAction<DistributedTask> action)
		{
			// Local model copy
			var model = await DistributedTaskService.Get(action.NewState.Id);
			model.DeferredActionIds.Add(action.Id);

			// Copy model to action
			action.NewState.DeferredActionIds = model.DeferredActionIds;

			await DistributedTaskService.Insert(model);
		}

		protected override string BuildDeferredActionTitle(DeferredAction<DistributedTask> action)
		{
			return StringHelper.Format(AppStrings.DeferredInspectedCategoryActionNamePattern, action.NewState.Title);
		}

		protected override async Task PerformLocalAction(DeferredAction<DistributedTask> action)
		{
			await DistributedTaskService.ChangeAssigneeLocal(action.NewState.Id, action.NewState.AssignedUser);
		}

		protected override async Task UndoLocalAction(DeferredAction<DistributedTask> action)
		{
			// Undo restores the assignee recorded in the old state, which `MergeServerState` may
			// have replaced with the server's assignee.
			await DistributedTaskService.ChangeAssigneeLocal(action.OldState.Id, action.OldState.AssignedUser);
		}

		protected override Task MergeServerState(DeferredAction<DistributedTask> action, DistributedTask serverState)
		{
			// If the server still holds the assignee this action started from, the new assignee is
			// applied to the server state. Otherwise the old state takes the server's assignee, so
			// a later undo restores that. Example: old A, new B, server A gives server B; server C
			// leaves the server at C and sets old to C. The static `Equals` handles nulls.
			if (Equals(action.OldState.AssignedUser, serverState.AssignedUser))
			{
				serverState.AssignedUser = action.NewState.AssignedUser;
			}
			else
			{
				action.OldState.AssignedUser = serverState.AssignedUser;
			}

			return Task.CompletedTask;
		}

		protected override async Task PerformServerAction(DeferredAction<DistributedTask> action, OnApiStateChangedDelegate apiStateChangedDelegate)
		{
			await DistributedTaskService.ChangeAssigneeRemote(action.NewState, apiStateChangedDelegate);
		}

		protected override async Task Finalize(DeferredAction<DistributedTask> action)
		{
			// Reloads the stored task so the id is removed from the current persisted list.
			var model = await DistributedTaskService.Get(action.NewState.Id);

			model.DeferredActionIds.Remove(action.Id);

			await DistributedTaskService.Insert(model);
		}
	}
}
