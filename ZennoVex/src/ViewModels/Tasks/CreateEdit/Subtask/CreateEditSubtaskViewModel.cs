/*
 * Backs a screen that creates or edits one subtask: the SubtaskVm passed to Initialize is held in
 * SubtaskData, and every editor writes straight into it. Commands open modal pickers for the start
 * date, end date, role, estimated work effort and description, and each picker's close callback
 * copies the chosen value back into SubtaskData. Role choices come from the role service, narrowed
 * to the roles shared by every distribution department of CorporateTask. Save checks that a role
 * and a title are set, then closes the screen with SubtaskData as the result. Level must be set
 * before roles load, since LoadRoles reads Level.Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Models.Tasks.Requirements;
using ZennoVex.Models.Tasks.Subtasks;
using ZennoVex.Providers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Popups.DateSelector;
using ZennoVex.ViewModels.Popups.Selectors;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using ZennoVex.ViewModels.Tasks.TaskDetails.WorkEffort;

using Splat;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.ViewModels.Tasks.CreateEdit.Subtask
{
    public class CreateEditSubtaskViewModel : CachingBaseViewModel
    {
        #region Services

        /// <summary>
        /// Resolved from the Splat locator on every access rather than stored in a field.
        /// </summary>
        private IRoleService RoleService => Locator.Current.GetService<IRoleService>();

        #endregion

        #region fields

        private bool _isSettingsDeactivated;
        private bool _isEditMode;
        private bool _isPriorityPopupVisible;
        private bool _isRecurringTask;
        private bool _isRoleSelectorEnabled;

        private SubtaskVm _subtaskData = new SubtaskVm();

        private IList<PriorityDescriptionVm> _priorities = new List<PriorityDescriptionVm>();

        #endregion

        #region Properties

        /// <summary>
        /// The setter also raises Title and Role because both properties read through SubtaskData
        /// and would otherwise show stale values after a new subtask is assigned.
        /// </summary>
        public SubtaskVm SubtaskData
        {
            get => _subtaskData;
            set
            {
                _subtaskData = value;
                OnPropertyChanged(nameof(SubtaskData));
                OnPropertyChanged(nameof(Title));
                OnPropertyChanged(nameof(Role));
            }
        }

        /// <summary>
        /// Also raises IsRoleSelectorEnabled, whose getter depends on this flag.
        /// </summary>
        public bool IsSettingsDeactivated
        {
            get => _isSettingsDeactivated;
            set
            {
                _isSettingsDeactivated = value;
                OnPropertyChanged(nameof(IsSettingsDeactivated));
                OnPropertyChanged(nameof(IsRoleSelectorEnabled));
            }
        }

        public bool IsEditMode
        {
            get => _isEditMode;
            set
            {
                _isEditMode = value;
                OnPropertyChanged(nameof(IsEditMode));
                OnPropertyChanged(nameof(SaveBtnText));
            }
        }

        public RoleVm Role
        {
            // With no role set, a new placeholder named "--" is returned for display only; it is
            // never written into SubtaskData, so Save still sees a null role.
            get => SubtaskData?.Role != null ? SubtaskData?.Role : new RoleVm { Name = "--" };
            set
            {
                if (SubtaskData != null)
                {
                    SubtaskData.Role = value;
                    OnPropertyChanged(nameof(Role));
                    // SaveBtnColor is re-raised because save availability depends on the role and
                    // the title.
                    OnPropertyChanged(nameof(SaveBtnColor));
                }
            }
        }

        public string Title
        {
            get => SubtaskData?.Title;
            set
            {
                if (SubtaskData != null)
                {
                    SubtaskData.Title = value;
                    OnPropertyChanged(nameof(Title));
                    OnPropertyChanged(nameof(SaveBtnColor));
                }
            }
        }

        public PriorityVm Priority
        {
            get => SubtaskData.Priority;
            set
            {
                if (SubtaskData != null)
                {
                    SubtaskData.Priority = value;
                    OnPropertyChanged(nameof(Priority));
                    // Choosing a priority also closes the priority popup.
                    IsPriorityPopupVisible = false;
                }
            }
        }

        public bool IsPriorityPopupVisible
        {
            get => _isPriorityPopupVisible;
            set
            {
                // The popover flag receives the new popup state.
                IsPopoverVisible = value;
                _isPriorityPopupVisible = value;
                OnPropertyChanged(nameof(IsPriorityPopupVisible));
            }
        }

        public IList<PriorityDescriptionVm> Priorities
        {
            get => _priorities;
            set
            {
                _priorities = value;
                OnPropertyChanged(nameof(Priorities));
            }
        }

        /// <summary>
        /// Recomputed from IsEditMode, whose setter raises this property.
        /// </summary>
        public override string SaveBtnText => IsEditMode ? AppStrings.Save : AppStrings.Create;

        public bool IsRecurringTask
        {
            get => _isRecurringTask;
            set
            {
                _isRecurringTask = value;
                OnPropertyChanged(nameof(IsRecurringTask));
            }
        }

        public LevelVm Level { get; set; }

        public bool IsRoleSelectorEnabled
        {
            // Both conditions must hold. For example, a stored value of true with
            // IsSettingsDeactivated true yields false.
            get => _isRoleSelectorEnabled && IsSettingsDeactivated == false;
            set
            {
                _isRoleSelectorEnabled = value;
                OnPropertyChanged(nameof(IsRoleSelectorEnabled));
            }
        }

        public bool IsDatesLocked { get; set; }

        public override bool IsDataAvailable => true;

        /// <summary>
        /// True only when settings are deactivated and the task is recurring.
        /// </summary>
        public bool IsPriorityTagDeactivated => IsSettingsDeactivated && IsRecurringTask;

        public CorporateTaskVm CorporateTask { get; set; }
        #endregion

        /// <summary>
        /// Each get builds a new LockedCommand around the handler.
        /// </summary>
        public ICommand SelectStartDateCommand => new LockedCommand(StartDate);

        public ICommand SelectEndDateCommand => new LockedCommand(SelectEndDate);

        public ICommand ShowPriorityPopupCommand => new LockedCommand(ShowPriorityPopup);

        public ICommand SelectRoleCommand => new LockedCommand(SelectRole);

        public ICommand SelectEstimatedWorkEffortCommand => new LockedCommand(SelectEstimatedWorkEffort);

        public ICommand EditDescriptionCommand => new LockedCommand(EditDescription);

        #region Constructor

        public CreateEditSubtaskViewModel()
        {

        }
        #endregion

        #region Public Methods

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            // Any other navigation data leaves the default empty SubtaskVm and the bar title
            // unchanged.
            if (navigationData is SubtaskVm subtaskVm)
            {
                SubtaskData = subtaskVm;
                // Reads IsEditMode as it is at this moment, so it must be set before Initialize
                // runs for the edit title to appear.
                BarTitle = IsEditMode ? AppStrings.EditSubtask : AppStrings.NewSubtask;
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            CorporateTask = null;
        }

        public override async Task<bool> HandleClose()
        {
            // ConfirmAsync returns true when the user picks Yes, and the result is negated, so Yes
            // returns false and No returns true.
            return !await UserDialogs.Instance.ConfirmAsync(
                    IsEditMode ? AppStrings.CancelSubTaskEditMessage : AppStrings.CancelSubTaskCreateMessage
                    , AppStrings.AreYouSure, AppStrings.Yes, AppStrings.No);
        }

        public override bool IsSaveBtnAvailable() => !string.IsNullOrEmpty(SubtaskData?.Title) || SubtaskData?.Role == null;

        /// <summary>
        /// Role is checked before title, so when both are missing only the role error toast is
        /// shown.
        /// </summary>
        public override async Task Save()
        {
            if (SubtaskData.Role == null)
            {
                StringHelper.ToToast(AppStrings.RoleRequiredError, ToastNotifier.ToastType.Error);
                return;
            }

            if (string.IsNullOrEmpty(SubtaskData.Title))
            {
                StringHelper.ToToast(AppStrings.TitleRequiredError, ToastNotifier.ToastType.Error);
                return;
            }

            // The edited SubtaskData is handed back as the close result.
            await NavigationService.CloseAsync(this, true, SubtaskData);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Returns silently when the selector is disabled, for example while settings are
        /// deactivated.
        /// </summary>
        private async Task SelectRole()
        {
            if (!IsRoleSelectorEnabled)
            {
                return;
            }

            // The selector pulls its items through LoadRoles and passes the chosen item to
            // OnRoleSelected when it closes.
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(
                new SimpleLocalSearchDataProvider(LoadRoles), vm =>
                {
                    vm.AllowOfflineExecution = true;
                    vm.BarTitle = AppStrings.ChooseRole;
                    vm.OnCloseCallback = OnRoleSelected;
                    vm.EmptyListPlaceholder = AppStrings.NoRoles;
                });
        }

        private async Task<IEnumerable<INameDataVm>> LoadRoles(params object[] apiCallParams)
        {
            var result = await RoleService.GetAllDistributedReceiverRoles(Level.Id.ToString());
            // An empty list from the service shows a toast and yields an empty list. Anything else
            // continues to the department filter.
            if (result != null && result.Count == 0)
            {
                StringHelper.ToToast(AppStrings.Error, ToastNotifier.ToastType.Info);
                return new List<RoleVm>();
            }

            // Filtering applies only when the corporate task has departments and every department
            // has a non-empty Id. Otherwise all roles from the service are mapped unchanged.
            if (CorporateTask?.DistributionDepartments != null &&
                CorporateTask.DistributionDepartments.Any())
            {
                var all = CorporateTask.DistributionDepartments.All(x => string.IsNullOrEmpty(x.Id) == false);
                if (all)
                {
                    // Each department becomes a list of its role ids. Ordering by name does not
                    // affect the intersection taken next.
                    var roles = CorporateTask.DistributionDepartments
                        .Select(x =>
                            x.Roles.OrderBy(r => r.Name).Select(r => r.Id).ToList())
                        .ToList();


                    // For example, departments with role ids [1,2,3] and [2,3,4] give [2,3], and
                    // only service roles whose Id converts through ToLong to 2 or 3 are kept.
                    var departmentRolesIds = FindCommonRole(roles);
                    result = result
                        .Where(x => departmentRolesIds.Contains(x.Id.ToLong()))
                        .ToList();
                }
            }

            // Converts the service models into RoleVm items for the selector.
            return Mapper.Map<IList<Services.App.Models.Common.Role>, IList<RoleVm>>(result);
        }

        /// <summary>
        /// Returns the items present in every list. Each distinct item is counted once per list
        /// containing it and kept only if that count equals the number of lists. For example,
        /// [1,2,2] and [2,5] give [2], and an empty input gives an empty result.
        /// </summary>
        private List<T> FindCommonRole<T>(IEnumerable<List<T>> Lists)
        {
            // Materialised so the per-item Sum and Count do not re-enumerate the source.
            var enumerable = Lists as List<T>[] ?? Lists.ToArray();
            return enumerable.SelectMany(x => x) // combine all lists into one
                .Distinct() // remove all duplicates
                .Where(x => enumerable.Sum(y => y.Contains(x) ? 1 : 0) == enumerable.Count()) // search for elements in all lists
                .ToList();
        }


        private async Task StartDate()
        {
            if (IsDatesLocked)
            {
                return;
            }

            // The start date has no lower bound, unlike the end date picker.
            var init = await NavigationService.OpenModalAsync<DateSelectorViewModel>(null, vm =>
            {
                vm.AllowOfflineExecution = true;
                vm.MinDate = DateTime.MinValue;
                vm.InitSelectedDate(SubtaskData.StartDate);
                vm.BarTitle = AppStrings.ChooseStartDate;
                vm.SelectDateButtonTitle = AppStrings.ChooseDate;
            });
            if (init != null)
            {
                // The callback is attached after the modal opens and runs when it closes.
                init.OnCloseCallback = param =>
                {
                    if (param is DateTime startDate)
                    {
                        SubtaskData.StartDate = startDate;
						// If the new start falls after an existing due date, the due date is moved
						// up to match, so the range stays ordered. For example, start 10th and due
						// 5th makes the due date the 10th. An empty due date stays empty.
						if ((SubtaskData.StartDate > SubtaskData.DueDate) && SubtaskData.DueDate != null)
                        {
                            SubtaskData.DueDate = SubtaskData.StartDate;
                        }
                    }
                };
            }
        }

        private async Task SelectEstimatedWorkEffort()
        {
            if (IsSettingsDeactivated)
            {
                return;
            }

            // The picker is seeded with the current estimate wrapped in a requirement object.
            var init = await NavigationService.OpenModalAsync<WorkEffortViewModel>(new WorkEffortNavigationData
            {
                RequirementVm = new ActualWorkEffortRequirementVm
                {
                    WorkEffort = SubtaskData.EstWorkEffort
                }
            }, vm => { vm.JustShouldReturnValue = true; });
            if (init != null)
            {
                // The result is applied through OnEstimatedWorkEffortSelected, and the title is
                // set on the returned instance after it opens.
                init.OnCloseCallback = OnEstimatedWorkEffortSelected;
                init.BarTitle = AppStrings.EstimatedWorkEffort;
            }
        }

        private async Task SelectEndDate()
        {
            if (IsDatesLocked)
            {
                return;
            }

            // The lower bound is the later of now and the start date. For example, a start date
            // three days ahead makes that date the minimum, while a past start date leaves it at
            // now.
            var minDate = DateTime.Now;

            if (SubtaskData.StartDate != null && SubtaskData.StartDate > minDate)
            {
                minDate = SubtaskData.StartDate.GetValueOrDefault();
            }

            var init = await NavigationService.OpenModalAsync<DateSelectorViewModel>(null, vm =>
            {
                vm.AllowOfflineExecution = true;
                // Floors the minimum at today.
                vm.MinDate = minDate >= DateTime.Today ? minDate : DateTime.Today;
                vm.InitSelectedDate(SubtaskData.DueDate);
                vm.BarTitle = AppStrings.ChooseEndDate;
                vm.SelectDateButtonTitle = AppStrings.ChooseDate;
            });
            if (init != null)
            {
                init.OnCloseCallback = param =>
                {
                    if (param is DateTime endDate)
                    {
                        SubtaskData.DueDate = endDate;
                    }
                };
            }
        }

        /// <summary>
        /// Null and non-RoleVm results are ignored, leaving the current role in place.
        /// </summary>
        private void OnRoleSelected(object item)
        {
            if (item != null)
            {
                if (item is RoleVm role)
                {
                    // Goes through the Role property so the role and save-button bindings refresh.
                    Role = role;
                }
            }
        }

        private void OnEstimatedWorkEffortSelected(object param)
        {
            // Only int results are stored. Any other value leaves the estimate unchanged.
            if (param is int value)
            {
                SubtaskData.EstWorkEffort = value;
            }
        }

        /// <summary>
        /// The popup is shown by setting the flag, and choosing a priority hides it again.
        /// </summary>
        private void ShowPriorityPopup()
        {
            IsPriorityPopupVisible = true;
        }

        private async Task EditDescription()
        {
            var init = await NavigationService.OpenModalAsync<EditDescriptionViewModel>(SubtaskData.Description);
            if (init != null)
            {
                // Added with += so any existing callback on the instance still runs. A null result
                // keeps the old description, and any other result is cast to string.
                init.OnCloseCallback += o => { if (o != null) SubtaskData.Description = (string)o; };
            }
        }
        #endregion
    }
}
