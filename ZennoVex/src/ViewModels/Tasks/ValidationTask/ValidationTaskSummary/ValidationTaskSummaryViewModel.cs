/*
 * Shows one validation task: its details, its description and three lists of distribution items
 * (ready, validated and not ready) with a completion percent. LoadData reads the task id taken
 * from the navigation data, fetches the task and swaps its department entries for the full
 * department records. LoadDistribution then fetches the item lists. Both methods post their UI
 * updates to the main thread without awaiting them. The validate and undo commands call the
 * service for one item and, on success, run LoadData again; the details page does the same through
 * its OnDataRefreshed callback. After each load, OnTaskUpdated receives a copy of the task mapped
 * to a task-view item and marked as read.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Tasks;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Resources;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.ViewModels.BaseViewModels;
using Xamarin.Forms;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;
using ZennoVex.Providers;
using ZennoVex.ViewModels.Tasks.ValidationTask.ValidationTaskDetails;
using ZennoVex.ViewModels.Tasks.ValidationTask.ValidationTaskMore;
using ZennoVex.Services.App.Models.Tasks;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.ViewModels.Tasks.ValidationTask.ValidationTaskSummary
{
    public class ValidationTaskSummaryViewModel : CachingBaseViewModel
    {
        #region -- Private fields --

        private string _description = string.Empty;

        private CorporateTaskData _taskDetail;

        private ImageSource _statusIcon;

        private int _percentComplete;

        private ObservableCollection<ValidationTaskDistributionItem> _readyToValidateItems = new ObservableCollection<ValidationTaskDistributionItem>();

        private ObservableCollection<ValidationTaskDistributionItem> _validatedItems = new ObservableCollection<ValidationTaskDistributionItem>();

        private ObservableCollection<ValidationTaskDistributionItem> _notReadyToValidateItems = new ObservableCollection<ValidationTaskDistributionItem>();

        private bool _isReadyToValidateExpanded;

        /// <summary>
        /// Stays null unless Initialize received an int, and it is passed to GetValidationTask as
        /// it is.
        /// </summary>
        private string _taskId;

        #endregion

        #region -- Public properties --

        /// <summary>
        /// Resolved from the Splat locator on each access rather than stored.
        /// </summary>
        private IValidationTaskService ValidationTaskService => Locator.Current.GetService<IValidationTaskService>();

        public CorporateTaskData TaskDetail
        {
            get => _taskDetail;
            set
            {
                _taskDetail = value;
                OnPropertyChanged();
            }
        }

        public ImageSource StatusIcon
        {
            get => _statusIcon;
            set
            {
                _statusIcon = value;
                OnPropertyChanged();
            }
        }

        public int PercentComplete
        {
            get => _percentComplete;
            set
            {
                _percentComplete = value;
                OnPropertyChanged();
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                _description = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<ValidationTaskDistributionItem> ReadyToValidateItems
        {
            get => _readyToValidateItems;
            set
            {
                _readyToValidateItems = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<ValidationTaskDistributionItem> ValidatedItems
        {
            get => _validatedItems;
            set
            {
                _validatedItems = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<ValidationTaskDistributionItem> NotReadyToValidateItems
        {
            get => _notReadyToValidateItems;
            set
            {
                _notReadyToValidateItems = value;
                OnPropertyChanged();
            }
        }

        public bool IsReadyToValidateExpanded
        {
            get => _isReadyToValidateExpanded;
            set
            {
                _isReadyToValidateExpanded = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Action for task entity updated
        /// </summary>
        public Action<TaskViewTaskVm> OnTaskUpdated;
        #endregion

        #region -- Commands --

        public ICommand OpenMorePageCommand => new LockedCommand(OpenMorePage);

        public ICommand ValidateTaskCommand => new LockedCommand(ValidateTask);

        public ICommand UndoValidateTaskCommand => new LockedCommand(UndoValidateTask);

        public ICommand ReadyDropDownTapCommand => new LockedCommand(ReadyDropDownAlertShow);

        public ICommand ValidatedDropDownTapCommand => new LockedCommand(ValidatedDropDownAlertShow);

        public ICommand NotReadyDropDownTapCommand => new LockedCommand(NotReadyDropDownAlertShow);

        public ICommand TaskSelectCommand => new LockedCommand(TaskSelect);
        #endregion

        #region -- Overrides --

        public override void Initialize(object navigationData)
        {
            base.Initialize(navigationData);

            BackPageTitle = AppStrings.Tasks;

            // Any other kind of navigation data leaves _taskId unchanged.
            if (navigationData is int id)
            {
                _taskId = id.ToString();
            }
            
            // Data stays unavailable until the main-thread block posted by LoadData sets it.
            IsDataAvailable = false;
        }

        public override void Dispose()
        {
            // With the callback cleared, a load that finishes after disposal has no listener to
            // notify.
            OnTaskUpdated = null;
            base.Dispose();
        }

        public override async Task LoadData()
        {
            await base.LoadData();
            try
            {
                IsBusy = true;

                var model = await ValidationTaskService.GetValidationTask(_taskId);
                // When the task is missing, an error toast is shown and the method returns. The
                // finally block still resets IsBusy and IsLoading.
                if (model == null)
                {
                    StringHelper.ToToast(AppStrings.Error, ToastNotifier.ToastType.Info);
                    Console.WriteLine("Error: ValidationTaskSummaryViewModel CorporateTaskModel is NULL");

                    IsLoading = false;
                    return;
                }

                // The departments on the model are replaced, in their original order, by the
                // matching records from the department service, looked up by id. An id with no
                // match adds a null entry.
                if (model.DistributionDepartments?.Any() == true)
                {
                    var departments = await Locator.Current.GetService<IDistributionDepartmentService>().GetAll();
                    var deptIds = model.DistributionDepartments.Select(x => x.Id).ToArray();
                    // The ids are copied to an array first because the same list is then cleared
                    // and refilled.
                    model.DistributionDepartments.Clear();

                    foreach (var id in deptIds)
                        model.DistributionDepartments.Add(departments.FirstOrDefault(x => x.Id == id));
                }

                // TaskDetail must be set before LoadDistribution, which reads TaskDetail.Data.Id.
                TaskDetail = new CorporateTaskData(model);

                // This call is awaited, but its list updates are only posted to the main thread,
                // so they may not have been applied when the code below runs.
                await LoadDistribution();

#pragma warning disable CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                if (TaskDetail != null)
                {
                    // Not awaited: the finally block below can reset IsBusy and IsLoading before
                    // this block runs.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        Description = !string.IsNullOrEmpty(TaskDetail?.Data?.Description) ? TaskDetail?.Data?.Description : "";
                        TaskDetail.OnAllPropertiesChanged();
                        IsDataAvailable = true;

                        // The listener gets a new task-view item mapped from the raw model and
                        // flagged as read.
                        TaskViewTaskVm tmp = Mapper.Map<TaskViewTaskVm>(model);
                        tmp.IsRead = true;
                        OnTaskUpdated?.Invoke(tmp);
                    });
                }
#pragma warning restore CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: ValidationTaskSummaryViewModel.LoadData");
                ex.TrackError("Error: ValidationTaskSummaryViewModel.LoadData");
                IsDataAvailable = false;
            }
            finally
            {
                IsBusy = false;
                IsLoading = false;
            }
        }
        #endregion

        #region -- Private helpers --

        private async Task LoadDistribution()
        {
            ValidationTaskDistributions data = null;
            try
            {
                data = await ValidationTaskService.GetValidationDistributions(TaskDetail.Data.Id);
                // With no distributions, all three lists stay as they were; the finally block
                // still clears IsLoading.
                if (data == null)
                    return;

#pragma warning disable CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // A null list from the service becomes an empty collection, so Count stays
                    // usable in the percent and dropdown code.
                    ReadyToValidateItems = data.ReadyItems != null ? new ObservableCollection<ValidationTaskDistributionItem>(data.ReadyItems) : new ObservableCollection<ValidationTaskDistributionItem>();
                    NotReadyToValidateItems = data.NotReadyItems != null ? new ObservableCollection<ValidationTaskDistributionItem>(data.NotReadyItems) : new ObservableCollection<ValidationTaskDistributionItem>();
                    ValidatedItems = data.ValidatedItems != null ? new ObservableCollection<ValidationTaskDistributionItem>(data.ValidatedItems) : new ObservableCollection<ValidationTaskDistributionItem>();
                    PercentComplete = CalculateCompletionPercent();

                    // Waits as many milliseconds as there are not-ready items before the status
                    // check.
                    await Task.Delay(NotReadyToValidateItems.Count);

                    // At 100 percent, a task that is not Closed gets Completed as its status on
                    // TaskDetail, and OnAllPropertiesChanged is raised for this view model.
                    if (PercentComplete == 100 && TaskDetail.Status != CorporateTaskStatusVm.Closed)
                    {
                        TaskDetail.Status = CorporateTaskStatusVm.Completed;
                        OnAllPropertiesChanged();
                    }

                    // The ready section opens only when it has items.
                    IsReadyToValidateExpanded = ReadyToValidateItems.Count > 0;
                });
#pragma warning restore CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
            }
            finally
            {
                // Runs as soon as the main-thread block is posted, which can be before that block
                // executes.
                IsLoading = false;
            }
        }

        private async Task OpenMorePage()
        {
            if (TaskDetail?.Data == null)
            {
                return;
            }

            // The task id is passed as the navigation data, and the full task data is also handed
            // to the page's view model.
            await NavigationService.OpenAsync<ValidationTaskMoreViewModel>(TaskDetail.Data.Id, vm =>
            {
                vm.TaskData = TaskDetail.Data;
            });
        }

        private async Task ValidateTask(object param)
        {
            ValidationTaskDistributionItem item = param as ValidationTaskDistributionItem;
            if (item == null)
            {
                return;
            }

            try
            {
                IsBusy = true;
                // A null DistrTaskId sends null as the id. Only a true result shows the success
                // toast and reloads the whole screen; a false result changes nothing here.
                if (await ValidationTaskService.ValidateTask(item.DistrTaskId?.ToString()))
                {
                    StringHelper.ToToast(AppStrings.Successful, ToastNotifier.ToastType.Info);
                    await LoadData();
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task UndoValidateTask(object param)
        {
            ValidationTaskDistributionItem item = param as ValidationTaskDistributionItem;
            if (item == null)
            {
                return;
            }

            try
            {
                IsBusy = true;
                // Same flow as ValidateTask, calling the undo service with the fixed arguments
                // false and null.
                if (await ValidationTaskService.UndoValidateTask(item.DistrTaskId?.ToString(), false, null))
                {
                    StringHelper.ToToast(AppStrings.Successful, ToastNotifier.ToastType.Info);
                    await LoadData();
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task ReadyDropDownAlertShow()
        {
            // The alert appears only when the tapped section is empty; tapping a section that has
            // items does nothing here.
            if (ReadyToValidateItems.Count == 0)
            {
                await UserDialogs.Instance.AlertAsync(AppStrings.NoReadyToValidateTask, AppStrings.NoTasks, AppStrings.OK);
            }
        }

        private async Task ValidatedDropDownAlertShow()
        {
            if (ValidatedItems.Count == 0)
            {
                await UserDialogs.Instance.AlertAsync(AppStrings.NoValidatedTask, AppStrings.NoTasks, AppStrings.OK);
            }
        }

        private async Task NotReadyDropDownAlertShow()
        {
            if (NotReadyToValidateItems.Count == 0)
            {
                await UserDialogs.Instance.AlertAsync(AppStrings.NoNotReadyToValidateTask, AppStrings.NoTasks, AppStrings.OK);
            }
        }

        private async Task TaskSelect(object param)
        {
            // Taps are ignored while a load or another action is running. Anything other than a
            // list tap on a distribution item is ignored too.
            if (IsLoading || IsBusy)
            {
                return;
            }

            if (!(param is ItemTappedEventArgs tapped))
            {
                return;
            }

            if (!(tapped?.ItemData is ValidationTaskDistributionItem item))
            {
                return;
            }

            try
            {
                // The details page gets the item and the task in an object array. Its
                // OnDataRefreshed is pointed at LoadData, so changes made there reload this
                // summary.
                IsBusy = true;

                (await NavigationService.OpenAsync<ValidationTaskDetailsViewModel>(new object[] { item, TaskDetail }))
                                       .OnDataRefreshed = LoadData;
            }
            finally
            {
                IsBusy = false;
            }
        }

        private int CalculateCompletionPercent()
        {
            // Not-ready items whose IsNa is true are left out of the total, and a null IsNa counts
            // as false. Example: 2 ready items, 3 not-ready items of which 1 is NA, and 4
            // validated items give a total of 8, and 4 / 8 * 100 = 50.
            int total = ReadyToValidateItems.Count +
                        NotReadyToValidateItems.Count(x => !x.IsNa.GetValueOrDefault()) + ValidatedItems.Count;
            // With no countable items the percent is 0, which also avoids dividing by zero.
            if (total == 0)
                return 0;

            // Math.Round uses banker's rounding by default: 1 validated item out of 8 gives 12.5,
            // which rounds to 12.
            return (int)Math.Round(((double)ValidatedItems.Count / total) * 100);
        }

        #endregion
    }
}
