/*
 * Keeps corporate tasks in a local store and in step with a remote API, and queues local creates
 * and edits as deferred actions. Reads come from the local DataService. The synchronize methods
 * fetch a task from the API and fill in roles, support group and statistics from other services
 * before writing it locally. The remote create and edit methods first normalise dates and
 * language, then send the task. When a child task's status changes, the parent's statistics,
 * percent complete and status are recomputed, any linked quick task is updated, and the parent is
 * saved again.
 */
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using ZennoVex.Services.App.Extensions;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.CustomForms;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.Settings;
using ZennoVex.Services.App.Services.Tickets;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Providers;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Services.Tasks;
using ZennoVex.Services.Data.Services.Tasks;
using ZennoVex.Services.Mappers;
using ZennoVex.Services.Utilities.Permissions;
using Splat;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.Services.App.Services.Tasks
{
	/// <summary>
	/// Generic base over the domain task and its stored data model. The base ApiService and
	/// DataService are re-exposed below through casts to the task-specific interfaces that the
	/// constructor passed in.
	/// </summary>
	internal class CorporateTaskService : DeferrableService<CorporateTask, ZennoVex.Services.Data.Models.Tasks.CorporateTaskData>, ICorporateTaskService
	{
		protected ICorporateTaskApiService ApiService => (ICorporateTaskApiService) base.ApiService;

		protected ICorporateTaskDataService DataService => (ICorporateTaskDataService) base.DataService;

		/// <summary>
		/// Each helper service is resolved through Locator.Current on every access rather than once
		/// at construction, so it reflects the registration current at the time of use.
		/// </summary>
		private IUserProfileService UserProfileService => Locator.Current.GetService<IUserProfileService>();

		private IUserKeyValueService UserKeyValueService => Locator.Current.GetService<IUserKeyValueService>();

		private IDistributedTaskService DistributedTaskService => Locator.Current.GetService<IDistributedTaskService>();

		private IRoleService RoleService => Locator.Current.GetService<IRoleService>();

		private IQuickTaskService QuickTaskService => Locator.Current.GetService<IQuickTaskService>();

		private ITicketService TicketService => Locator.Current.GetService<ITicketService>();

		private IPermissionService PermissionService => Locator.Current.GetService<IPermissionService>();

		private IDataMapper DataMapper => Locator.Current.GetService<IDataMapper>();

		private IApiMapper ApiMapper => Locator.Current.GetService<IApiMapper>();


		internal CorporateTaskService(ICorporateTaskDataService dataService, ICorporateTaskApiService apiService)
			: base(dataService, apiService)
		{
		}

		/// <summary>
		/// Reads only the local store; the API is not contacted.
		/// </summary>
		public async Task<CorporateTask> Get(string id)
		{
			return await RunAsync(async () => await DataService.Get(id));
		}

		public async Task<CorporateTask> GetByUniqueGuid(string uniqueGuid)
		{
			return await RunAsync(async () => await DataService.GetByUniqueGuid(uniqueGuid));
		}

		/// <summary>
		/// Takes one of three paths: a filtered API query, a full refresh into the key-value cache,
		/// or the cached list.
		/// </summary>
		public async Task<IList<CustomForm>> SynchronizeTasksCustomFormTypesAsync(bool forced, string filter)
		{
			var lastUpdate = await UserKeyValueService.Get<DateTime>("TASKS_CUSTOM_FORM_TYPES_UPDATE_DATE");
			// A filtered request bypasses the cache. The API answer is returned as it is and
			// nothing is stored, so it never replaces the cached full list.
			if (!string.IsNullOrEmpty(filter))
			{
				return (await ApiService.GetTasksCustomFormTypes(filter))
					.Response;
			}
			if (lastUpdate.IsTaskMistDataOutdated() || forced)
			{
				return await SynchronizeAsync(
					apiCall: async () => await ApiService.GetTasksCustomFormTypes(null),
					dataCall: async (model) =>
					{
						await UserKeyValueService.Insert("TASKS_CUSTOM_FORM_TYPES", model);
						// Written after the list, so the stored date moves forward only once the
						// list itself has been stored.
						await UserKeyValueService.Insert("TASKS_CUSTOM_FORM_TYPES_UPDATE_DATE", DateTime.UtcNow);
						return null;
					});
			}

			// This runs when the cache is still fresh and no refresh was forced.
			return await UserKeyValueService.Get<IList<CustomForm>>("TASKS_CUSTOM_FORM_TYPES");
		}

		public async Task<CorporateTask> SynchronizeAsync(string id)
		{
			return await SynchronizeAsync(
				apiCall: async () => await ApiService.Get(id),
				dataCall: async (model) =>
					{
						if (model == null)
						{
							return null;
						}

						// Every task stored through this path is flagged as read.
						model.IsRead = true;
						var task = await Get(model.Id);
						// Carries the locally held statistic over. It survives only when there is
						// no assigned role, because that case skips the statistics call below.
						if (task?.TaskStatistic != null)
						{
							model.TaskStatistic = task.TaskStatistic;
						}

						// The assigned role is looked up locally first. On a miss, all roles are
						// synchronised once and the lookup is retried. If the role is still
						// missing, the role object that came from the API stays on the model.
						if (model.AssignedRole?.Id != null)
						{
							var role = await RoleService.Get(model.AssignedRole.Id);
							if (role == null)
							{
								await RoleService.SynchronizeAll();
								role = await RoleService.Get(model.AssignedRole.Id);
								if (role != null)
								{
									model.AssignedRole = role;
								}
							}
							else
							{
								model.AssignedRole = role;
							}
						}

						// Unlike the assigned role, subtask roles get no resync on a miss. Each
						// one is overwritten with whatever the local lookup returns.
						foreach (var subTask in model.SubTasks)
						{
							var role = await RoleService.Get(subTask.Role.Id);
							subTask.Role = role;
						}

						if (model.SupportGroupId.HasValue)
						{
							// Support groups are fetched for the assigned role's level and matched
							// by comparing ids as strings. For example, SupportGroupId 7 matches a
							// group whose Id is "7". With no match, SupportGroup becomes null.
							model.SupportGroup = (await TicketService.GetSupportGroupsByLevel(model?.AssignedRole?.LevelId.ToString()))?.FirstOrDefault(x => x.Id == model.SupportGroupId.Value.ToString());
						}

						if (model.AssignedRole != null)
						{
							// Replaces the carried-over statistic with the API totals for the
							// default location id "0", using the id that was requested.
							model.TaskStatistic = await GetDistributionStatistics(id);
						}

						return await DataService.Insert(model);
					});
		}

		/// <summary>
		/// Recurring variant. The API's RecurringTask is mapped to a CorporateTask and its
		/// ApiStateData is kept. Unlike SynchronizeAsync, it sets no read flag, statistics or
		/// support group.
		/// </summary>
		public async Task<CorporateTask> SynchronizeRecurringAsync(string id)
		{
			return await SynchronizeAsync(
				apiCall: async () =>
				{
					var taskApiVm = await ApiService.GetRecurring(id);
					if (taskApiVm == null)
					{
						return null;
					}

					return new ResponseMetaData<CorporateTask>()
					{
						ApiStateData = taskApiVm.ApiStateData,
						Response = DataMapper.Map<RecurringTask, CorporateTask>(taskApiVm.Response)
					};
				},
				dataCall: async (model) =>
				{
					if (model == null)
					{
						return null;
					}

					// CreateRemote and EditRemote check this flag to pick the recurring endpoints.
					model.IsRecurringTask = true;

					if (model.AssignedRole?.Id != null)
					{
						var role = await RoleService.Get(model.AssignedRole.Id);
						if (role == null)
						{
							await RoleService.SynchronizeAll();
							role = await RoleService.Get(model.AssignedRole.Id);
							if (role != null)
							{
								model.AssignedRole = role;
							}
						}
						else
						{
							model.AssignedRole = role;
						}
					}

					foreach (var subTask in model.SubTasks)
					{
						var role = await RoleService.Get(subTask.Role.Id);
						subTask.Role = role;
					}

					return await DataService.Insert(model);
				});
		}

		/// <summary>
		/// Each task keeps a per-location cache in DistributedLocations, keyed by location id, and
		/// the cache is persisted with the task.
		/// </summary>
		public async Task<DistributedLocation> GetDistributedLocation(string id, string locationId, bool isParentLocationRefresh = false)
		{
			var corporateTask = await Get(id);
			if (corporateTask == null)
			{
				return null;
			}

			// A cache hit returns at once, so isParentLocationRefresh has no effect for a location
			// that is already cached.
			if (corporateTask.DistributedLocations.ContainsKey(locationId))
			{
				return corporateTask.DistributedLocations[locationId];
			}

			// A null answer returns null and leaves the stored task unchanged.
			var location = await CallApiAsync(async () => await ApiService.GetDistributedLocation(id, locationId), isSilent: true);
			if (location == null)
			{
				return null;
			}

			if (location.Items?.Count > 0)
			{
				// Each child item gets a copy of the fetched location's ParentLocationId.
				foreach (var subLocation in location.Items)
				{
					subLocation.ParentLocationId = location.ParentLocationId;
				}
			}

			corporateTask.DistributedLocations.Put(locationId, location);

			// Walks the breadcrumbs in order. Each one is fetched and cached, and the previously
			// handled location is linked to it. With breadcrumbs [A, B], the requested location's
			// ParentLocationId becomes A and A's becomes B. The first failed fetch ends the walk,
			// but locations cached before it are still saved.
			if (isParentLocationRefresh && location.ParentLocationsBreadcrumbs?.Any() == true)
			{
				var childLocation = location;
				foreach (var paretntLocationId in location.ParentLocationsBreadcrumbs)
				{
					var parentDistributedLocation = await CallApiAsync(async () => await ApiService.GetDistributedLocation(id, paretntLocationId), isSilent: true);
					if (parentDistributedLocation == null)
					{
						break;
					}

					if (parentDistributedLocation.Items?.Count > 0)
					{
						foreach (var subLocation in parentDistributedLocation.Items)
						{
							subLocation.ParentLocationId = parentDistributedLocation.ParentLocationId;
						}
					}

					corporateTask.DistributedLocations.Put(paretntLocationId, parentDistributedLocation);
					childLocation.ParentLocationId = paretntLocationId;
					childLocation = parentDistributedLocation;
				}
			}

			// Saved silently, so the write goes straight to DataService.Insert instead of through
			// UpdateDataAsync.
			await Update(corporateTask, true);

			return location;
		}

		public async Task CleanDistributedLocation(string id)
		{
			var corporateTask = await Get(id);
			if (corporateTask == null)
			{
				return;
			}

			// Emptying the cache forces the next GetDistributedLocation call to refetch from the
			// API.
			corporateTask.DistributedLocations = new Dictionary<string, DistributedLocation>();

			await Update(corporateTask, true);
		}

		/// <summary>
		/// API-only call; the result is not stored here. SynchronizeAsync omits locationId and so
		/// uses the default "0".
		/// </summary>
		public async Task<CorporateTaskStatistic> GetDistributionStatistics(string id, string locationId = "0")
		{
			return await CallApiAsync(async () => await ApiService.GetDistributionStatistics(id, locationId), isSilent: true);
		}

		/// <summary>
		/// Stamps the task as a local draft and queues its creation. Nothing is sent to the API
		/// here.
		/// </summary>
		public async Task<DeferredAction<CorporateTask>> Create(CorporateTask task)
		{
			return await RunAsync(async () =>
			{
				task.Creator = UserProfileService.Profile;
				task.CreatedAt = DateTime.Now;
				task.Status = CorporateTaskStatus.Draft;
				// The id is generated on the client. SyncIdsInReferencingRecords below relinks
				// distributed tasks from a local id to a server id.
				task.Id = Guid.NewGuid().ToString();
				task.IsLocal = true;
				// Needs a non-null profile language here, unlike the null-tolerant lookups in
				// CreateRemote.
				task.Languages = new List<long?> { UserProfileService.Profile.Language.Id.ToNullableLong() };
				var deferredAction = new DeferredAction<CorporateTask>
				{
					NewState = task,
					OldState = default(CorporateTask),
					Type = DeferredActionType.CorporateTaskCreation
				};
				// Expiry is 5 × 24 × 3600 = 432000 seconds.
				return await DeferredActionService.EnqueueDeferredAction(
					action: deferredAction, expiresInSeconds: 5 * 24 * 3600); //5 days
			});
		}

		/// <summary>
		/// Queues the edit with the same 432000-second lifetime as Create. This method itself
		/// writes nothing to the local store.
		/// </summary>
		public async Task<DeferredAction<CorporateTask>> Edit(CorporateTask task)
		{
			return await RunAsync(async () =>
			{
				var deferredAction = new DeferredAction<CorporateTask>
				{
					NewState = task,
					// The stored version before the edit, which an undo puts back.
					OldState = await DataService.Get(task.Id),
					Type = DeferredActionType.CorporateTaskEdit
				};
				return await DeferredActionService.EnqueueDeferredAction(
					action: deferredAction, expiresInSeconds: 5 * 24 * 3600); //5 days
			});
		}

		/// <summary>
		/// Each date is cut to its calendar day and labelled UTC without converting time zones. A
		/// local 14:30 becomes midnight of the same day marked as UTC, and a null date becomes
		/// default(DateTime) in UTC. The passed model is changed in place.
		/// </summary>
		public async Task<string> CreateRemote(CorporateTask domenModel, OnApiStateChangedDelegate apiStateChangedDelegate)
		{
			domenModel.StartDate = DateTime.SpecifyKind(domenModel.StartDate?.Date ?? default(DateTime), DateTimeKind.Utc);
			domenModel.DueDate = DateTime.SpecifyKind(domenModel.DueDate?.Date ?? default(DateTime), DateTimeKind.Utc);
			domenModel.SubTasks?.ForEach(x =>
			{
				x.StartDate = DateTime.SpecifyKind(x.StartDate?.Date ?? default(DateTime), DateTimeKind.Utc);
				x.DueDate = DateTime.SpecifyKind(x.DueDate?.Date ?? default(DateTime), DateTimeKind.Utc);
			});

			// When the profile or its language is missing, the ISO code falls back to "en-US" and
			// the id becomes null.
			domenModel.PrimaryLanguageIsoCode = GetPrimaryLanguageIsoCode();
			domenModel.PrimaryLanguageId = UserProfileService.Profile?.Language?.Id?.ToNullableLong();

			// Recurring tasks are mapped to RecurringTask and sent to the recurring endpoint; all
			// other tasks are sent as they are.
			if (domenModel.IsRecurringTask)
			{
				var recurringTask = DataMapper.Map<CorporateTask, RecurringTask>(domenModel);
				return await CallApiAsync(async () => await ApiService.CreateRecurring(recurringTask), apiStateChangedDelegate, true);
			}
			else
			{
				return await CallApiAsync(async () => await ApiService.Create(domenModel), apiStateChangedDelegate, true);
			}

		}

		/// <summary>
		/// Same date and language normalisation as CreateRemote, followed by the edit endpoints.
		/// </summary>
		public async Task<string> EditRemote(CorporateTask domenModel, OnApiStateChangedDelegate apiStateChangedDelegate)
		{
			domenModel.StartDate = DateTime.SpecifyKind(domenModel.StartDate?.Date ?? default(DateTime), DateTimeKind.Utc);
			domenModel.DueDate = DateTime.SpecifyKind(domenModel.DueDate?.Date ?? default(DateTime), DateTimeKind.Utc);
			domenModel.SubTasks?.ForEach(x =>
			{
				x.StartDate = DateTime.SpecifyKind(x.StartDate?.Date ?? default(DateTime), DateTimeKind.Utc);
				x.DueDate = DateTime.SpecifyKind(x.DueDate?.Date ?? default(DateTime), DateTimeKind.Utc);
			});

			domenModel.PrimaryLanguageIsoCode = GetPrimaryLanguageIsoCode();
			domenModel.PrimaryLanguageId = UserProfileService.Profile?.Language?.Id?.ToNullableLong();

			if (domenModel.IsRecurringTask)
			{
				var recurringTask = DataMapper.Map<CorporateTask, RecurringTask>(domenModel);
				return await CallApiAsync(async () => await ApiService.EditRecurring(recurringTask), apiStateChangedDelegate, true);
			}
			else
			{
				return await CallApiAsync(async () => await ApiService.Edit(domenModel), apiStateChangedDelegate, true);
			}
		}

		public async Task<string> Distribute(string corporateTaskId, OnApiStateChangedDelegate apiStateChangedDelegate)
		{
			return await CallApiAsync(async () => await ApiService.Distribute(corporateTaskId), apiStateChangedDelegate, true);
		}

		/// <summary>
		/// Asks the user to confirm, calls the API, and on success marks the local copy Closed.
		/// Returns the API result, or false when the argument is null or the user declines.
		/// </summary>
		public async Task<bool> ForceClose(CorporateTaskVm corporateTask)
		{
			if (corporateTask == null)
			{
				return false;
			}

			// The dialog offers only a Yes button. A declined result returns false before any API
			// call.
			var sure = await UserDialogs.Instance.ConfirmAsync(
				message: AppStrings.ForceCloseConfirm,
				title: AppStrings.AreYouSure,
				okText: AppStrings.Yes,
				cancelText: null);
			if (!sure)
			{
				return false;
			}

			var isSuccessful = await CallApiAsync(async () => await ApiService.ForceClose(corporateTask.Id), isSilent: true);
			if (isSuccessful)
			{
				var task = await Get(corporateTask.Id);
				task.Status = CorporateTaskStatus.Closed;
                Insert(task);
				StringHelper.ToToast(AppStrings.Successful, ToastNotifier.ToastType.Success);
			}
			else
			{
				StringHelper.ToToast(AppStrings.ForceCloseFailure, ToastNotifier.ToastType.Error);
			}

			return isSuccessful;
		}

		/// <summary>
		/// Lets the user reopen with or without notifying receivers. An empty result, for example
		/// from dismissing the sheet, or Cancel, does nothing.
		/// </summary>
		public async Task Reopen(CorporateTaskVm corporateTask)
		{
			if (corporateTask == null)
			{
				return;
			}

			var notify = await UserDialogs.Instance.ActionSheetAsync(
				title: null,
				cancel: AppStrings.Cancel,
				destructive: null,
				cancelToken: System.Threading.CancellationToken.None,
				buttons: new[]{ AppStrings.ReopenAndNotify, AppStrings.DontNotify });
			if (string.IsNullOrEmpty(notify) || notify == AppStrings.Cancel)
			{
				return;
			}

			var isNotify = notify == AppStrings.ReopenAndNotify;
			var isSuccessful = await CallApiAsync(async () => await ApiService.Reopen(corporateTask.Id, isNotify), isSilent: true);
			if (isSuccessful)
			{
				var task = await Get(corporateTask.Id);
				task.Status = CorporateTaskStatus.Reopened;
				// The distribution counts can immediately override Reopened. With total 5,
				// not-applicable 1 and completed 4, the task becomes Completed.
				SetTaskStatusBasedOnDistribution(ref task);
                Insert(task);
				StringHelper.ToToast(AppStrings.Successful, ToastNotifier.ToastType.Success);
			}
			else
			{
				StringHelper.ToToast(AppStrings.ReopenTaskFailure, ToastNotifier.ToastType.Error);
			}
		}

		public async Task<bool> Recall(string corporateTaskId)
		{
			return await CallApiAsync(async () => await ApiService.Recall(corporateTaskId), isSilent: true);
		}

		/// <summary>
		/// The delete, recurring delete and activate calls below are remote-only, and the local
		/// copy is not touched.
		/// </summary>
		public async Task<bool> DeleteRemote(string corporateTaskId)
		{
			return (await CallApiAsync(
				apiCall: async () => await ApiService.Delete(corporateTaskId),
				isSilent: true));
		}

		public async Task<bool> DeleteRecurringRemote(string corporateTaskId)
		{
			return (await CallApiAsync(
				apiCall: async () => await ApiService.DeleteRecurring(corporateTaskId),
				isSilent: true));
		}

		public async Task<bool> AcivateRecurring(string corporateTaskId)
		{
			return (await CallApiAsync(
				apiCall: async () => await ApiService.ActivateRecurring(corporateTaskId),
				isSilent: true));
		}

		/// <summary>
		/// Null is ignored. isSilent writes straight to the data service; otherwise the write goes
		/// through UpdateDataAsync.
		/// </summary>
		public async Task Update(CorporateTask newTask, bool isSilent = false)
		{
			if (newTask == null)
			{
				return;
			}

			if (isSilent)
			{
				await DataService.Insert(newTask);
			}
			else
			{
				await UpdateDataAsync(DataService.Insert, newTask);
			}
		}

		/// <summary>
		/// Unlike Update, this always goes through UpdateDataAsync.
		/// </summary>
		public async Task Insert(CorporateTask newTask)
		{
			if (newTask == null)
			{
				return;
			}

			await UpdateDataAsync(DataService.Insert, newTask);
		}

		public async Task<IList<CorporateTask>> GetAllLocal(TaskType type = TaskType.None)
		{
			return await RunAsync(async () => await DataService.GetAllLocal(type));
		}

		public async Task Delete(CorporateTask newTask)
		{
			if (newTask == null)
			{
				return;
			}

			await UpdateDataAsync(DataService.Delete, newTask);
		}

		/// <summary>
		/// Tasks with an assigned role keep their progress in the location tree and statistic.
		/// Other tasks are recomputed from their distributed tasks. An id that is not stored
		/// locally is ignored.
		/// </summary>
		public async Task InvalidateDistribution(string id, string distributedTaskId, DistributedTaskStatus fromStatus, DistributedTaskStatus toStatus)
		{
			var task = await Get(id);
			if (task != null)
			{
				if (task.AssignedRole != null)
				{
					await InvalidateRoleDistributedLocation(task, distributedTaskId, fromStatus, toStatus);
				}
				else
				{
					await InvalidateUserDistribution(task, toStatus);
				}
			}
		}

		/// <summary>
		/// Every distributed task not in NotComplete counts as completed. With 4 tasks, one of them
		/// NotComplete, the result is 3 / 4 × 100 = 75.0, rounded to one decimal.
		/// </summary>
		private async Task InvalidateUserDistribution(CorporateTask task, DistributedTaskStatus toStatus)
		{
			await RunAsync(async () =>
			{
				var distributedTasks = await this.DistributedTaskService.GetAllByParentTaskId(task.Id);
				var notCompletedTasksCount = distributedTasks.Count(x => x.Status == DistributedTaskStatus.NotComplete);
				var completedTasksCount = distributedTasks.Count - notCompletedTasksCount;
				task.PercentComplete = Math.Round((double) completedTasksCount / (double) distributedTasks.Count * 100, 1);

				// The linked quick task is found by its ParentTaskId. A Complete toStatus maps to
				// Complete and any other status maps to NA.
				if (!string.IsNullOrEmpty(task.ParentQuickWalkId))
				{
					var quickTask = (await this.QuickTaskService.GetAllByQuickWalkId(task.ParentQuickWalkId))?
						.FirstOrDefault(x => x.ParentTaskId == task.Id);
					if (quickTask != null)
					{
						this.QuickTaskService.ChangeStatusLocal(quickTask.Id, toStatus == DistributedTaskStatus.Complete ? QuickTaskStatus.Complete : QuickTaskStatus.NA);
					}
				}

				// Quick tasks move only between Distributed or Reopened and Completed. Other tasks
				// can also drop from Closed back to Distributed when some work is unfinished.
				if (task.IsQuickTask)
				{
					if (completedTasksCount == distributedTasks.Count)
					{
						if (task.Status == CorporateTaskStatus.Distributed || task.Status == CorporateTaskStatus.Reopened)
						{
							task.Status = CorporateTaskStatus.Completed;
						}
					}

					if (completedTasksCount != distributedTasks.Count)
					{
						if (task.Status == CorporateTaskStatus.Completed)
						{
							task.Status = CorporateTaskStatus.Distributed;
						}
					}

				}
				else
				{
					if (completedTasksCount == distributedTasks.Count)
					{
						if (task.Status == CorporateTaskStatus.Distributed || task.Status == CorporateTaskStatus.Reopened)
						{
							task.Status = CorporateTaskStatus.Completed;
						}
					}

					if (completedTasksCount != distributedTasks.Count)
					{
						if (task.Status == CorporateTaskStatus.Completed || task.Status == CorporateTaskStatus.Closed)
						{
							task.Status = CorporateTaskStatus.Distributed;
						}
					}
				}

				await Insert(task);
			});
		}

		/// <summary>
		/// Views by the task's own creator are not counted. The count is capped at TotalTasksCount,
		/// but the task is saved either way.
		/// </summary>
		public async Task InvalidateViewedCounter(string id, string distributedTaskId)
		{
			var corporateTask = await Get(id);
			if (corporateTask == null)
			{
				return;
			}

			if (corporateTask.Creator.Id == UserProfileService.Profile.Id)
			{
				return;
			}

			if (corporateTask.TaskStatistic == null)
			{
				return;
			}

			if (corporateTask.TaskStatistic.ViewCount < corporateTask.TaskStatistic.TotalTasksCount)
			{
				corporateTask.TaskStatistic.ViewCount++;
			}

			await Insert(corporateTask);
		}

		/// <summary>
		/// The task statistic is updated first in every case. The status, percent, quick-task
		/// update and save run only when UpdateDistribution reports a change in the location tree.
		/// </summary>
		private async Task InvalidateRoleDistributedLocation(CorporateTask task, string distributedTaskId, DistributedTaskStatus fromStatus, DistributedTaskStatus toStatus)
		{
			var statisticData = task.DistributedLocations;
			task.TaskStatistic?.UpdateStatistic(fromStatus, toStatus);
			var isDistributionChanged = statisticData.UpdateDistribution(distributedTaskId, fromStatus, toStatus);
			if (isDistributionChanged)
			{
				task.DistributedLocations = statisticData;
				SetTaskStatusBasedOnDistribution(ref task);

				UpdatePercentComplete(task);

				if (!string.IsNullOrEmpty(task.ParentQuickWalkId))
				{
					// Matches the quick task by either the distributed task's id or the parent
					// task's id.
					var quickTask = (await this.QuickTaskService.GetAllByQuickWalkId(task.ParentQuickWalkId))?
						.FirstOrDefault(x => x.Id == distributedTaskId || x.Id == task.Id);
					if (quickTask != null)
					{
						this.QuickTaskService.ChangeStatusLocal(quickTask.Id, toStatus == DistributedTaskStatus.Complete ? QuickTaskStatus.Complete : QuickTaskStatus.NA);
					}
				}

				await UpdateDataAsync((predistrTask) => DataService.Insert(predistrTask), task);
			}
		}

		/// <summary>
		/// With no active tasks the task is 100%. Otherwise the percent is completed / (total − not
		/// applicable). With 3 completed, 10 total and 2 not applicable, that is 3 / 8 × 100 =
		/// 37.5, rounded to two decimals.
		/// </summary>
		private void UpdatePercentComplete(CorporateTask task)
		{
			if (task?.TaskStatistic == null)
			{
				return;
			}

			if (task.TaskStatistic.ActiveTasksCount == 0)
			{
				task.PercentComplete = 100;
				return;
			}

			task.PercentComplete = Math.Round(((double) task.TaskStatistic.CompletedTasksCount /
				((double) task.TaskStatistic.TotalTasksCount - task.TaskStatistic.NotApplicableTasksCount)) * 100d, 2);
		}

		/// <summary>
		/// Takes the task by ref. A total of zero leaves the status unchanged. With total 6,
		/// not-applicable 2 and completed 4, the relevant count is 4, so a Distributed or Reopened
		/// task becomes Completed.
		/// </summary>
		private void SetTaskStatusBasedOnDistribution(ref CorporateTask task)
		{
			if (task.TaskStatistic == null)
			{
				return;
			}

			var completedCount = task.TaskStatistic.CompletedTasksCount;
			var totalCount = task.TaskStatistic.TotalTasksCount;
			var naCount = task.TaskStatistic.NotApplicableTasksCount;
			if (totalCount == 0)
			{
				return;
			}

			var relevantCount = totalCount - naCount;

			if (task.IsQuickTask)
			{
				if (completedCount == relevantCount)
				{
					if (task.Status == CorporateTaskStatus.Distributed ||
						 task.Status == CorporateTaskStatus.Reopened)
					{
						task.Status = CorporateTaskStatus.Completed;
					}
				}

				if (completedCount != relevantCount)
				{
					if (task.Status == CorporateTaskStatus.Completed)
					{
						task.Status = CorporateTaskStatus.Distributed;
					}
				}
			}
			else
			{
				if (completedCount == relevantCount)
				{
					if (task.Status == CorporateTaskStatus.Distributed ||
						 task.Status == CorporateTaskStatus.Reopened)
					{
						task.Status = CorporateTaskStatus.Completed;
					}
				}

				if (completedCount != relevantCount)
				{
					if (task.Status == CorporateTaskStatus.Completed ||
						 task.Status == CorporateTaskStatus.Closed)
					{
						task.Status = CorporateTaskStatus.Distributed;
					}
				}
			}


		}

		/// <summary>
		/// Searches the location tree depth-first for the first entry whose DistrTaskId string
		/// equals the given id. It raises that entry's view count, capped at its total, and returns
		/// true. It returns false if no entry matches.
		/// </summary>
		private bool InvalidateViewedCounter(List<DistributedLocation> distribution, string distributedTaskId)
		{
			if (distribution == null)
			{
				return false;
			}

			foreach (var subDistribution in distribution)
			{
				if (object.Equals(subDistribution.DistrTaskId.ToString(), distributedTaskId))
				{
					if (subDistribution.ViewCount < subDistribution.TotalTasksCount)
					{
						subDistribution.ViewCount = subDistribution.ViewCount + 1;
					}

					return true;
				}

				var isViewedInServiceDistribution = InvalidateViewedCounter(subDistribution.Items, distributedTaskId);
				if (isViewedInServiceDistribution)
				{
					return true;
				}
			}

			return false;
		}

		private string GetPrimaryLanguageIsoCode()
		{
			return UserProfileService.Profile?.Language?.IsoCode ?? "en-US";
		}

		/// <summary>
		/// Each task not already Closed goes through ChangeStatusLocal, which also force-closes
		/// that task's distributed tasks.
		/// </summary>
		public async Task CloseAllByQuickWalkIdLocal(string quickWalkId)
		{
			var tasks = await DataService.GetAllByQuickWalkId(quickWalkId);
			foreach (var task in tasks)
			{
				if (task.Status != CorporateTaskStatus.Closed)
				{
					await ChangeStatusLocal(task.Id, CorporateTaskStatus.Closed);
				}
			}
		}

		/// <summary>
		/// Expects the id to exist locally. The requested status can be overridden by the
		/// distribution rule: a non-quick task set to Closed with unfinished work is saved as
		/// Distributed.
		/// </summary>
		public async Task ChangeStatusLocal(string id, CorporateTaskStatus status)
		{
			var corporateTask = await Get(id);
			corporateTask.Status = status;
			SetTaskStatusBasedOnDistribution(ref corporateTask);
			await UpdateDataAsync(DataService.Insert, corporateTask);
			// The switch uses the requested status, not the adjusted one. Distributed and Reopened
			// reset the child tasks to NotComplete, Closed force-closes them, and any other status
			// leaves them alone.
			switch (status)
			{
				case CorporateTaskStatus.Distributed:
					await this.DistributedTaskService.ChangeStatusForAllByParentTaskId(id, DistributedTaskStatus.NotComplete, true);
					break;
				case CorporateTaskStatus.Reopened:
					await this.DistributedTaskService.ChangeStatusForAllByParentTaskId(id, DistributedTaskStatus.NotComplete, true);
					break;
				case CorporateTaskStatus.Closed:
					await this.DistributedTaskService.ChangeStatusForAllByParentTaskId(id, DistributedTaskStatus.ForceClosed, true);
					break;
			}
		}

		public async Task<bool> NudgeReceivers(string corporateTaskId, string message)
		{
			return (await CallApiAsync(async () => await ApiService.NudgeReceivers(corporateTaskId, message), isSilent: true));
		}

		/// <summary>
		/// Distributed tasks stored under the local id are pointed at the task now loaded by the
		/// server id, marked non-local, and saved together in one InsertAll.
		/// </summary>
		protected override async Task SyncIdsInReferencingRecords(string localId, string entityId)
		{
			 var distributedTasks = await this.DistributedTaskService.GetAllByParentTaskId(localId);
			 var corporateTask = await Get(entityId);
			 foreach (var distributedTask in distributedTasks)
			 {
				 distributedTask.Parent = corporateTask;
				 distributedTask.IsLocal = false;
			 }

			 await this.DistributedTaskService.InsertAll(distributedTasks);
		}

		/// <summary>
		/// API-only call; the schedule is returned and not stored.
		/// </summary>
		public async Task<RecurringSchedule> GetRecurringSchedule(RecurringSettings recurringSettings)
		{
			return await CallApiAsync(async () => await ApiService.GetRecurringSchedule(recurringSettings), isSilent: true);
		}

	}
}
