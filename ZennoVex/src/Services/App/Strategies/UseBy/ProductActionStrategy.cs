/*
 * Defers an action on a product. Locally, both doing and undoing call `Invalidate`, with the new
 * state and the old state respectively. The server step sends the new state together with its
 * `LastAction`. The action's id is recorded on the stored product before processing and removed in
 * `Finalize`. Merging copies the server product into the old state. Errors that `IsServerError`
 * flags are reported as handled without reaching the base handler.
 */
using System.Threading.Tasks;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.UseBy;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Services.UseBy;
using ZennoVex.Services.App.Validators;
using ZennoVex.Services.App.Validators.UseBy;

namespace ZennoVex.Services.App.Strategies.UseBy
{
	public class ProductActionStrategy : MergableDeferredActionStrategy<Product, Product, ProductActionErrors>
	{
		protected override IValidator<Product, ProductActionErrors> Validator => Locator.Current.GetService<IValidator<Product, ProductActionErrors>>();

		private IProductService ProductService => Locator.Current.GetService<IProductService>();

		protected override IDeferrableService<Product> DeferrableService => ProductService;

		public ProductActionStrategy(DeferredActionType deferredActionType) : base(deferredActionType)
		{ }

		protected override async Task AddDeferredActionReferences(DeferredAction<Product> action)
		{
			// Local model copy
			var model = await ProductService.Get(action.NewState.Id);
			model.DeferredActionIds.Add(action.Id);

			// Copy model to action
			action.NewState.DeferredActionIds = model.DeferredActionIds;

			await ProductService.Insert(model);
		}

		protected override string BuildDeferredActionTitle(DeferredAction<Product> action)
		{
			return StringHelper.Format(AppStrings.DeferredProductActionNamePattern, action?.NewState?.Name);
		}

		protected override async Task PerformLocalAction(DeferredAction<Product> action)
		{
			await ProductService.Invalidate(action.NewState);
		}

		protected override async Task UndoLocalAction(DeferredAction<Product> action)
		{
			await ProductService.Invalidate(action.OldState);
		}

		protected override Task MergeServerState(DeferredAction<Product> action, Product serverState)
		{
			// The old state is overwritten with the server's properties without comparison, so
			// undo invalidates against the server's copy.
			action.OldState.CopyPropertiesFrom(serverState);

			return Task.CompletedTask;
		}

		protected override async Task PerformServerAction(DeferredAction<Product> action, OnApiStateChangedDelegate apiStateChangedDelegate)
		{
			// `LastAction` on the new state decides which action the server performs.
			await ProductService.PerformActionRemote(action.NewState, action.NewState.LastAction, apiStateChangedDelegate);
		}

		protected override Task<bool> HandleError(DeferredAction<Product> action, ApiErrorInfo apiErrorInfo)
		{
			// Errors that `IsServerError` flags return true at once and skip the base handling;
			// all other errors fall through to it.
			if (apiErrorInfo.IsServerError())
			{
				return Task.FromResult(true);
			}

			return base.HandleError(action, apiErrorInfo);
		}

		protected override async Task Finalize(DeferredAction<Product> action)
		{
			// Reloads the stored product so the id is removed from its current list, then saves
			// it.
			var model = await ProductService.Get(action.NewState.Id);

			model.DeferredActionIds.Remove(action.Id);

			await ProductService.Insert(model);
		}
	}
}
