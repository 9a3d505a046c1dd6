/*
 * Shows one subtask and lets the user close it, mark it as not applicable, reopen it, open a link
 * or reassign it. Initialize reads a SubtaskIntentBundle. If the bundle already carries the
 * subtask, SetData fills the view at once. Otherwise the view model subscribes to the corporate or
 * distributed parent task and starts a sync. For a distributed parent, the task callback
 * subscribes in turn to that task's subtask list, and each list update picks the subtask by id and
 * calls SetData again. The bundle is kept in _navigationData as shared state: the callbacks write
 * read-only and reopen flags into it, and SetData turns them into the button flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using AutoMapper;
using Splat;
using Xamarin.Forms;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Models.Tasks.Subtasks;
using ZennoVex.Models.Tasks.DistributedTasks;
using ZennoVex.Modules.TaskModule;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Popups.Selectors;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.ViewModels.Tasks.DistributedTasks.SubtaskDetail
{
    public class SubtaskDetailViewModel : CachingBaseViewModel
    {
        /// <summary>
        /// Services are resolved from the Splat locator on every access rather than held in fields.
        /// </summary>
        private ITaskModule TaskModule => Locator.Current.GetService<ITaskModule>();
        private ISubtaskService SubtaskService => Locator.Current.GetService<ISubtaskService>();
        private ICorporateTaskService CorporateTaskService => Locator.Current.GetService<ICorporateTaskService>();
        private IDistributedTaskService DistributedTaskService => Locator.Current.GetService<IDistributedTaskService>();
        
        private SubtaskVm _subtaskData;
        private bool _isCanBeReopened;
        private bool _isMarkNaEnabled;
        /// <summary>
        /// Starts true and is later set by SetData from the subtask status or from the read-only
        /// flag.
        /// </summary>
        private bool _isUnresolved = true;
        private bool _isResolved;
        private bool _isRecurring;

        /// <summary>
        /// Invoked by ReopenSubtask just before the status request, and cleared in Dispose.
        /// </summary>
        public Action OnScrollToEnd;
        private string _taskId;
        private SubtaskIntentBundle _navigationData;
        private string _subtaskId;
        /// <summary>
        /// Holds the subtask-list subscription, so OnDistributedTaskChanged creates it once no
        /// matter how many times the parent task updates.
        /// </summary>
        private IDataChangeListener distrSubscription;
        private string _description;

        public SubtaskVm SubtaskData
        {
            get => _subtaskData;
            set
            {
                _subtaskData = value;
                OnPropertyChanged(nameof(SubtaskData));
            }
        }

        public bool IsUnresolved
        {
            get => _isUnresolved;
            set
            {
                _isUnresolved = value;
                OnPropertyChanged(nameof(IsUnresolved));
            }
        }

        public bool IsCanBeReopened
        {
            get => _isCanBeReopened;
            set
            {
                _isCanBeReopened = value;
                OnPropertyChanged(nameof(IsCanBeReopened));
            }
        }

        public bool IsMarkNaEnabled
        {
            get => _isMarkNaEnabled;
            set
            {
                _isMarkNaEnabled = value;
                OnPropertyChanged(nameof(IsMarkNaEnabled));
            }
        }

        public bool IsResolved
        {
            get => _isResolved;
            set
            {
                _isResolved = value;
                OnPropertyChanged(nameof(IsResolved));
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                _description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        public bool IsRecurring
        {
            get => _isRecurring;
            set
            {
                _isRecurring = value;
                OnPropertyChanged(nameof(IsRecurring));
            }
        }

        /// <summary>
        /// Each getter builds a new LockedCommand around its handler.
        /// </summary>
        public ICommand MarkAsNACommand => new LockedCommand(MarkAsNa);
        public ICommand CompleteSubtaskCommand => new LockedCommand(CompleteSubtask);
        public ICommand ReopenSubtaskCommand => new LockedCommand(ReopenSubtask);
        public ICommand OpenUrlCommand => new LockedCommand(new Func<object, Task>(OpenUrl));
        public ICommand OpenAssigneeCommand => new LockedCommand(OpenAssignee);

        /// <summary>
        /// This is async void, so callers cannot await the sync, and results arrive only through
        /// the subscription callbacks. Without a SubtaskIntentBundle, nothing is loaded.
        /// </summary>
        public override async void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            AddApiStateListenerToService(SubtaskService);
            AddApiStateListenerToService(DistributedTaskService);
            if (navigationData is SubtaskIntentBundle bundle)
            {
                _navigationData = bundle;
                _subtaskId = bundle.SubtaskId;
                _taskId = bundle.TaskId;
                IsRecurring = bundle.IsRecurring;
                // The bundle has no subtask, so the view shows the loading state and fetches the
                // parent task, and the callback registered here finds the subtask later.
                if (bundle.SubtaskData == null)
                {
                    IsLoading = true;
                    IsDataAvailable = false;
                    if (bundle.IsCorporate) {
                        // Only corporate parents add this listener here, because the distributed
                        // service already got one above.
                        AddApiStateListenerToService(CorporateTaskService);
                        this.Subscribe<CorporateTask, CorporateTaskVm>(CorporateTaskService, OnPredistributedTaskLoaded, _taskId);
                        await CorporateTaskService.SynchronizeAsync(_taskId);
                    } else {
                        this.Subscribe<DistributedTask, DistributedTaskVm>(DistributedTaskService, OnDistributedTaskChanged, _taskId);
                        await DistributedTaskService.SynchronizeAsync(_taskId);
                    }
                }
                else
                {
                    SetData(bundle);
                }
            }
        }

        private void SetData(SubtaskIntentBundle bundle)
        {
            // All view updates run on the main thread, and the call is not awaited, so SetData
            // returns before the flags change.
            Device.InvokeOnMainThreadAsync(() =>
            {
                SubtaskData = bundle.SubtaskData;
                Description = SubtaskData.Description;
                IsDataAvailable = true;
                IsLoading = false;
                // Missing rights force read-only and clear reopen, and they are written back into
                // the bundle, so later SetData calls keep them. Example: IsReadOnly false,
                // IsCanBeReopened true and hasRights false give IsReadOnly true and
                // IsCanBeReopened false.
                var hasRights = PermissionService.HasSubtaskChangeStatusPermission(Mapper.Map<RoleVm, Role>(SubtaskData.Role));
                bundle.IsReadOnly = bundle.IsReadOnly || !hasRights;
                bundle.IsCanBeReopened = bundle.IsCanBeReopened && hasRights;
                // In read-only mode every action flag is off except reopen, which keeps the bundle
                // value.
                if (bundle.IsReadOnly)
                {
                    IsUnresolved = false;
                    IsCanBeReopened = bundle.IsCanBeReopened;
                    IsResolved = false;
                    IsMarkNaEnabled = false;
                }
                else
                {
                    // In editable mode an Open subtask shows the resolve actions, and any other
                    // status shows it as resolved and reopenable. Mark N/A also needs the
                    // AllowMarkNa user setting.
                    IsUnresolved = bundle.SubtaskData.Status == SubtaskStatusVm.Open;
                    IsResolved = !IsUnresolved;
                    IsCanBeReopened = !IsUnresolved;
                    IsMarkNaEnabled = UserProfileService.Settings.UserSettings.AllowMarkNa && IsUnresolved;
                }
            });
        }
        
        private async void OnDistributedTaskChanged(DistributedTaskVm newdata)
        {
            if (distrSubscription == null)
            {
                distrSubscription = this.SubscribeOnList<Subtask, SubtaskVm>(SubtaskService, OnSubtasksChanged, newdata.Id, SubtaskService.SubtasksByTaskId);
            }

            // The read-only flags are updated before the sync is awaited, so a list callback during
            // the sync applies the current flags.
            var isComplete = newdata.Status == DistributedTaskStatusVm.Complete;
            // Example: a Complete task whose parent is not Closed gives isOpen true and isComplete
            // true, so the view is read-only with reopen allowed. A ForceClosed task gives
            // read-only with no reopen.
            var isOpen = newdata.Status != DistributedTaskStatusVm.ForceClosed && newdata.Parent.Status != CorporateTaskStatusVm.Closed;
            _navigationData.IsReadOnly = !isOpen || isComplete;
            _navigationData.IsCanBeReopened = isComplete;
            await SubtaskService.SynchronizeAllAsync(newdata.Id);
        }

        private void OnSubtasksChanged(IList<SubtaskVm> newdata)
        {
            // The subtask is looked up afresh on every list update. If it is absent, the bundle's
            // SubtaskData becomes null and the view keeps its previous state.
            _navigationData.SubtaskData = newdata.FirstOrDefault(x => x.Id == _subtaskId);
            if (_navigationData.SubtaskData != null)
            {
                SetData(_navigationData);
            }
        }

        private void OnPredistributedTaskLoaded(CorporateTaskVm newdata)
        {
            // Loading ends even when the subtask is not found, while IsDataAvailable stays false.
            IsLoading = false;
            // A missing subtask leaves SubtaskData null, and SetData is then skipped.
            _navigationData.SubtaskData = newdata.SubTasks.FirstOrDefault(x => x.Id == _subtaskId);
            // A subtask reached through a corporate parent is always read-only, and
            // IsCanBeReopened keeps the value the bundle brought.
            _navigationData.IsReadOnly = true;
            if (_navigationData.SubtaskData != null)
            {
                SetData(_navigationData);
            }
        }

        public override void Dispose()
        {
            OnScrollToEnd = null;
            base.Dispose();
        }

        private async Task MarkAsNa()
        {
            // Sends the Archive status, and the screen closes only when the service returns a
            // response.
            var response = await SubtaskService.ChangeStatus(SubtaskStatus.Archive, true, SubtaskData.TaskId, SubtaskData.Id);
            if (response != null)
            {
                await NavigationService.CloseAsync(this, true);
            }
        }
        
        private async Task CompleteSubtask()
        {
            // The screen closes after the request whatever the response.
            await SubtaskService.ChangeStatus(SubtaskStatus.Closed, true, SubtaskData.TaskId, SubtaskData.Id);
            await NavigationService.CloseAsync(this, true);
        }

        private async Task ReopenSubtask()
        {
            // If the parent task is Complete or ForceClosed, reopening needs confirmation, and
            // declining ends the command without a request. If the task is not found, no prompt is
            // shown.
            var disrTask = await DistributedTaskService.Get(_taskId);
            if (disrTask != null)
            {
                if (disrTask.Status == Services.App.Models.Tasks.DistributedTaskStatus.Complete ||
                    disrTask.Status == Services.App.Models.Tasks.DistributedTaskStatus.ForceClosed)
                {
                    var result =
                        await UserDialogs.Instance.ConfirmAsync(AppStrings.SubtaskReopenConfirm, AppStrings.AreYouSure);
                    if (!result)
                    {
                        return;
                    }
                }
            }

            OnScrollToEnd?.Invoke();
            var response = await SubtaskService.ChangeStatus(SubtaskStatus.Open, true, SubtaskData.TaskId, SubtaskData.Id);
            if (response != null)
            {
                UserDialogs.Instance.Toast(AppStrings.Successful);
                await NavigationService.CloseAsync(this, true);
            }
        }

        private async Task OpenUrl(object param)
        {
            await UrlHelper.OpenUrl(param as string);
        }

        private async Task OpenAssignee()
        {
            // Reassignment is offered only while the subtask is unresolved, so read-only or
            // resolved views ignore the tap.
            if (!IsUnresolved)
            {
                return;
            }
            
            // Opens a selector whose items come from LoadSubtaskUsers and whose chosen item comes
            // back through OnAssingeeUpdated.
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(
                new SimpleLocalSearchDataProvider(LoadSubtaskUsers),
                initVm =>
                {
                    initVm.BarTitle = AppStrings.AssignToTitle;
                    initVm.OnCloseCallback = OnAssingeeUpdated;
                    initVm.EmptyListPlaceholder = AppStrings.NoUsersFound;
                });
        }

        private async Task<IEnumerable<INameDataVm>> LoadSubtaskUsers(object[] apicallparams)
        {
            // Asks the task module for the users of this subtask, passing an empty string as the
            // third argument. Returns null when the response or its data is null.
            var apiResponse = await TaskModule.GetDistributedSubTaskUsers(_taskId,
                SubtaskData.Id, "");
            return apiResponse?.Data?.Select(userDto => new UserVm(userDto));
        }

        /// <summary>
        /// Only a UserVm selection triggers assignment, and null or any other type does nothing.
        /// </summary>
        private async void OnAssingeeUpdated(object param)
        {
            if (param != null)
            {
                if (param is UserVm item)
                {
                    // The assignment is sent as a comment DTO that lists just this subtask and has
                    // an empty comment.
                    var taskIds = new List<string> {SubtaskData.Id};
                    var comment = new TaskCommentDto
                    {
                        UserId = item.Id, TaskIds = taskIds, Comment = string.Empty
                    };

                    await TaskModule.AssignSubTaskToUser(_taskId, comment);
                    // After the server call, the local subtask is updated and written back to the
                    // subtask store, mapped to the service model.
                    SubtaskData.AssignedTo = item;
                    await SubtaskService.Insert(Mapper.Map<SubtaskVm, Subtask>(_subtaskData));
                }
            }
        }
    }
}
