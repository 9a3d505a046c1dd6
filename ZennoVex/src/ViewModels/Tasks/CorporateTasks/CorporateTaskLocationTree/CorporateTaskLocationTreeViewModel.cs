/*
 * Shows a corporate task as a breadcrumb path of locations, running from the topmost ancestor down
 * to the user's login location, together with the child entries of the currently expanded level.
 * LoadData synchronizes the task and walks parent links upward to build LocationList.
 * DistributedExpand then fills DistributedTaskList from the chosen node's Items. Tapping a
 * breadcrumb trims the path and refetches that location; tapping a child either drills into it or
 * opens a store-visit or distributed-task detail page. WaitedDistributedLocation records the node
 * whose fetch is in flight, so results that arrive after a newer selection are dropped.
 */
namespace ZennoVex.ViewModels.Tasks.CorporateTasks.CorporateTaskLocationTree
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Threading.Tasks;
	using System.Windows.Input;
	using Splat;

	using Acr.UserDialogs;

	using ZennoVex.Helpers;
	using ZennoVex.Resources;
	using ZennoVex.Extensions;
	using ZennoVex.Services.Api.Core;
	using ZennoVex.Providers;
	using ToastNotifier = ZennoVex.Providers.ToastNotifier;
	using ZennoVex.Services.App.Models.Tasks;
	using ZennoVex.Services.App.Services.Tasks;
	using ZennoVex.ViewModels.BaseViewModels;
	using ZennoVex.ViewModels.Tasks.DistributedTasks.DistributedTaskDetail;
	using ZennoVex.ViewModels.Tasks.StoreVisitTask;
	using ZennoVex.Models.Tasks.DistributedTasks;
	using ZennoVex.Models.Tasks.CorporateTasks;
	using ZennoVex.Services.Navigation;
	using ZennoVex.Services.Utilities.Permissions;
	
	using Xamarin.Forms;

	using Syncfusion.ListView.XForms;
	using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;


	public class CorporateTaskLocationTreeViewModel : CachingBaseViewModel
	{
		#region Fields

		/// <summary>
		/// Default title. The TaskDetail and IsCommunicationTask setters can replace it, and
		/// whichever runs last wins; nothing sets it back to this value.
		/// </summary>
		string _taskTypeTitle = AppStrings.CorporateTask;

		ObservableCollection<DistributedLocationVm> _locationList = new ObservableCollection<DistributedLocationVm>();
		ObservableCollection<DistributedLocationVm> _distributedTaskList = new ObservableCollection<DistributedLocationVm>();
		CorporateTaskVm _taskDetail;
		bool _isCommunicationTask;
		bool _isStoreVisitTask;
		/// <summary>
		/// The location whose fetch is awaited; read and written only through the locked property
		/// below.
		/// </summary>
		DistributedLocationVm _waitedDistributedLocation;
		DistributedLocationVm _mainLocationItem;
		readonly object _lockerWaitedDistributedLocation = new object();

		#endregion

		#region Services

		/// <summary>
		/// Resolved from the Splat locator on every access rather than cached.
		/// </summary>
		private ICorporateTaskService CorporateTaskService => Locator.Current.GetService<ICorporateTaskService>();

		#endregion
		
		#region Properties

		/// <summary>
		/// Raised on pull-to-refresh, on reload and when the task is reported deleted; cleared in
		/// Dispose so the owner is not called afterwards.
		/// </summary>
		public Action OnTaskUpdated;
		
		string _taskId;
		public CorporateTaskVm TaskDetail
		{
			get => _taskDetail;
			set
			{
				_taskDetail = value;
				OnPropertyChanged();
				// A non-quick task leaves the current title untouched.
				if (value?.IsQuickTask == true)
				{
					TaskTypeTitle = AppStrings.CorporateQuickTask;
				}
			}
		}

		public string TaskTypeTitle
		{
			get => _taskTypeTitle;
			set
			{
				_taskTypeTitle = value;
				OnPropertyChanged();
			}
		}

		public ObservableCollection<DistributedLocationVm> LocationList
		{
			get => _locationList;
			set
			{
				_locationList = value;
				OnPropertyChanged();
			}
		}
		public ObservableCollection<DistributedLocationVm> DistributedTaskList
		{
			get => _distributedTaskList;
			set
			{
				_distributedTaskList = value;
				OnPropertyChanged();
			}
		}
		public bool IsCommunicationTask
		{
			get => _isCommunicationTask;
			set
			{
				_isCommunicationTask = value;
				// Setting false does not restore the previous title.
				if (_isCommunicationTask)
				{
					TaskTypeTitle = AppStrings.CorporateCommunication;
				}
				OnPropertyChanged();
			}
		}
		public bool IsStoreVisitTask
		{
			get => _isStoreVisitTask;
			set
			{
				_isStoreVisitTask = value;
				OnPropertyChanged();
			}
		}
		public DistributedLocationVm WaitedDistributedLocation
		{
			get
			{
				lock (_lockerWaitedDistributedLocation)
				{
                    return _waitedDistributedLocation;
                }
			}
			set
			{
                lock (_lockerWaitedDistributedLocation)
				{
	                // Compares by reference, so assigning the same instance raises no change
	                // notification. The lock covers only this read or write, not the
	                // check-then-set sequences in the callers.
	                if (!ReferenceEquals(_waitedDistributedLocation, value))
	                {
		                _waitedDistributedLocation = value;
		                OnPropertyChanged();
	                }
                }
			}
		}

        #endregion
        
        #region Commands
        
		/// <summary>
		/// Each property access builds a new LockedCommand instance.
		/// </summary>
		public ICommand DistributedTaskSelectCommand => new LockedCommand(DistributedSelect);

		public ICommand LocationSelectCommand => new LockedCommand(LocationSelect);
		
		LockedCommand OpenDistributedTaskCommand => new LockedCommand(OpenDistributedTaskDetail);

		LockedCommand OpenStoreVisitTaskCommand => new LockedCommand(OpenStoreVisitTask);
        #endregion
		
		#region Lifecycle

		public CorporateTaskLocationTreeViewModel()
		{
			BackPageTitle = AppStrings.Summary;
		}
		public override void Initialize(object navigationData = null)
		{
			base.Initialize(navigationData);
			AddApiStateListenerToService(CorporateTaskService);
			Device.BeginInvokeOnMainThread(CleanToolBar);
			
			// Only a CorporateTaskVm sets _taskId and subscribes; otherwise _taskId stays null and
			// is passed as null to later service calls.
			if (navigationData is CorporateTaskVm task)
			{
				_taskId = task.Id;
				Subscribe<CorporateTask, CorporateTaskVm>(CorporateTaskService, OnCorporateTaskLoaded, _taskId);
			}
		}

		public override async Task LoadData()
		{
			await base.LoadData();

			IsDataAvailable = false;
			WaitedDistributedLocation = null;
			await CorporateTaskService.SynchronizeAsync(_taskId);
            // Only the user's own login location is fetched with the parent-refresh flag set.
            var activeLocation = await GetDistributedLocation(UserProfileService.Profile.LoginLocation.Id, true);
            if (activeLocation == null)
            {
	            IsDataAvailable = false;
	            return;
            }

            var locations = new List<DistributedLocationVm>();
            // Example: login location C has parent B, and B has parent A. B is inserted at 0,
            // giving [B]; A is inserted at 0, giving [A,B]; A has no parent, so the loop breaks; C
            // is appended, giving [A,B,C] with indices 1, 2, 3. If any parent fetch returns null,
            // the loop ends with only part of the path.
            if (activeLocation.HasParentLocation)
            {
	            var parentLocation = await GetDistributedLocation(activeLocation.ParentLocationId);
                while (parentLocation != null)
                {
	                // Only ancestors get CanBeOpened from this permission; the active location
	                // keeps its mapped value.
	                parentLocation.CanBeOpened = PermissionService.HasP1301Permission();
                    locations.Insert(0, parentLocation);
                    if (parentLocation.HasParentLocation == false)
                    {
	                    break;
                    }
                    parentLocation = await GetDistributedLocation(parentLocation.ParentLocationId);
                }
            }
            locations.Add(activeLocation);
            
            int i = 1;
            foreach (var loc in locations)
            {
	            loc.Index = i;
                i++;
            }
            
            _mainLocationItem = locations.FirstOrDefault();
            
            // Collections are replaced on the main thread because they are bound to the view.
            // DistributedExpand on activeLocation does not duplicate it, since it is already the
            // last entry.
            Device.BeginInvokeOnMainThread(async () =>
            {
	            LocationList = new ObservableCollection<DistributedLocationVm>(locations);
	            DistributedTaskList = new ObservableCollection<DistributedLocationVm>();
	            if (activeLocation.Items?.Count > 0)
	            {
		            DistributedExpand(activeLocation);
	            }

	            await SetupToolBar();
	            
                IsCachedDataAvailable = true;
            });
		}
        
		public override void Dispose()
		{
			OnTaskUpdated = null;
			WaitedDistributedLocation = null;
			base.Dispose();
		}

		protected override async Task OnPullToRefreshStarted()
		{
			await base.OnPullToRefreshStarted();
			OnTaskUpdated?.Invoke();
		}
		#endregion
		
		#region Methods
		
		async void OnCorporateTaskLoaded(CorporateTaskVm task)
		{
			if (task == null)
			{
				return;
			}
			TaskDetail = task;
		}
		protected override bool OnApiStateChanged(object sender, ApiState apistate)
		{
			// A deleted task notifies the owner and returns to the root page, and the error is
			// reported as handled instead of going to the base handler.
			if (apistate.Success == false && apistate.ApiErrorInfo.ApiError == ApiError.TaskDeleted)
			{
				Device.BeginInvokeOnMainThread(async () =>
				{
					OnTaskUpdated?.Invoke();
					await NavigationService.GoToRoot(NavigationStack.Master);
				});
				return true;
			}
			return base.OnApiStateChanged(sender, apistate);
		}
        protected void ReloadData()
        {
	        // Runs on a thread pool thread without being awaited. LoadData posts its collection
	        // updates to the main thread, but its earlier property sets run on this thread.
	        _ = Task.Run(async () =>
	        {
		        OnTaskUpdated?.Invoke();
		        await LoadData();
	        });        
        }

		void CleanToolBar()
		{
			ToolbarItems.Clear();
		}

		public override Task SetupToolBar()
		{
			try
			{
				ToolbarItems.Clear();
			
				if (TaskDetail?.Location == null)
				{
					return Task.CompletedTask;
				}
				// The status checks in CanReopen and CanForceClose exclude each other, so at most
				// one action applies; the menu button appears when either does.
				if (CanReopen() || CanForceClose())
				{
					ToolbarButtonItem deleteButton = new ToolbarButtonItem
					{
						Source = "bar_icon_menu.png",
						ItemAutomationId = "ToolbarButtonItemMore",
						ItemAutomationName = AppStrings.More
					};
					deleteButton.OnTap += ShowTaskActions;
					ToolbarItems.Add(deleteButton);
				}				
			}
			catch (Exception ex)
			{
				// Errors are logged and swallowed, which can leave the toolbar empty.
				ex.TrackError();
			}

			return Task.CompletedTask;
		}

		async void ShowTaskActions()
		{
			if (_taskDetail == null)
			{
				return;
			}
			
			List<string> options = new List<string>();
			if (CanForceClose())
			{
				options.Add(AppStrings.ForceClose);
			}

			if (CanReopen())
			{
				options.Add(AppStrings.ReopenTask);
			}

			// Rechecked at tap time because the status or profile may have changed since the
			// toolbar was built.
			if (options.Count == 0)
			{
				return;
			}
			// Cancel or any unmatched text falls through HandleActionSheet without action.
			string action = await UserDialogs.Instance.ActionSheetAsync(AppStrings.TaskOptions, AppStrings.Cancel, null, options: options.ToArray());

			await HandleActionSheet(action);
		}

		async Task HandleActionSheet(string action)
		{
			if (action == AppStrings.ReopenTask)
			{
				await ReopenTask();
			}
			else if (action == AppStrings.ForceClose)
			{
				await ForceCloseTask();
			}
		}

		/// <summary>
		/// Reopen requires a status other than Distributed, Completed or Reopened, the reopen
		/// permission, and the user's login location being the task's location.
		/// </summary>
		bool CanReopen()
		{
			if (_taskDetail == null)
			{
				return false;
			}
			if (_taskDetail.Status == CorporateTaskStatusVm.Distributed ||
			    _taskDetail.Status == CorporateTaskStatusVm.Completed ||
			    _taskDetail.Status == CorporateTaskStatusVm.Reopened)
			{
				return false;
			}
			if (PermissionService.HasPermissionsToReopenCorporateTask())
			{
				return UserProfileService.Profile.LoginLocation.Id == _taskDetail.Location?.Id;
			}
			return false;
		}

		/// <summary>
		/// Force close requires the opposite set of statuses, P804, and the same location match.
		/// </summary>
		bool CanForceClose()
		{
			if (_taskDetail == null)
			{
				return false;
			}
			if (_taskDetail.Status != CorporateTaskStatusVm.Distributed &&
			    _taskDetail.Status != CorporateTaskStatusVm.Completed &&
			    _taskDetail.Status != CorporateTaskStatusVm.Reopened)
			{
				return false;
			}
			if (PermissionService.HasP804Permission())
			{
				return UserProfileService.Profile.LoginLocation.Id == _taskDetail.Location?.Id;
			}
			return false;
		}
		
		async Task<DistributedLocationVm> GetDistributedLocation(string id, bool isParentLocationRefresh = false)
        {
	        // A null or empty id returns null without calling the service.
	        if(string.IsNullOrEmpty(id))
	        {
		        return null;
	        }
	        // Every lookup is scoped to the current _taskId.
	        DistributedLocation distributedLocation = await CorporateTaskService.GetDistributedLocation(_taskId, id, isParentLocationRefresh);
	        if (distributedLocation == null)
	        {
		        return null;
	        }

	        return Mapper.Map<DistributedLocation, DistributedLocationVm>(distributedLocation);
        }

		/// <summary>
		/// Example: with [A,B,C], tapping C (the last entry) does nothing. Tapping A gives index 0,
		/// so the loop removes indices 2 and 1, leaving [A]. A is then refetched, its properties
		/// are copied into the existing instance, and DistributedExpand sees A is already last, so
		/// it does not re-add it and sets its Index to 1.
		/// </summary>
		async void LocationSelect(object param)
		{
			var distributedLocation = param as DistributedLocationVm;
			if (distributedLocation == null)
			{
				return;
			}
			if (LocationList.LastOrDefault() == distributedLocation)
			{
				return;
			}
			if (distributedLocation.CanBeOpened == false)
			{
				StringHelper.ToToast(AppStrings.YouDoNotHavePermissionsToViewThis, ToastNotifier.ToastType.Info); 
				return;
			}
			
			// With one entry, only a location that is not that entry gets here; the list is
			// emptied, IndexOf returns -1 and the trim loop finds nothing to remove.
			if (LocationList.Count == 1)
			{
				LocationList = new ObservableCollection<DistributedLocationVm>();
			}
			
			var index = LocationList.IndexOf(distributedLocation);
			
			// The index is taken now but the trim runs later on the main thread, possibly after
			// the fetch below has started.
			Device.BeginInvokeOnMainThread(() =>
			{
				for (int i = LocationList.Count - 1; i > index; i--)
				{
					LocationList.RemoveAt(i);
				}
				DistributedTaskList = new ObservableCollection<DistributedLocationVm>();
			});
			try
			{
				// A second tap on a location that is still loading is ignored.
				if (WaitedDistributedLocation?.Equals(distributedLocation) == true)
				{
					return;
				}
				
				distributedLocation.IsDataLoading = true;
				WaitedDistributedLocation = distributedLocation;
				var loc = await GetDistributedLocation(distributedLocation.Location.Id);
				// If another selection replaced the pending location during the await, or it was
				// cleared, the fetched result is discarded.
				if (WaitedDistributedLocation == null || !WaitedDistributedLocation.Equals(loc))
				{
					return;
				}

				if (loc != null)
				{
					// Copies into the tapped instance so the entry already shown in LocationList
					// keeps its identity.
					distributedLocation.CopyPropertiesFrom(loc);
				}
			}
			finally
			{
				distributedLocation.IsDataLoading = false;
			}
			// DistributedExpand also clears WaitedDistributedLocation when it matches.
			DistributedExpand(distributedLocation);
		}

		async void DistributedSelect(object param)
		{
			if (param is ItemTappedEventArgs itemTappedEvent && itemTappedEvent.ItemData is DistributedLocationVm distributedLocation)
			{
				// A zero DistrTaskId marks a node to drill into; a nonzero one opens that task.
				if (distributedLocation.DistrTaskId == 0)
				{
					try
					{
						// Departments expand from their already loaded Items without a fetch.
						if (distributedLocation.IsDepartment)
						{
							DistributedExpand(distributedLocation);
							return;
						}
						if (WaitedDistributedLocation?.Equals(distributedLocation) == true)
						{
							return;
						}
						distributedLocation.IsDataLoading = true;
						WaitedDistributedLocation = distributedLocation;
						var loc = await GetDistributedLocation(distributedLocation.Location.Id);
						if (WaitedDistributedLocation == null || !WaitedDistributedLocation.Equals(loc))
						{
							return;
						}
						// Expands the fetched instance, so that object, not the tapped one, is
						// appended to LocationList.
						DistributedExpand(loc);
					}
					finally
					{
						distributedLocation.IsDataLoading = false;
					}
				}
				else
				{
					if (IsStoreVisitTask)
					{
						OpenStoreVisitTaskCommand.Execute(distributedLocation.DistrTaskId);
					}
					else
					{
						OpenDistributedTaskCommand.Execute(distributedLocation.DistrTaskId);
					}
				}
			}
		}

		/// <summary>
		/// Appends source unless it is already last; a source without a location id empties the
		/// list instead. Index becomes the 1-based position: adding C to [A,B] gives Count 3, so
		/// Index 3; the empty-list case gives 0.
		/// </summary>
		void LocationExpand(DistributedLocationVm source)
		{
			if (source == null)
			{
				return ;
			}
			if (LocationList?.Count > 0 && Equals(LocationList?.LastOrDefault(), source))
				return;
			if (!string.IsNullOrEmpty(source?.Location?.Id))
			{
				LocationList?.Add(source);
			}
			else
			{
				LocationList = new ObservableCollection<DistributedLocationVm>();
			}
			if (source != null) source.Index = LocationList?.Count??0;
		}

		void DistributedExpand(DistributedLocationVm source)
		{
			if (source == null)
			{
				return ;
			}
			if (WaitedDistributedLocation?.Equals(source) == true)
			{
				WaitedDistributedLocation = null;
			}
			
			// Provisional value; LocationExpand overwrites it once source is appended.
			source.Index = LocationList?.Count??0;
			LocationExpand(source);
			// Replaced rather than cleared so the binding receives a fresh collection.
			DistributedTaskList = new ObservableCollection<DistributedLocationVm>();

			if (source.Items != null)
			{
				foreach (var item in source.Items)
				{
					DistributedTaskList.Add(item);
				}
			}
		}
		
		async Task OpenStoreVisitTask(object e)
        {
	        if (e is long taskId)
	        {
		        await NavigationService.OpenAsync<StoreVisitTaskViewModel>(taskId, vm =>
		        {
			        // Changes made on the store-visit page trigger a full reload of this tree.
			        vm.OnTaskUpdated = ReloadData;
		        });
	        }
        }
        
        async Task OpenDistributedTaskDetail(object e)
        {
	        if (e is long taskId)
	        {
		        await NavigationService.OpenAsync<DistributedTaskDetailViewModel>(taskId, vm =>
			        {
				        vm.IsCommunicationTask = IsCommunicationTask;
				        vm.IsViewAsReport = true;
				        // Refetches the last breadcrumb location. For a department entry it picks
				        // the child with the same DistrDepartmentId, and if none matches, loc is
				        // null and DistributedExpand does nothing. This view model's own
				        // OnTaskUpdated fires immediately, before the queued refetch completes.
				        vm.OnTaskUpdated = () =>
				        {
					        Device.BeginInvokeOnMainThread(async () =>
					        {
						        var updatedLocation = LocationList?.LastOrDefault();
						        if (updatedLocation == null)
						        {
							        return;
						        }
						        var loc = await GetDistributedLocation(updatedLocation.Location.Id);
						        if (loc == null)
						        {
							        return;
						        }

						        if (updatedLocation.IsDepartment)
						        {
							        loc = loc.Items?.FirstOrDefault(x => x.DistrDepartmentId == updatedLocation.DistrDepartmentId);
						        }
						        
						        DistributedExpand(loc);
					        });
					        OnTaskUpdated?.Invoke();
				        };
			        });
	        }
        }

        async Task ReopenTask()
        {
	        try
	        {
		        // IsBusy is reset in finally even if the service throws; the exception still
		        // propagates to ShowTaskActions.
		        IsBusy = true;
        
		        await CorporateTaskService.Reopen(TaskDetail);
	        }
	        finally
	        {
		        IsBusy = false;
	        }
        }
        
        async Task ForceCloseTask()
        {
	        try
	        {
		        IsBusy = true;
        
		        await CorporateTaskService.ForceClose(TaskDetail);
	        }
	        finally
	        {
		        IsBusy = false;
	        }
        }
        #endregion
	}
}
