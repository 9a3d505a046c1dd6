/*
 * Carries out the offline edit of a head-office task as a deferred action, first locally and then
 * on the server. The local step stores the edited task with a freshly computed overdue flag and,
 * for tasks tied to a store visit, creates the distributed copy. The server step sends the edit
 * and, when an id comes back, moves the local record to that id and sets a status by task kind. It
 * then refreshes distributed copies. A distribution-validation error from the server reopens the
 * task in the create screen.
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
	/// <summary>
	/// Edits a head-office task offline; like creation, it moves the local record to the id
	/// returned by the server.
	/// </summary>
	public class CorporateTaskEditStrategy : DefaultDeferredActionStrategy<CorporateTask, PreDistributedTaskCreationErrors>
	{
		/// <summary>
		/// Both services are looked up in Splat's locator on each property access instead of being
		/// held in fields.
		/// </summary>
		private ICorporateTaskService CorporateTaskService => Locator.Current.GetService<ICorporateTaskService>();
		private IDistributedTaskService DistributedTaskService => Locator.Current.GetService<IDistributedTaskService>();

		protected override IValidator<CorporateTask, PreDistributedTaskCreationErrors> Validator => Locator.Current.GetService<IValidator<CorporateTask, PreDistributedTaskCreationErrors>>();

		/// <summary>
		/// Points the base strategy's deferrable operations at the corporate task service.
		/// </summary>
		protected override IDeferrableService<CorporateTask> DeferrableService => CorporateTaskService;

		public CorporateTaskEditStrategy(DeferredActionType deferredActionType)
			: base(deferredActionType)
		{
		}

		protected override string BuildDeferredActionTitle(DeferredAction<CorporateTask> action)
		{
			return StringHelper.Format(AppStrings.DeferredTaskActionNamePattern, action.NewState.Title);
		}

		protected override string GetErrorMessagePattern(DeferredAction<CorporateTask> action)
		{
			// An edit failure reuses the creation failure message pattern.
			return AppStrings.WasNotCreatedBecausePattern;
		}

		/// <summary>
		/// IsOverdue is worked out from the status and due date before saving so the local list
		/// shows it without a server round-trip.
		/// </summary>
		protected override async Task PerformLocalAction(DeferredAction<CorporateTask> action)
		{
			// The status is cast to Enum so the IsOverdue extension can compare it with the due
			// date.
			action.NewState.IsOverdue = ((Enum)action.NewState.Status).IsOverdue(action.NewState.DueDate);

			await CorporateTaskService.Insert(action.NewState);

			// Only tasks with a parent store visit get a local distributed copy.
			if (action.NewState.ParentStoreVisitId != null)
			{
				await DistributedTaskService.CreateFromCorporateTask(action.NewState);
			}
		}

		/// <summary>
		/// The edited task goes back to the version stored before the edit; a task that had none is
		/// removed.
		/// </summary>
		protected override async Task UndoLocalAction(DeferredAction<CorporateTask> action)
		{
			// The edited state is deleted before the previous state is inserted back, so the two
			// steps must keep this order.
			await CorporateTaskService.Delete(action.NewState);
			await CorporateTaskService.Insert(action.OldState);
		}

		protected override async Task<bool> HandleError(DeferredAction<CorporateTask> action, ApiErrorInfo apiErrorInfo)
		{
			// Only a task-distribution validation error is handled here; every other error goes to
			// the base handling.
			if (apiErrorInfo.ApiError == ApiError.TaskDistributionNotValid)
			{
				var mapper = Locator.Current.GetService<IViewModelMapper>();
				var task = mapper.Map<CorporateTask, CorporateTaskVm>(action.NewState);

				// Navigation and the message run on the UI thread, and the method returns without
				// waiting for the modal to close.
				Device.BeginInvokeOnMainThread(async () =>
				{
					await Locator.Current.GetService<INavigationService>().OpenModalAsync<CreateTaskViewModel>(task, initVm =>
					{
						initVm.CanSeeTaskTypeToggle = true;
						initVm.PageBar = PageBarType.NavigationBar;
					});
					ShowErrorMessage(action, PreDistributedTaskCreationErrors.UnexpectedError);
				});
				// Returning true marks the error as handled.
				return true;
			}

			return await base.HandleError(action, apiErrorInfo);
		}

		protected override async Task PerformServerAction(DeferredAction<CorporateTask> action, OnApiStateChangedDelegate apiStateChangedDelegate)
		{
			// With no action or no new state, nothing is sent to the server.
			if (action?.NewState == null)
			{
				return;
			}

			var id = await CorporateTaskService.EditRemote(action.NewState, apiStateChangedDelegate);

			if (!string.IsNullOrEmpty(id))
			{
				// The old local id is kept so SyncId can find the local record after Id is
				// overwritten.
				var localId = action.NewState.Id;

				action.NewState.Id = id;
				action.NewState.LocalId = localId;
				action.NewState.IsLocal = false;

				action.NewState.DistributionDate = DateTime.Now;
				action.NewState.UpdatedAt = DateTime.Now;

				// Quick tasks become Distributed, other non-recurring tasks become
				// ScheduledToDistribute, and recurring tasks keep their status.
				if (action.NewState.IsQuickTask)
				{
					action.NewState.Status = CorporateTaskStatus.Distributed;
				}
				else if (!action.NewState.IsRecurringTask)
				{
					action.NewState.Status = CorporateTaskStatus.ScheduledToDistribute;
				}

				await CorporateTaskService.SyncId(localId, action.NewState);
			}

			// Runs even when no id came back, falling back to the current id, so distributed
			// copies are refreshed from the server.
			if (!action.NewState.IsRecurringTask)
			{
				await DistributedTaskService.SynchronizeDistributedTasks(id ?? action.NewState.Id);
			}
		}
	}
}
