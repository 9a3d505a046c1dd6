/*
 * View model for a distributed task that is tied to a store visit. It listens for updates to the
 * task and, once a visit is linked, for updates to that visit. Each change goes through
 * SetupStoreVisitPanel, which chooses between the panel for an existing visit and the panel for
 * creating a new one. Commands let the user conduct a visit now, schedule one through the create
 * page, or link one from a selector list; each path writes the visit to TaskDetail and then
 * refreshes the panel or reloads. The task can be completed only when its linked visit is
 * completed, and closing the visit summary can mark the task Complete or clear the link.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using ZennoVex.Helpers;
using ZennoVex.Providers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.ViewModels.Popups.Selectors;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider;
using ZennoVex.ViewModels.StoreVisits.CreateNew;
using ZennoVex.ViewModels.StoreVisits.Summary;
using ZennoVex.ViewModels.Tasks.DistributedTasks.DistributedTaskDetail;

namespace ZennoVex.ViewModels.Tasks.StoreVisitTask
{
    using ZennoVex.Models.Tasks.DistributedTasks;
    using ZennoVex.Models.Tasks.StoreVisitTasks;
    using Models.StoreVisits;
    using Services.App.Models;
    using Services.Api.Models.Common;
    using Services.Api.Models.Tasks.StoreVisitTasks;

    public class StoreVisitTaskViewModel : DistributedTaskDetailViewModel
    {
        /// <summary>
        /// Hides the base property with a typed view of it; this is null whenever the base detail
        /// is not a StoreVisitTaskItem.
        /// </summary>
        public new StoreVisitTaskItem TaskDetail => base.TaskDetail as StoreVisitTaskItem;

        /// <summary>
        /// The linked visit is read and written from background continuations, so access to the
        /// field is locked.
        /// </summary>
        private readonly object _linkedStoreVisitLocker = new object();

        private StoreVisitVm _linkedStoreVisit;
        public StoreVisitVm LinkedStoreVisit
        {
            get
            {
                lock (_linkedStoreVisitLocker)
                {
                    return _linkedStoreVisit;
                }
            }
            set
            {
                // The old id is read before the field is replaced so SubscribeStoreVisit can
                // compare ids; resubscribing and raising the change event happen outside the lock.
                var oldId = LinkedStoreVisit?.Id;
                lock (_linkedStoreVisitLocker)
                {
                    _linkedStoreVisit = value;
                }
                SubscribeStoreVisit(oldId, value?.Id);
                OnPropertyChanged(nameof(LinkedStoreVisit));
            }
        }

        /// <summary>
        /// Keeps at most one visit listener: the old listener is removed before the new one is
        /// created. Assigning a different instance with the same id keeps the current listener.
        /// </summary>
        private void SubscribeStoreVisit(string oldId, string newId)
        {
            if (!Equals(newId, oldId))
            {
                if (_storeVisitListener != null)
                {
                    Unsubscribe(StoreVisitService, _storeVisitListener);
                }

                _storeVisitListener = Subscribe<BaseStoreVisit, StoreVisitVm>(StoreVisitService, OnStoreVisitChanged, newId);
            }
        }

        private bool _canConductStoreVisit;
        public bool CanConductStoreVisit
        {
            get => _canConductStoreVisit;
            set
            {
                _canConductStoreVisit = value;
                OnPropertyChanged(nameof(CanConductStoreVisit));
            }
        }

        private bool _isCreateNewSVPanelVisible;
        public bool IsCreateNewSVPanelVisible
        {
            // The stored flag is combined with the permission each time it is read, so setting it
            // to true still reads false for a user without the permission.
            get => _isCreateNewSVPanelVisible && IsUserHaveEnoughPermissionsForUsingSVLogic;
            set
            {
                _isCreateNewSVPanelVisible = value;
                OnPropertyChanged(nameof(IsCreateNewSVPanelVisible));
            }
        }

        private bool _isExistSVPanelVisible;
        public bool IsExistSVPanelVisible
        {
            get => _isExistSVPanelVisible && IsUserHaveEnoughPermissionsForUsingSVLogic;
            set
            {
                _isExistSVPanelVisible = value;
                OnPropertyChanged(nameof(IsExistSVPanelVisible));
            }
        }

        /// <summary>
        /// Asks PermissionService again on every read; nothing is cached.
        /// </summary>
        public bool IsUserHaveEnoughPermissionsForUsingSVLogic => PermissionService.HasUT1800Permission();

        /// <summary>
        /// Each read of these properties builds a new LockedCommand around the handler.
        /// </summary>
        public ICommand ConductStoreVisitCommand => new LockedCommand(ConductStoreVisit);
        public ICommand ScheduleStoreVisitCommand => new LockedCommand(ScheduleStoreVisit);
        public ICommand OpenCreatedSVListCommand => new LockedCommand(OpenCreatedSVList);
        public ICommand AddLinkForNewSVCommand => new LockedCommand(AddLinkForNewSV);
        public ICommand OpenStoreVisitDetailsCommand => new LockedCommand(OpenStoreVisitDetails);

        /// <summary>
        /// Listener for the currently linked visit; it is replaced only by SubscribeStoreVisit.
        /// </summary>
        private IDataChangeListener _storeVisitListener;

        protected override void SubscribeOnTaskUpdates()
        {
            // With no task id there is nothing to subscribe to, so no task updates arrive.
            if (CurrentTaskId != null)
            {
                Subscribe<DistributedTask, StoreVisitTaskItem>(DistributedTaskService, OnStoreVisitTaskChanged, CurrentTaskId);
            }
        }

        private void OnStoreVisitTaskChanged(StoreVisitTaskItem newdata)
        {
            // The base handler runs first so that TaskDetail is current before the location and
            // panel are derived from it; a null or empty location name leaves Location unchanged.
            OnDistributedTaskChanged(newdata);
            if (!string.IsNullOrEmpty(TaskDetail?.StoreVisitLocation?.Name))
            {
                Location = TaskDetail.StoreVisitLocation.Name;
            }
            SetupStoreVisitPanel();
        }

        protected override async Task SynchronizeTask()
        {
            await DistributedTaskService.SynchronizeStoreVisitTaskAsync(CurrentTaskId);
        }


        protected override bool TaskCanBeCompleted()
        {
            // Besides the base rules, the linked visit must be Completed; with no linked visit the
            // status is null and the result is false.
            if (!base.TaskCanBeCompleted()) return false;
            return TaskDetail.StoreVisit?.Status == UiStoreVisitStatus.Completed;
        }

        private void SetupStoreVisitPanel()
        {
            // Linked case: assigning LinkedStoreVisit also switches the visit subscription, and
            // only the existing-visit panel is shown.
            if (TaskDetail?.StoreVisit != null)
            {
                LinkedStoreVisit = TaskDetail.StoreVisit;
                IsExistSVPanelVisible = true;
                IsCreateNewSVPanelVisible = false;
            }
            else
            {
                // Conducting is allowed when the receiver and conductor level ids are equal, for
                // example 3 and 3 gives true and 3 and 5 gives false; two nulls also count as
                // equal.
                CanConductStoreVisit = TaskDetail?.StoreVisitReceiverLevelId == TaskDetail?.StoreVisitConductorLevelId;
                // The create panel appears only while the task is NotComplete.
                IsCreateNewSVPanelVisible = TaskDetail?.Status == DistributedTaskStatusVm.NotComplete;
                IsExistSVPanelVisible = false;
            }
        }

        private void OnStoreVisitChanged(StoreVisitVm newdata)
        {
            if (TaskDetail != null && newdata != null)
            {
                // A visit that goes from Completed back to InProgress reopens the task locally;
                // the status change is started and not awaited.
                if (TaskDetail.StoreVisit?.Status == UiStoreVisitStatus.Completed && newdata.Status == UiStoreVisitStatus.InProgress)
                {
                    _ = DistributedTaskService.ChangeStatusLocal(TaskDetail.Id, DistributedTaskStatus.NotComplete);
                }

                TaskDetail.StoreVisit = newdata;
                // This callback may run off the main thread, so panel setup, which sets bound
                // properties, is queued to it.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(SetupStoreVisitPanel);
                // CanBeCompleted depends on the visit status through TaskCanBeCompleted, so it is
                // raised after every visit change.
                OnPropertyChanged(nameof(CanBeCompleted));
            }
        }

        private async Task ConductStoreVisit()
        {
            try
            {
                IsBusy = true;
                var response = await TaskModule.ConductStoreVisitTask(CurrentTaskId, System.Threading.CancellationToken.None);
                // A null response or an id of zero or less leaves everything unchanged. Order
                // matters below: the panel setup sets LinkedStoreVisit, and OpenStoreVisitDetails
                // returns early without it.
                if (response?.Id > 0)
                {
                    TaskDetail.StoreVisit = Mapper.Map<StoreVisit, StoreVisitVm>(await StoreVisitService.SynchronizeAsync(response.Id.ToString()));
                    await DistributedTaskService.Insert(Mapper.Map<StoreVisitTaskItem, DistributedTask>(TaskDetail));
                    SetupStoreVisitPanel();
                    await OpenStoreVisitDetails();
                }
            }
            finally
            {
                // Cleared in finally so the busy state ends even when the call or synchronization
                // throws.
                IsBusy = false;
            }
        }

        private async Task ScheduleStoreVisit()
        {
            // The create page is prefilled from the task; its dates are bounded by the task start
            // and due dates, which fall back to today and DateTime.MaxValue.
            await NavigationService.OpenAsync<CreateStoreVisitViewModel>(null, vm =>
            {
                vm.IsPrivateVisit = TaskDetail?.IsPrivateVisit ?? false;
                vm.IsSelfVisit = TaskDetail?.IsSelfVisit ?? false;
                vm.SelectLocationForSVTask(TaskDetail?.StoreVisitLocation);
                vm.SelectSVTypeForSVTask(TaskDetail?.StoreVisitType);
                vm.IsNewSVForSVTask = true;
                vm.MinDate = TaskDetail?.StartDate ?? System.DateTime.Today;
                vm.MaxDate = TaskDetail?.DueDate ?? System.DateTime.MaxValue;
                vm.OnCreated = (StoreVisit storeVisit, bool shouldOpened) =>
                {
                    // OnCreated does not wait for this work; it is queued to the main thread, since
                    // it sets IsBusy, the panel and navigates.
                    Xamarin.Forms.Device.InvokeOnMainThreadAsync(async () =>
                    {
                        System.Console.WriteLine("OnCreated started");

                        try
                        {
                            IsBusy = true;

                            // When linking fails, only an error toast is shown and the panel stays
                            // as it was.
                            if (await DistributedTaskService.LinkStoreVisit(TaskDetail?.Id, storeVisit))
                            {
                                if (TaskDetail != null)
                                {
                                    TaskDetail.StoreVisit = Mapper.Map<StoreVisit, StoreVisitVm>(storeVisit);
                                    SetupStoreVisitPanel();
                                }

                                // The create page decides through shouldOpened whether the summary
                                // opens next.
                                if (shouldOpened)
                                {
                                    await OpenStoreVisitDetails();
                                }
                            }
                            else
                            {
                                AppStrings.Error.ToToast();
                            }
                        }
                        finally
                        {
                            IsBusy = false;
                        }
                    });
                };
            });
        }

        private async Task OpenCreatedSVList()
        {
            await OpenListOfStoreVisits();
        }

        private async Task AddLinkForNewSV()
        {
            // Confirms first, because linking another visit replaces the current link.
            if (await UserDialogs.Instance.ConfirmAsync(AppStrings.ByLinkingSVYouWillUnlink, AppStrings.AreYouSure, AppStrings.Ok, AppStrings.Cancel))
            {
                await OpenListOfStoreVisits();
            }
        }


        private async Task OpenListOfStoreVisits()
        {
            // The selector filters the list locally; LoadLinkSVs supplies the items and
            // OnStoreVisitSelected handles the choice.
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(new SimpleLocalSearchDataProvider(LoadLinkSVs),
                initVm =>
                {
                    initVm.BarTitle = AppStrings.LinkStoreVisit;
                    initVm.OnUpdateCallback = OnStoreVisitSelected;
                    initVm.EmptyListPlaceholder = AppStrings.NoDataFound;
                });
        }

        private async Task<System.Collections.Generic.IEnumerable<Popups.Selectors.Models.INameDataVm>> LoadLinkSVs(params object[] apiCallParams)
        {
            // Fetches the candidate visits for this task and maps them to StoreVisitVm so the
            // selector can show them; apiCallParams is not used.
            var result = await TaskModule.GetStoreVisitList(TaskDetail?.Id, System.Threading.CancellationToken.None);
            return Mapper.Map<System.Collections.Generic.IList<StoreVisit>, System.Collections.Generic.IList<StoreVisitVm>>(result);
        }

        private async Task<bool> OnStoreVisitSelected(object sv)
        {
            // Items that are not StoreVisitVm are ignored and return false. Returns true only
            // after the error alert for a failed link.
            if (sv is StoreVisitVm storeVisitVm)
            {
                if (await DistributedTaskService.LinkStoreVisit(TaskDetail?.Id, Mapper.Map<StoreVisit>(storeVisitVm)))
                {
                    ReloadData();
                }
                else
                {
                    await UserDialogs.Instance.AlertAsync(AppStrings.Error, AppStrings.OK);
                    return true;
                }
            }
            return false;
        }

        private async Task OpenStoreVisitDetails()
        {
            System.Console.WriteLine("OpenStoreVisitDetails check");
            if (LinkedStoreVisit == null)
            {
                return;
            }
            System.Console.WriteLine("OpenStoreVisitDetails started");

            // The summary page opens with the visit id, and its title comes from the visit's form
            // name.
            var customContext = await NavigationService.OpenAsync<StoreVisitSummaryViewModel>(LinkedStoreVisit.Id, targetVm =>
            {
                targetVm.Title = LinkedStoreVisit.CustomFormName;
                targetVm.BackPageTitle = AppStrings.Task;
            });

            if (customContext != null)
            {
                // Routes the summary page's updates back to this task when it reports changes.
                customContext.OnUpdated = OnCustomFormsClosed;
            }
            System.Console.WriteLine("OpenStoreVisitDetails finished");
        }

        private async Task OnCustomFormsClosed(StoreVisitVm obj)
        {
            if (TaskDetail == null)
            {
                return;
            }

            // A null visit means the visit no longer applies: the link is cleared, the task is
            // saved locally and the create panel returns.
            if (obj == null)
            {
                TaskDetail.StoreVisit = null;
                // Maps through DistributedTaskVm because TaskDetail is a StoreVisitTaskItem.
                await DistributedTaskService.Insert(Mapper.Map<DistributedTaskVm, DistributedTask>(TaskDetail));
                SetupStoreVisitPanel();
            }
            else
            {
                if (TaskDetail.StoreVisit == null)
                {
                    TaskDetail.StoreVisit = obj;
                }
                else
                {
                    // When a visit is already linked, only its status is copied, so the rest of
                    // the local visit is kept.
                    TaskDetail.StoreVisit.Status = obj.Status;
                }

                // A completed visit marks the task Complete locally unless it already is.
                if (obj.Status == UiStoreVisitStatus.Completed && TaskDetail.Status != DistributedTaskStatusVm.Complete)
                {
                    await DistributedTaskService.ChangeStatusLocal(TaskDetail.Id, DistributedTaskStatus.Complete);
                }

                ReloadData();
            }
        }
    }
}
