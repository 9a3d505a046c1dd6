/*
 * Lists the distributed tasks created from one corporate task and opens each one's detail.
 * Initialize copies the given task and subscribes both to its distributed tasks, looked up by
 * parent id, and to the task itself. LoadData then synchronizes both. List updates run on the main
 * thread: the first one builds the collection and later ones merge into it. A deletion reported by
 * the detail page removes the entry and closes this page once the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Models.Tasks.DistributedTasks;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Tasks.DistributedTasks.DistributedTaskDetail;
using Xamarin.Essentials;
using Xamarin.Forms;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;

namespace ZennoVex.ViewModels.Tasks.CorporateTasks.CorporateTaskAssignee
{
    public class CorporateTaskAssigneeViewModel : CachingBaseViewModel
    {
        private IDistributedTaskService DistributedTaskService => Locator.Current.GetService<IDistributedTaskService>();

        private ICorporateTaskService CorporateTaskService => Locator.Current.GetService<ICorporateTaskService>();

        private CorporateTaskVm _taskDetail = new CorporateTaskVm();
        public CorporateTaskVm TaskDetail
        {
            get => _taskDetail;
            set
            {
                _taskDetail = value;
                OnPropertyChanged(nameof(TaskDetail));
                // The title only ever changes to the quick-task text; a later non-quick value does
                // not switch it back.
                if (value?.IsQuickTask == true) TaskTypeTitle = AppStrings.CorporateQuickTask;
            }
        }

        private string _taskTypeTitle = AppStrings.CorporateTask;
        public string TaskTypeTitle
        {
            get => _taskTypeTitle;
            set
            {
                _taskTypeTitle = value;
                OnPropertyChanged(nameof(TaskTypeTitle));
            }
        }

        private ObservableCollection<DistributedTaskVm> assignees;


        public ObservableCollection<DistributedTaskVm> Assignees
        {
            get => assignees;
            set
            {
                assignees = value;
                OnPropertyChanged(nameof(Assignees));
            }
        }

        /// <summary>
        /// Each get builds a new LockedCommand around ItemSelected.
        /// </summary>
        public ICommand ItemSelectedCommand =>
            new LockedCommand(ItemSelected);

        public CorporateTaskAssigneeViewModel()
        {
            BackPageTitle = AppStrings.Summary;
        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            AddApiStateListenerToService(DistributedTaskService);
            if (navigationData is CorporateTaskVm corporateTask)
            {
                // A copy of the passed task becomes TaskDetail, and its Id keys both
                // subscriptions. Other navigation data leaves the default empty TaskDetail and
                // creates no subscriptions.
                TaskDetail = corporateTask.Copy();
                SubscribeOnList<DistributedTask, DistributedTaskVm>(DistributedTaskService, OnDistributedTasksChanged, DistributedTaskService.DistributedTasksByParentTaskId, false, TaskDetail.Id);
                Subscribe<CorporateTask, CorporateTaskVm>(CorporateTaskService, OnCorporateTaskChanged, TaskDetail.Id);
            }
        }

        private void OnCorporateTaskChanged(CorporateTaskVm newdata)
        {
            // Replaces TaskDetail outright, which runs the title check again.
            TaskDetail = newdata;
        }

        private void OnDistributedTasksChanged(IList<DistributedTaskVm> newdata)
        {
            // Runs on the main thread because Assignees is a bound collection. The first delivery
            // creates it, and later ones are merged so the existing instance stays in place.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (Assignees == null)
                    Assignees = new ObservableCollection<DistributedTaskVm>(newdata);
                else
                    Assignees.Merge(newdata);
                IsDataAvailable = Assignees.Any();
            });
        }

        public override async Task LoadData()
        {
            await base.LoadData();
            await CorporateTaskService.SynchronizeAsync(TaskDetail?.Id);
            await DistributedTaskService.SynchronizeDistributedTasks(TaskDetail?.Id);
        }


        /// <summary>
        /// Taps whose item is not a DistributedTaskVm are ignored. The detail page opens in report
        /// mode and gets this page's reload and delete callbacks.
        /// </summary>
        private async void ItemSelected(object param)
        {
            if (param is ItemTappedEventArgs tapEvent && tapEvent.ItemData is DistributedTaskVm task)
            {
                await NavigationService.OpenAsync<DistributedTaskDetailViewModel>(task.Id, x =>
                {
                    x.IsViewAsReport = true;
                    x.BackPageTitle = AppStrings.Assignees;
                    x.OnTaskUpdated = OnReloadData;
                    x.OnTaskDeleted = OnTaskDeleted;
                });
            }
        }

        /// <summary>
        /// Public hook assigned by callers; it is passed on as is, so the detail page gets null if
        /// it was never set.
        /// </summary>
        public Action OnReloadData;

        /// <summary>
        /// The entry is looked up by id before dispatching. If there is no match, Remove gets null
        /// and the list stays the same. Removing the last entry closes this page.
        /// </summary>
        private void OnTaskDeleted(string taskId)
        {
            var quickTask = Assignees.FirstOrDefault(x => Equals(x?.Id, taskId));
            Device.BeginInvokeOnMainThread(async () =>
            {
                Assignees.Remove(quickTask);
                if (Assignees.Count == 0)
                    await NavigationService.CloseAsync(this);
            });
        }
    }
}
