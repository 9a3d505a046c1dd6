/*
 * Handles the recurring-schedule and estimated-work-effort parts of task creation. When a
 * RecurringSettingsVm is passed back, its values are copied onto the task's recurring settings and
 * the bound detail and save-button color are refreshed. If the settings are initialized, the
 * service is asked for the schedule to get the next processing date. Support groups are loaded by
 * the assigned role's level. The work-effort picker opens as a modal whose result comes back
 * through a close callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using AutoMapper;
using Newtonsoft.Json;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Models.Tasks.Requirements;
using ZennoVex.Resources;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Tasks.TaskDetails.WorkEffort;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.Tasks.CreateEdit
{
	public partial class CreateTaskViewModel : CachingBaseViewModel
	{
		public enum CreateTaskTypes
		{
			AdvancedTask,
			QuickTask,
			RecurringTask
		}

		/// <summary>
		/// The expanded flag is set for any parameter, but only a RecurringSettingsVm is copied;
		/// async void means callers cannot await the schedule lookup.
		/// </summary>
		private async void OnRecurringSettingsExpandedParamChanged(object param)
		{
			IsRecurringSettingsExpanded = true;

			if (param is RecurringSettingsVm recSettingsVm)
			{
				CorporateTask.RecurringSettings.CopyPropertiesFrom(recSettingsVm);

				OnPropertyChanged(nameof(RecurringSettingsDetail));
				OnPropertyChanged(nameof(SaveBtnColor));

				if (CorporateTask.RecurringSettings.IsInitialized)
				{
					// The settings are mapped to the service model first; NextProcessingDate
					// becomes null when the result, its entries or the first entry is missing.
					var scheduledTasks = await CorporateTaskService.GetRecurringSchedule(Mapper.Map<RecurringSettingsVm, Services.App.Models.Tasks.RecurringSettings>(CorporateTask.RecurringSettings));
					CorporateTask.RecurringSettings.NextProcessingDate = scheduledTasks?.ScheduledEntries?.FirstOrDefault()?.DistributeOn;
				}
			}
		}

		private async Task<IList<SupportGroupVm>> GetSupportGroups()
		{
			// A missing task or role passes a null level id; a null result shows an error toast
			// and yields an empty list, not null.
			var supportGroups = await Locator.Current.GetService<Services.App.Services.Tickets.ITicketService>().GetSupportGroupsByLevel(_corporateTask?.AssignedRole?.LevelId.ToString());
			if (supportGroups != null)
			{
				return Mapper.Map<IList<Services.App.Models.Common.SupportGroup>, IList<SupportGroupVm>>(supportGroups);
			}
			else
			{
				StringHelper.ToToast(AppStrings.Error);
				return new List<SupportGroupVm>();
			}
		}

		private async Task SelectEstimatedWorkEffort()
		{
			if (IsSettingsDeactivated)
				return;

			// Work effort cannot be set here while subtasks exist, so the user is alerted and
			// nothing opens.
			if (CorporateTask?.SubTasks?.Count > 0)
			{
				await UserDialogs.Instance.AlertAsync(AppStrings.WhenSubtasksArePresentWorkEffort, AppStrings.SortWorkEffort, AppStrings.OK);
				return;
			}

			// A null estimate is seeded into the picker as 0.
			var initialData = new WorkEffortNavigationData
			{
				RequirementVm = new ActualWorkEffortRequirementVm {WorkEffort = CorporateTask.EstWorkEffort ?? default(int)}
			};

			var initializedVm = await NavigationService.OpenModalAsync<WorkEffortViewModel>(initialData, initVm => initVm.JustShouldReturnValue = true);

			// The modal reports its result through this callback, so the callback is attached
			// after opening.
			initializedVm.OnCloseCallback = OnEstimatedWorkEffortSelected;
			initializedVm.BarTitle = AppStrings.EstimatedWorkEffort.ToTitleCase();
		}
	}
}
