/*
 * Turns creating a corporate task into a deferred action that runs in two parts. The local part
 * stores the task, and also builds a distributed task when the task belongs to a store visit. The
 * server part creates the task remotely and moves the local record over to the id the server
 * returns. Undo deletes the local task. A distribution-validation error reopens the create form
 * instead of going to the default handling. Each service is fetched from Splat's `Locator` on
 * every access, so the strategy keeps no service state between calls.
 */
using System;
using System.Threading.Tasks;
using AutoMapper;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.App.Validators;
using ZennoVex.Services.App.Validators.Tasks;
using ZennoVex.Services.Mappers;
using ZennoVex.Services.Navigation;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Tasks.CreateEdit;
using Xamarin.Forms;

namespace ZennoVex.Services.App.Strategies.Tasks
{
	[MatcherAttribute(typeof(AttachmentOwnerToActionMatcher<CorporateTask>))]
	public class CorporateTaskCreationStrategy : DefaultDeferredActionStrategy<CorporateTask, PreDistributedTaskCreationErrors>
	{
		/// <summary>
		/// Each read of these properties resolves the service again from `Locator.Current`; no
		/// reference is cached in the strategy.
		/// </summary>
		private ICorporateTaskService CorporateTaskService => Locator.Current.GetService<ICorporateTaskService>();
		private IDistributedTaskService DistributedTaskService => Locator.Current.GetService<IDistributedTaskService>();

		protected override IValidator<CorporateTask, PreDistributedTaskCreationErrors> Validator => Locator.Current.GetService<IValidator<CorporateTask, PreDistributedTaskCreationErrors>>();

		protected override IDeferrableService<CorporateTask> DeferrableService => CorporateTaskService;

		public CorporateTaskCreationStrategy(DeferredActionType deferredActionType)
			: base(deferredActionType)
		{
		}

		protected override string BuildDeferredActionTitle(DeferredAction<CorporateTask> action)
		{
			return StringHelper.Format(AppStrings.DeferredTaskActionNamePattern, action.NewState.Title);
		}

		protected override string GetErrorMessagePattern(DeferredAction<CorporateTask> action)
		{
			return AppStrings.WasNotCreatedBecausePattern;
		}

		protected override async Task PerformLocalAction(DeferredAction<CorporateTask> action)
		{
			await CorporateTaskService.Insert(action.NewState);

			// A distributed copy is created only for tasks tied to a parent store visit, and only
			// after the corporate task itself has been inserted.
			if (action.NewState.ParentStoreVisitId != null)
			{
				await DistributedTaskService.CreateFromCorporateTask(action.NewState);
			}
		}

		protected override async Task UndoLocalAction(DeferredAction<CorporateTask> action)
		{
			await CorporateTaskService.Delete(action.NewState);
		}

		protected override async Task<bool> HandleError(DeferredAction<CorporateTask> action, ApiErrorInfo apiErrorInfo)
		{
			// When task distribution is not valid, the task is mapped to a view model and the
			// create screen is reopened with it, so the user can correct it. Returning true marks
			// the error as handled and skips the base handler; every other error goes to the base
			// handler.
			if (apiErrorInfo.ApiError == ApiError.TaskDistributionNotValid)
			{
				var mapper = Locator.Current.GetService<IViewModelMapper>();
				var task = mapper.Map<CorporateTask, CorporateTaskVm>(action.NewState);

				// `BeginInvokeOnMainThread` only queues the work and does not wait for it, so true
				// is returned before the modal opens and before the message appears.
				Device.BeginInvokeOnMainThread(async () =>
				{
					await Locator.Current.GetService<INavigationService>().OpenModalAsync<CreateTaskViewModel>(task, initVm =>
					{
						initVm.CanSeeTaskTypeToggle = true;
						initVm.PageBar = PageBarType.NavigationBar;
					});
					// The error message is shown only after the modal has been opened.
					ShowErrorMessage(action, PreDistributedTaskCreationErrors.UnexpectedError);
				});
				return true;
			}

			return await base.HandleError(action, apiErrorInfo);
		}

		protected override async Task PerformServerAction(DeferredAction<CorporateTask> action, OnApiStateChangedDelegate apiStateChangedDelegate)
		{
			// A null action, or an action with no new state, makes the server step do nothing.
			if (action?.NewState == null)
			{
				return;
			}

			var id = await CorporateTaskService.CreateRemote(action.NewState, apiStateChangedDelegate);

			// If the id is null or empty, the remote call produced no usable id and the local
			// record is left as it was.
			if (!string.IsNullOrEmpty(id))
			{
				// The old local id is saved as `LocalId` so that `SyncId` can find the stored
				// record under its previous key once `Id` holds the server id.
				var localId = action.NewState.Id;

				action.NewState.Id = id;
				action.NewState.LocalId = localId;
				action.NewState.IsLocal = false;

				action.NewState.DistributionDate = DateTime.Now;
				action.NewState.UpdatedAt = DateTime.Now;

				// The checks run in order, so the quick flag wins. A task that is both quick and
				// recurring gets `Distributed`, yet it is still activated as recurring below.
				if (action.NewState.IsQuickTask)
				{
					action.NewState.Status = CorporateTaskStatus.Distributed;
				}
				else if (action.NewState.IsRecurringTask)
				{
					action.NewState.Status = CorporateTaskStatus.Draft;
				}
				else
				{
					action.NewState.Status = CorporateTaskStatus.ScheduledToDistribute;
				}

				await CorporateTaskService.SyncId(localId, action.NewState);

				if (action.NewState.IsRecurringTask)
				{
					// Activation uses the server id and runs only after the local record has been
					// synced to that id.
					await CorporateTaskService.AcivateRecurring(id);
				}
			}
		}
	}
}
