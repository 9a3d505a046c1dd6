/*
 * Defers a status action on an inspected category, which is always looked up through its
 * inspection id together with its own id. The local step saves the new state and undo saves the
 * old state. The server step sends the new state with its status. The action's id is added to the
 * category's `DeferredActionIds` before the action is processed and removed in `Finalize`. Merging
 * makes the old state a copy of the server's version.
 */
using System.Threading.Tasks;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.UseBy;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Services.DeferredActions.States;
using ZennoVex.Services.App.Services.UseBy;
using ZennoVex.Services.App.Validators;
using ZennoVex.Services.App.Validators.UseBy;

namespace ZennoVex.Services.App.Strategies.UseBy
{
	public class InspectedCategoryActionStrategy : MergableDeferredActionStrategy<InspectedCategory, InspectedCategory, InspectedCategoryActionErrors>
	{
		public InspectedCategoryActionStrategy(DeferredActionType deferredActionType) : base(deferredActionType)
		{
		}

		protected override IValidator<InspectedCategory, InspectedCategoryActionErrors> Validator => Locator.Current.GetService<IValidator<InspectedCategory, InspectedCategoryActionErrors>>();

		protected override IDeferrableService<InspectedCategory> DeferrableService => Locator.Current.GetService<IInspectedCategoryService>();

		private IInspectionService InspectionService => Locator.Current.GetService<IInspectionService>();

		protected override async Task AddDeferredActionReferences(DeferredAction<InspectedCategory> action)
		{
			// Local model copy
			var model = await InspectionService.GetInspectedCategory(action.NewState.InspectionId, action.NewState.Id);
			model.DeferredActionIds.Add(action.Id);

			// Copy model to action
			action.NewState.DeferredActionIds = model.DeferredActionIds;

			await InspectionService.UpdateInspectedCategory(model, true);
		}

		protected override string BuildDeferredActionTitle(DeferredAction<InspectedCategory> action)
		{
			// The null-conditional operators mean that a missing action or state gives a null name
			// to the format call instead of throwing.
			return StringHelper.Format(AppStrings.DeferredInspectedCategoryActionNamePattern, action?.NewState?.Name);
		}

		protected override async Task PerformLocalAction(DeferredAction<InspectedCategory> action)
		{
			await InspectionService.UpdateInspectedCategory(action.NewState, true);
		}

		protected override async Task UndoLocalAction(DeferredAction<InspectedCategory> action)
		{
			await InspectionService.UpdateInspectedCategory(action.OldState, true);
		}

		protected override Task MergeServerState(DeferredAction<InspectedCategory> action, InspectedCategory serverState)
		{
			// Nothing is compared before copying. The old state always takes every property from
			// the server, so undo restores the server's version, and the server state itself is
			// left unchanged.
			action.OldState.CopyPropertiesFrom(serverState);
			
			return Task.CompletedTask;
		}

		protected override async Task PerformServerAction(DeferredAction<InspectedCategory> action, OnApiStateChangedDelegate apiStateChangedDelegate)
		{
			// The status is passed as a separate argument, but it comes from the same new state
			// that is being sent.
			await InspectionService.PerformInspectedCategoryActionRemote(action.NewState,
																		 action.NewState.Status,
																		 apiStateChangedDelegate);
		}

		protected override async Task Finalize(DeferredAction<InspectedCategory> action)
		{
			// Reloads the category from its inspection so the id is removed from the current
			// stored list.
			var model = await InspectionService.GetInspectedCategory(action.NewState.InspectionId, action.NewState.Id);

			model.DeferredActionIds.Remove(action.Id);

			await InspectionService.UpdateInspectedCategory(model, true);
		}
	}
}
