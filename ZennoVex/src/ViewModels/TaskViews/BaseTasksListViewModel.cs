/*
 * Backs a screen that lists tasks. It keeps a bindable row collection, opens the matching detail
 * page when a row is tapped, shows subtasks in a sliding popup on long press, and toggles task
 * flags. Initialize wires subscriptions so that finished deferred actions and pushes from the
 * quick, distributed and corporate task services patch matching rows in place, with UI changes
 * posted to the main thread. _modifiedTaskId ties the row last opened to callbacks from detail
 * pages and the subtask popup; it is cleared when a detail page reports closing. Derived classes
 * supply Search, UpdateSplitPage and the back-page title, and typing into SearchTerm reaches
 * Search only through a throttle.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Splat;
using Acr.UserDialogs;
using AutoMapper;
using Syncfusion.ListView.XForms;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Tasks;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Models.Tasks.Subtasks;
using ZennoVex.Resources;
using ZennoVex.Services.App.Extensions;
using ZennoVex.Services.App.Models;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Services.DeferredActions;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.App.Services.TaskViews;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Navigation;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Tasks.CorporateTasks.CorporateTaskDetail;
using ZennoVex.ViewModels.Tasks.DistributedTasks.DistributedTaskDetail;
using ZennoVex.ViewModels.Tasks.DistributedTasks.SubtaskDetail;
using ZennoVex.ViewModels.Tasks.StoreVisitTask;
using ZennoVex.ViewModels.Tasks.TaskCreationList;
using ZennoVex.ViewModels.Tasks.ValidationTask.ValidationTaskSummary;
using ZennoVex.Views.Tasks.TaskList;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.TaskViews
{
	/// <summary>
	/// This base never adds rows; it only patches, removes, selects and opens rows that derived
	/// classes have put into TaskItemSource.
	/// </summary>
	public abstract class BaseTasksListViewModel : CachingBaseViewModel
    {
        /// <summary>
        /// Row updates mutate items in place and raise OnAllPropertiesChanged, so bound rows
        /// refresh without replacing the collection.
        /// </summary>
        private ObservableList<TaskViewTaskVm> _taskItemSource = new ObservableList<TaskViewTaskVm>();
		private TaskViewTaskVm _selectedTaskItem;
        
		private ObservableCollection<SubtaskVm> _subtaskList = new ObservableCollection<SubtaskVm>();
		private string _searchTerm = string.Empty;
		/// <summary>
		/// Empty means no task or popup is currently open; OpenSubtask, OrientationChanged and the
		/// detail-page callbacks all read it at call time.
		/// </summary>
		private string _modifiedTaskId = string.Empty;
		private bool _isSubTasksShown;
        /// <summary>
        /// Run is called from SearchExecute, OnThrottle is set in the constructor to call Search,
        /// and the helper is disposed in Dispose.
        /// </summary>
        private readonly ThrottleActionHelper _throttleSearch = new ThrottleActionHelper();
		private bool _isTaskListMoreLoading;
		private bool _isTaskListMoreLoadAvailable;
		private bool _isSubtaskLoading;
		private bool _isTaskFlaggingAvailable;
        
        /// <summary>
        /// Each access resolves the service again from the Splat locator; nothing is cached in a
        /// field.
        /// </summary>
        private ISubtaskService SubtaskService => Splat.Locator.Current.GetService<ISubtaskService>();
        protected ITaskViewService TaskViewService => Splat.Locator.Current.GetService<ITaskViewService>();
        protected IDeferredActionService DeferredActionService => Splat.Locator.Current.GetService<IDeferredActionService>();
        protected IQuickTaskService QuickTaskService => Splat.Locator.Current.GetService<IQuickTaskService>();
        protected IDistributedTaskService DistributedTaskService => Splat.Locator.Current.GetService<IDistributedTaskService>();
        protected ICorporateTaskService CorporateTaskService => Splat.Locator.Current.GetService<ICorporateTaskService>();

        public ObservableList<TaskViewTaskVm> TaskItemSource
        {
            get => _taskItemSource;
            set
            {
                _taskItemSource = value;
                OnPropertyChanged(nameof(TaskItemSource));
			}
        }

        protected virtual string TaskDetailsBackPageTitle => string.Empty;

        public TaskViewTaskVm SelectedTaskItem
        {
	        get => _selectedTaskItem;
	        set
	        {
		        _selectedTaskItem = value;
		        OnPropertyChanged(nameof(SelectedTaskItem));
	        }
        }

        public TaskViewTaskVm OpenedTask { get; set; }

        public bool IsTaskListMoreLoading
        {
	        get => _isTaskListMoreLoading;
	        set
	        {
		        _isTaskListMoreLoading = value;
		        OnPropertyChanged(nameof(IsTaskListMoreLoading));
		        OnPropertyChanged(nameof(IsTaskListUpdating));
	        }
        }

        public bool IsTaskListMoreLoadAvailable
        {
	        get => _isTaskListMoreLoadAvailable;
	        set
	        {
		        _isTaskListMoreLoadAvailable = value;
		        OnPropertyChanged(nameof(IsTaskListMoreLoadAvailable));
	        }
        }

        /// <summary>
        /// ToggleTaskFlag does nothing while this is true.
        /// </summary>
        public bool IsTaskListUpdating => IsRefreshing || IsLoading || IsTaskListMoreLoading || IsDataInitializing;

		public SubtasksPopup SubtaskPopup { get; set; }

		/// <summary>
		/// Without a popup view only IsPopoverVisible changes. Showing makes the overlay visible
		/// first and then slides the popup up; hiding slides it down and only notifies and hides
		/// the overlay in the finished callback, so the popup stays on screen for the whole slide.
		/// </summary>
		public bool IsSubTasksShown
		{
			get => _isSubTasksShown;
			set
			{
				_isSubTasksShown = value;
				if (SubtaskPopup == null)
				{
					IsPopoverVisible = value;
					OnPropertyChanged(nameof(IsSubTasksShown));
					return;
				}

				var visibleSubListAnimation = new Animation();
				if (_isSubTasksShown)
				{
					IsPopoverVisible = value;
					OnPropertyChanged(nameof(IsSubTasksShown));
					// Slides from the screen height, just off the bottom edge, to 0 over 300 ms at
					// 16 ms per frame with a cubic ease-out.
					var blockTopAnimation = new Animation(x => { SubtaskPopup.TranslationY = x; }, DeviceService.GetScreenHeight, 0, Easing.CubicOut);
					visibleSubListAnimation.Add(0, 1, blockTopAnimation);
					visibleSubListAnimation.Commit(SubtaskPopup, "ExpandingAnimation", 16, 300, finished: (d, b) => { });
				}
				else
				{
					var blockTopAnimation = new Animation(x => { SubtaskPopup.TranslationY = x; }, 0, DeviceService.GetScreenHeight, Easing.CubicIn);
					visibleSubListAnimation.Add(0, 1, blockTopAnimation);
					visibleSubListAnimation.Commit(SubtaskPopup, "ExpandingAnimation", 16, 300, finished: (d, b) =>
					{
						OnPropertyChanged(nameof(IsSubTasksShown));
						IsPopoverVisible = value;
					});
				}
			}
		}

		/// <summary>
		/// Set true after a flag toggle is saved and reset to false whenever a task is opened.
		/// </summary>
		protected bool IsNeedTaskViewItemUpdate { get; set; }

        public bool IsSubtaskLoading
        {
	        get => _isSubtaskLoading;
	        set
	        {
		        _isSubtaskLoading = value;
		        OnPropertyChanged(nameof(IsSubtaskLoading));
	        }
        }

        public ObservableCollection<SubtaskVm> SubtaskList
        {
	        get => _subtaskList;
	        set
	        {
		        _subtaskList = value;
		        OnPropertyChanged(nameof(SubtaskList));
	        }
        }

        public bool IsTaskFlaggingAvailable
        {
	        get => _isTaskFlaggingAvailable;
	        set
	        {
		        _isTaskFlaggingAvailable = value;
		        OnPropertyChanged(nameof(IsTaskFlaggingAvailable));
	        }
        }
        
        public string SearchTerm
        {
            get => _searchTerm;
            set
            {
                // An unchanged value returns early, so repeated assignments of the same text start
                // no throttled search.
                if (_searchTerm == value)
                {
                    return;
                }

                _searchTerm = value;
                SearchExecute();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Each getter builds a new LockedCommand on every access.
        /// </summary>
        public ICommand OpenTaskCommand => new LockedCommand(OpenTask);

        public ICommand OpenSubtaskPopupCommand => new LockedCommand(OpenSubtaskPopup);

        public ICommand CloseSubtaskPopupCommand => new LockedCommand(CloseSubtaskPopup);

        public ICommand OpenSubtaskCommand => new LockedCommand(OpenSubtask);

        public ICommand ToggleTaskFlagCommand => new LockedCommand(ToggleTaskFlag);

		public ICommand LoadMoreCommand => new LockedCommand(LoadMoreData);

        public BaseTasksListViewModel()
        {
            _throttleSearch.OnThrottle = async () => await Search();
		}

        public override void Dispose()
        {
            _throttleSearch.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Three list subscriptions watch deferred actions of the distributed status, distributed
        /// assignee and subtask status strategies whose status equals the Finished ordinal as a
        /// string, and all three route to OnTasksChanged. The three single-item subscriptions map
        /// service entities to TaskViewTaskVm and route to OnTaskChanged.
        /// </summary>
        public override void Initialize(object navigationData = null)
        {
	        base.Initialize(navigationData);
	        IsTaskFlaggingAvailable = UserProfileService.Settings.UserSettings.AllowTaskFlaggingOnMyWorkViewsPage;
	        SubscribeOnList<BaseDeferredAction>(
		        DeferredActionService, 
		        OnTasksChanged, 
		        DeferredActionService.DeferredActionsByTypeAndStatus, 
		        true,
		        DeferredActionType.DistributedTaskChangeStatus.ToStrategyId(), DeferredActionStatus.Finished.Ordinal().ToString());
	        SubscribeOnList<BaseDeferredAction>(
		        DeferredActionService,
		        OnTasksChanged,
		        DeferredActionService.DeferredActionsByTypeAndStatus,
		        true,
		        DeferredActionType.DistributedTaskChangeAssignee.ToStrategyId(), DeferredActionStatus.Finished.Ordinal().ToString());
	        SubscribeOnList<BaseDeferredAction>(
		        DeferredActionService,
		        OnTasksChanged,
		        DeferredActionService.DeferredActionsByTypeAndStatus,
		        true,
		        DeferredActionType.SubtasksChangeStatus.ToStrategyId(), DeferredActionStatus.Finished.Ordinal().ToString());
	        Subscribe<QuickTask, TaskViewTaskVm>(QuickTaskService, OnTaskChanged);
	        Subscribe<DistributedTask, TaskViewTaskVm>(DistributedTaskService, OnTaskChanged);
	        Subscribe<CorporateTask, TaskViewTaskVm>(CorporateTaskService, OnTaskChanged);

	        AddApiStateListenerToService(SubtaskService);
        }
        
        /// <summary>
        /// Each action's new state is mapped to a row view model. A subtask state carries no task,
        /// so the parent is fetched through the first subtask's TaskId. Actions whose task is not
        /// in the list are skipped; matching rows are patched on the main thread and then passed on
        /// to OnTaskUpdated. Exceptions are tracked per action and the loop carries on.
        /// </summary>
        private async void OnTasksChanged(IEnumerable<BaseDeferredAction> newData)
        {
	        if (newData == null)
	        {
		        return;
	        }

	        foreach (var action in newData)
	        {
		        var taskNewState = action.GetNewState<IEntity>();

		        try
		        {
			        // A return here, or the one for an unmapped state below, ends processing of
			        // every remaining action too; with three actions where the second has no new
			        // state, the third is never applied.
			        if (taskNewState == null)
			        {
				        return;
			        }

			        TaskViewTaskVm taskViewTaskVm = null;
			        if (taskNewState is SubtasksActionState state)
			        {
				        var taskId = state.Subtasks?.FirstOrDefault()?.TaskId;
				        if (taskId != null)
				        {
					        var task = await DistributedTaskService.Get(taskId);
					        if (task != null)
					        {
						        taskViewTaskVm = Mapper.Map<TaskViewTaskVm>(task);
					        }
				        }
			        }
			        else
			        {
				        taskViewTaskVm = Mapper.Map<TaskViewTaskVm>(taskNewState);
			        }
			        
			        if (taskViewTaskVm is null)
			        {
				        return;
			        }

			        var taskOldSate =
						TaskItemSource?.FirstOrDefault(x => Equals(x.Id, taskViewTaskVm.Id));

			        if (taskOldSate == null)
			        {
				        continue;
			        }

			        // The row keeps its own TaskType and IsFlagged instead of taking them from the
			        // mapped state.
			        taskViewTaskVm.TaskType = taskOldSate.TaskType;
			        taskViewTaskVm.IsFlagged = taskOldSate.IsFlagged;
			        
			        Device.BeginInvokeOnMainThread(() =>
			        {
				        taskOldSate.CopyPropertiesFrom(taskViewTaskVm);
				        taskOldSate.OnAllPropertiesChanged();
				        // OnTaskUpdated runs on the thread pool, posts back to the main thread and
				        // copies the same state onto the row a second time.
				        Task.Run(() => OnTaskUpdated(taskOldSate.Id, taskViewTaskVm));
			        });
		        }
		        catch (Exception e)
		        {
			        e.TrackError();
		        }
	        }
        }

        /// <summary>
        /// Returns at once; the work is queued on the main thread. A null taskState means removal:
        /// the row is dropped, the selection cleared if it pointed at that row, and the split page
        /// refreshed. The detail-page callbacks pass only _modifiedTaskId, so an update reported by
        /// a corporate or store visit detail page removes the row, while the validation page passes
        /// a state and patches it.
        /// </summary>
        protected virtual Task OnTaskUpdated(string updatedTaskId, TaskViewTaskVm taskState = null)
        {
	        // After OnDetailsClosed clears _modifiedTaskId, late callbacks from a detail page
	        // arrive here with an empty id and change nothing.
	        if (string.IsNullOrEmpty(updatedTaskId))
	        {
		        return Task.CompletedTask;
	        }
	        
			Device.BeginInvokeOnMainThread(async () =>
			{
				try
				{
					var taskOld = TaskItemSource?.FirstOrDefault(x => Equals(x.Id, updatedTaskId));
					if (taskOld != null)
					{
						if (taskState is null)
						{
							TaskItemSource.Remove(taskOld);
							if (SelectedTaskItem != null && Equals(SelectedTaskItem.Id, taskOld.Id))
							{
								SelectedTaskItem = null;
							}
							await UpdateSplitPage();
						}
						else
						{
							taskOld.CopyPropertiesFrom(taskState);
							taskOld.OnAllPropertiesChanged();
						}
					}
				}
				catch (Exception e)
				{
					e.TrackError();
				}
				// Placed after the try so the empty-state flag is recomputed even when removal or
				// patching throws.
				IsDataAvailable = TaskItemSource?.Count != 0;
			});
			
			return Task.CompletedTask;
        }

		/// <summary>
		/// Applies a pushed task to every row with the same Id by handing the listed property names
		/// to CopyPropertiesFrom, then adjusts the read flags. IsRead is only ever moved to true
		/// here, never back to false.
		/// </summary>
		private void OnTaskChanged(TaskViewTaskVm newItem)
        {
            if (newItem == null)
            {
	            return;
            }

            // ToList takes a snapshot, so taskOld is null only when TaskItemSource itself is null.
            var taskOld = TaskItemSource?.Where(x => Equals(x.Id, newItem.Id)).ToList();

            if (taskOld == null)
            {
	            return;
            }

			foreach (var taskViewTaskVm in taskOld)
			{
				taskViewTaskVm.CopyPropertiesFrom(
					newItem,
					false,
					false,
					nameof(TaskViewTaskVm.DeferredActionIds), 
					nameof(TaskViewTaskVm.Status), 
					nameof(TaskViewTaskVm.IsOverdue),
					nameof(TaskViewTaskVm.CommentsCount),
					nameof(TaskViewTaskVm.PercentComplete),
					nameof(TaskViewTaskVm.AssignedRole),
					nameof(TaskViewTaskVm.Title), 
					nameof(TaskViewTaskVm.IsLocal),
					nameof(TaskViewTaskVm.IsClosed),
					nameof(TaskViewTaskVm.IsComplete),
					nameof(TaskViewTaskVm.DueDate),
					nameof(TaskViewTaskVm.DueTime),
					nameof(TaskViewTaskVm.DistributionDate),
					nameof(TaskViewTaskVm.Priority));
				
				if (taskViewTaskVm.IsHasNewComment && newItem.IsJustReadComments)
				{
					taskViewTaskVm.IsHasNewComment = false;
				}

				if (!taskViewTaskVm.IsRead && newItem.IsJustReadComments)
				{
					taskViewTaskVm.IsRead = true;
				}

				if (newItem.IsRead)
				{
					taskViewTaskVm.IsRead = true;
				}
				
				taskViewTaskVm.OnAllPropertiesChanged();
			}
		}

		/// <summary>
		/// Flips the flag before saving so the row updates at once, then flips it back if the
		/// service returns false. For example, false is shown as true immediately and returns to
		/// false when the save fails.
		/// </summary>
		private async Task ToggleTaskFlag(object param)
        {
	        if (IsTaskListUpdating || param == null)
	        {
		        return;
	        }
	        
	        if(!(param is TaskViewTaskVm task))
	        {
		        return;
	        }
	        
	        task.IsFlagged = !task.IsFlagged;

	        if (await TaskViewService.TaskToggleFlag(Mapper.Map<TaskViewTask>(task), task.IsFlagged))
	        {
		        IsNeedTaskViewItemUpdate = true;
	        }
	        else
	        {
		        task.IsFlagged = !task.IsFlagged;
	        }
        }

        /// <summary>
        /// Accepts either a Syncfusion tap event, where only record rows count so headers and group
        /// rows are ignored, or a row view model. The id is stored for later callbacks, and in
        /// landscape tablet mode the row is also selected for the split view.
        /// </summary>
        protected virtual async Task OpenTask(object param)
        {
	        if (param == null)
	        {
		        return;
	        }

	        TaskViewTaskVm task;
	        
	        if(param is ItemTappedEventArgs args)
	        {
		        if (args.ItemType != ItemType.Record)
		        {
			        return;
		        }

		        task = (TaskViewTaskVm) args.ItemData;
			}
	        else
	        {
		        task = param as TaskViewTaskVm;
	        }
	        
	        if(task is null)
	        {
				return;
	        }

	        _modifiedTaskId = task.Id;
	        IsNeedTaskViewItemUpdate = false;

	        if (DeviceService.IsLandscapeTabletMode)
	        {
		        Device.BeginInvokeOnMainThread(() =>
		        {
			        SelectedTaskItem = task;
		        });
	        }
	        
	        try
	        {
		        OpenedTask = task;
		        IsLoading = true;
		        // IsLoading is raised and the switch starts 100 ms later.
		        await Task.Delay(100);
		        // Task types without a case open nothing but still go through the loading delay in
		        // finally.
		        switch (task.TaskType)
		        {
			        case TaskTypes.RoleTask:
			        case TaskTypes.UserTask:
			        case TaskTypes.QuickTask:
			        case TaskTypes.IndividualTask:
				        await OpenQuickTask(task);
				        break;
			        case TaskTypes.CommunicationsTask:
				        await OpenDistributedTask(task);
				        break;
			        case TaskTypes.QuickWalkTask:
			        case TaskTypes.VisitFollowUpTask:
				        // These types go to the distributed view only when assigned to a role;
				        // otherwise they open as quick tasks.
				        if (task.IsAssignedToRole)
				        {
					        await OpenDistributedTask(task);
				        }
				        else
				        {
					        await OpenQuickTask(task);
				        }
				        break;
			        case TaskTypes.StoreVisitTask:
				        if (task.IsCorporate)
				        {
					        await OpenCorporateTask(task);
				        }
				        else
				        {
					        await OpenStoreVisitTask(task);
				        }
				        break;
			        case TaskTypes.ValidationTask:
				        await OpenValidationTask(task);
				        break;
		        }
	        }
	        finally
	        {
		        // IsLoading stays true for 1000 ms after navigation, or 4000 ms when Config marks
		        // the device as slow.
		        await Task.Delay(Config.IsWeakPerformance ? 4000 : 1000);
		        IsLoading = false;
	        }
        }

        /// <summary>
        /// Full permissions allow any corporate task; the specific permission set allows only
        /// individual, communications and store visit tasks. For example, a non-individual quick
        /// task with only the specific set leaves hasViewPermissions false. The page opens only
        /// when the task is also corporate. Otherwise a stub detail and an alert appear only when
        /// the distributed viewer permission is missing; with that permission nothing opens.
        /// </summary>
        private async Task OpenCorporateTask(TaskViewTaskVm task)
        {
	        var hasViewPermissions = false;
	        
	        if (PermissionService.HasFullPermissionsForOpenCorporateTask())
	        {
		        hasViewPermissions = true;
	        }
	        else if (PermissionService.HasSpecificPermissionsForOpenCorporateTask())
	        {
		        if (task.IsIndividual || task.TaskType == TaskTypes.CommunicationsTask ||
		            task.TaskType == TaskTypes.StoreVisitTask)
		        {
			        hasViewPermissions = true;
		        }
	        }

	        if (hasViewPermissions && task.IsCorporate)
	        {
		        await NavigationService.OpenAsync<CorporateTaskDetailViewModel>(task.Id,
			        model =>
			        {
				        model.BackPageTitle = TaskDetailsBackPageTitle;
				        model.TaskType = task.TaskType;
				        model.OnTaskUpdated = () => { OnTaskUpdated(_modifiedTaskId); };
				        model.OnCloseCallback = OnDetailsClosed;
				        model.AlwaysNotifyClose = true;
			        });
	        }
	        else if (!PermissionService.HasDistributedTaskViewerPermissions())
	        {
		        await NavigationService.AddStubEmptyToDetail();
		        Device.BeginInvokeOnMainThread(async () =>
		        {
			        await UserDialogs.Instance.AlertAsync(AppStrings.YouDoNotHavePermissionsToViewThisContactSupport, AppStrings.Error,
				        AppStrings.OK);
		        });
	        }
        }

        private async Task OpenQuickTask(TaskViewTaskVm task)
        {
	        // A corporate task without either permission falls through to the distributed detail
	        // page. Unlike OpenCorporateTask, TaskType is not passed to the corporate page here.
	        if (task.IsCorporate && (PermissionService.HasUT810Permission() || PermissionService.HasUT900Permission()))
	        {
		        await NavigationService.OpenAsync<CorporateTaskDetailViewModel>(task.Id,
			        model =>
			        {
				        model.BackPageTitle = TaskDetailsBackPageTitle;
				        model.OnTaskUpdated = () => { OnTaskUpdated(_modifiedTaskId); };
				        model.OnCloseCallback = OnDetailsClosed;
				        model.AlwaysNotifyClose = true;
			        });
	        }
	        else
	        {
		        await NavigationService.OpenAsync<DistributedTaskDetailViewModel>(task.Id,
			        model =>
			        {
				        model.BackPageTitle = TaskDetailsBackPageTitle;
				        model.OnTaskDeleted = (param) => { OnTaskUpdated(_modifiedTaskId); };
				        model.OnCloseCallback = OnDetailsClosed;
				        model.AlwaysNotifyClose = true;
			        });
	        }
		}
        
        /// <summary>
        /// The non-corporate page gets no OnCloseCallback, so _modifiedTaskId stays set after it
        /// closes.
        /// </summary>
        private async Task OpenDistributedTask(TaskViewTaskVm task)
        {
	        if (task.IsCorporate)
	        {
		        await OpenCorporateTask(task);
	        }
	        else
	        {
		        await NavigationService.OpenAsync<DistributedTaskDetailViewModel>(task.Id,
			        model =>
			        {
				        model.BackPageTitle = TaskDetailsBackPageTitle;
				        model.IsCommunicationTask = task.TaskType == TaskTypes.CommunicationsTask;
				        model.OnTaskDeleted = (param) => { OnTaskUpdated(_modifiedTaskId); };
			        });
	        }
        }
        
        private async Task OpenStoreVisitTask(TaskViewTaskVm task)
        {
	        await NavigationService.OpenAsync<StoreVisitTaskViewModel>(task.Id,
		        model =>
		        {
			        model.BackPageTitle = TaskDetailsBackPageTitle;
			        model.OnTaskUpdated = () => { OnTaskUpdated(_modifiedTaskId); };
			        model.OnCloseCallback = OnDetailsClosed;
			        model.AlwaysNotifyClose = true;
		        });
        }

        /// <summary>
        /// Clearing the id makes later detail-page callbacks no-ops and lets OrientationChanged
        /// refresh the split page instead of reselecting a row.
        /// </summary>
        private void OnDetailsClosed(object param)
        {
	        _modifiedTaskId = string.Empty;
        }
        
        private async Task OpenValidationTask(TaskViewTaskVm task)
        {
	        // Navigates by TaskPreDistId rather than Id. The callback passes the updated row state
	        // so OnTaskUpdated patches the row rather than removing it.
	        await NavigationService.OpenAsync<ValidationTaskSummaryViewModel>(task.TaskPreDistId,
		        model =>
		        {
			        model.BackPageTitle = TaskDetailsBackPageTitle;
			        model.OnTaskUpdated = (taskViewTaskVm) => { OnTaskUpdated(_modifiedTaskId, taskViewTaskVm); };
			        model.OnCloseCallback = OnDetailsClosed;
			        model.AlwaysNotifyClose = true;
		        });
        }

        /// <summary>
        /// Triggered by a long press; only record rows of non-corporate tasks that report subtasks
        /// open the popup. The stored id is what OpenSubtask later uses to find the parent row.
        /// </summary>
        private async Task OpenSubtaskPopup(object param)
        {
	        if (param == null)
	        {
		        return;
	        }
	        
	        TaskViewTaskVm task;
	        
	        if(param is ItemHoldingEventArgs args)
	        {
		        if (args.ItemType != ItemType.Record)
		        {
			        return;
		        }

		        task = (TaskViewTaskVm) args.ItemData;
	        }
	        else
	        {
		        task = param as TaskViewTaskVm;
	        }

	        if (task is null || task.SubtaskCount == 0 || task.IsCorporate)
	        {
		        return;
	        }
	        
	        _modifiedTaskId = task.Id;
			
			await LoadSubtasks(task);
        }

		private void CloseSubtaskPopup()
		{
			IsSubTasksShown = false;
			IsSubtaskLoading = false;
		}

		/// <summary>
		/// Builds the navigation bundle from the popup's parent row, read back through
		/// _modifiedTaskId; IsReadOnly mirrors IsCorporate.
		/// </summary>
		private async Task OpenSubtask(object param)
		{
			var subtask = param as SubtaskVm;

			if (subtask is null || string.IsNullOrWhiteSpace(_modifiedTaskId))
			{
				return;
			}

			var task = TaskItemSource?.FirstOrDefault(x => Equals(x.Id, _modifiedTaskId));
			if (task is null)
			{
				return;
			}
			
			var taskData = new SubtaskIntentBundle
			{
				TaskId = _modifiedTaskId, 
				SubtaskId = subtask.Id,
				IsCorporate = task.IsCorporate,
				IsReadOnly = task.IsCorporate
			};

			await NavigationService.OpenModalAsync<SubtaskDetailViewModel>(taskData);
		}
		
		private async Task LoadSubtasks(TaskViewTaskVm task)
		{
			// Subscribes before synchronizing so the results of the sync reach OnSubtasksChanged.
			SubscribeOnList<Subtask, SubtaskVm>(SubtaskService, OnSubtasksChanged, task.Id, SubtaskService.SubtasksByTaskId, false);

			Device.BeginInvokeOnMainThread(() =>
			{
				// Clears the old list and shows the popup with its spinner before the sync
				// completes.
				SubtaskList = new ObservableCollection<SubtaskVm>();
				IsSubtaskLoading = true;
				IsSubTasksShown = true;
			});

			await SubtaskService.SynchronizeAllAsync(task.Id, task.IsCorporate);
		}

		private void OnSubtasksChanged(IList<SubtaskVm> subtasks)
		{
			// Empty results are ignored, so the spinner keeps running until a non-empty list
			// arrives or the popup is closed.
			if (subtasks.Count > 0)
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					// Replaces the whole collection instead of adding items, so the binding sees
					// one change.
					SubtaskList = new ObservableCollection<SubtaskVm>(subtasks);
					IsSubtaskLoading = false;
				});
			}
		}

        protected virtual void SearchExecute()
        {
            // The null-conditional guards calls made after Dispose or before the field is set.
            _throttleSearch?.Run();
        }

        /// <summary>
        /// The default does nothing; derived classes override it to filter with SearchTerm.
        /// </summary>
        protected virtual Task Search()
        {
	        return Task.CompletedTask;
        }

		/// <summary>
		/// Writes the field directly, so clearing the text starts no throttled search.
		/// </summary>
		protected void ClearSearch()
        {
            _searchTerm = string.Empty;
            OnPropertyChanged(nameof(SearchTerm));
        }

		protected void OpenTaskCreationList(CorporateTaskVm corporateTaskVm)
		{
			if (corporateTaskVm is null)
			{
				return;
			}
			
			// Marks the creation menu entry active before navigating, then chooses the tab on the
			// new view model. Quick takes precedence over recurring: a template with both flags
			// set opens on QuickTask, and one with neither opens on Task.
			Device.BeginInvokeOnMainThread(async () =>
			{
				var viewModelType = typeof(TaskCreationListViewModel);
				NavigationService.MenuViewModel.SetActiveMenu(viewModelType);
				await NavigationService.OpenAsync(viewModelType, null,
					vmInit =>
					{
						if (corporateTaskVm.IsQuickTask)
						{
							(vmInit as TaskCreationListViewModel).ActiveTab = CreationTaskTypes.QuickTask;
						}
						else if (corporateTaskVm.IsRecurringTask)
						{
							(vmInit as TaskCreationListViewModel).ActiveTab = CreationTaskTypes.RecurringTask;
						}
						else
						{
							(vmInit as TaskCreationListViewModel).ActiveTab = CreationTaskTypes.Task;
						}
					});
			});
		}

		/// <summary>
		/// Default is a no-op; called after a row is removed and on orientation changes.
		/// </summary>
		protected virtual Task UpdateSplitPage()
		{
			return Task.CompletedTask;
		}

		/// <summary>
		/// In landscape tablet mode with no open task the split page is refreshed. Otherwise the
		/// row matching _modifiedTaskId is reselected, which clears the selection when no row
		/// matches.
		/// </summary>
		public override void OrientationChanged()
		{
			base.OrientationChanged();
			Device.BeginInvokeOnMainThread(async () =>
			{
				if (DeviceService.IsLandscapeTabletMode && string.IsNullOrWhiteSpace(_modifiedTaskId))
				{
					await UpdateSplitPage();
				}
				else
				{
					var task = TaskItemSource?.FirstOrDefault(x => Equals(x.Id, _modifiedTaskId));
					SelectedTaskItem = task;
				}
			});
		}
	}
}
