/*
 * Drives the task form's pickers for support group, description, distribution departments, role
 * and due date. Each picker opens a modal through NavigationService, sets it up in an init
 * callback, and writes the chosen value back onto CorporateTask from an OnCloseCallback.
 * InitDistributionDepartments seeds DistributionDepartments, and LoadRoles then narrows the
 * offered roles to those shared by every department. Choosing a role may rewrite or revalidate
 * existing subtasks before the role is assigned.
 */
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Syncfusion.DataSource.Extensions;
using Xamarin.Forms;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Resources;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Popups.Selectors;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider;
using ZennoVex.ViewModels.Popups.DateSelector;

namespace ZennoVex.ViewModels.Tasks.CreateEdit
{
    public partial class CreateTaskViewModel : CachingBaseViewModel
    {
        #region -- Private helpers --

        private async Task SelectSupportGroup()
        {
            // While settings are deactivated the picker does nothing.
            if (IsSettingsDeactivated)
            {
                return;
            }
            // The provider ignores its search arguments and always loads the full group list; the
            // choice comes back through OnSupportGroupSelected.
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(
                new SimpleLocalSearchDataProvider(async args => await LoadSupportGroups(), null),
                initVm =>
                {
                    initVm.BarTitle = AppStrings.SupportGroup;
                    initVm.OnCloseCallback = OnSupportGroupSelected;
                    initVm.EmptyListPlaceholder = AppStrings.NoDataFound;
                }
            );
        }

        private void OnSupportGroupSelected(object param)
        {
            // Any result other than a SupportGroupVm leaves the current support group unchanged.
            if (param is not SupportGroupVm data)
                return;

            CorporateTask.SupportGroup = data;
        }

        private async Task<IList<SupportGroupVm>> LoadSupportGroups()
        {
            return await GetSupportGroups();
        }

        private async Task EditDescription()
        {
            // The editor starts from the current description; the close callback is attached only
            // after the modal has opened.
            var editor = await NavigationService.OpenModalAsync<EditDescriptionViewModel>(Description);
            editor.OnCloseCallback += o =>
            {
                // A null result keeps the old text; the assignment is dispatched to the main
                // thread and is not awaited.
                if (o != null)
                    Device.InvokeOnMainThreadAsync(() => Description = (string)o);
            };
        }

        private async Task InitDistributionDepartments()
        {
            // True only when every entry has a positive numeric Id; a null entry or null Id counts
            // as "0" and makes it false, an empty collection makes it true, and a non-numeric Id
            // throws FormatException.
            var anyDepartmentIsDistributed = CorporateTask.DistributionDepartments is not null && CorporateTask.DistributionDepartments.All(x => int.Parse(x?.Id ?? "0") > 0);
            // When departments are not all distributed and the role has a nonzero department, the
            // list is rebuilt from that department; otherwise it is reset to the single
            // _emptyDepartment entry, which replaces even a fully distributed list.
            if (!anyDepartmentIsDistributed && CorporateTask.AssignedRole?.Department is not null && CorporateTask.AssignedRole.Department.Id != 0)
            {
                CorporateTask.DistributionDepartments = new ObservableCollection<DistributionDepartmentVm>();
                var departments = await DistributionDepartmentService.GetAll();
                // Service ids are strings, so the role's numeric department id is compared in
                // string form; no match falls back to _emptyDepartment.
                var roleDepartment = departments.FirstOrDefault(x => x.Id == CorporateTask.AssignedRole.Department.Id.ToString());
                CorporateTask.DistributionDepartments.Add(roleDepartment != null ? Mapper.Map<DistributionDepartmentVm>(roleDepartment) : _emptyDepartment);
            }
            else
                CorporateTask.DistributionDepartments = new ObservableCollection<DistributionDepartmentVm> { _emptyDepartment };
            // Every department entry takes the view model's current deactivation flag.
            CorporateTask.DistributionDepartments.ForEach(x => { x.IsSettingsDeactivated = IsSettingsDeactivated; });
            OnPropertyChanged(nameof(IsDistributionDepartmentAvailable));
            OnPropertyChanged(nameof(IsDepartmentAddMoreEnabled));
        }

        private async void OnRoleSelectorItemSelected(object item)
        {
            if (item is not RoleLevelVm data)
                return;
            // Subtasks only need adjusting when some exist.
            if (CorporateTask?.SubTasks?.Count > 0)
            {
                // With Individual scope each subtask takes the new role; otherwise subtasks are
                // revalidated only when the level changes, with a missing level passed as 0.
                if (CorporateTask.DistributionScope == DistributionTypeVm.Individual)
                    SetSubTasksRole(data);
                else if (CorporateTask.AssignedRole?.LevelId != data.Level?.Id)
                    await ValidateSubtasks(data.Level?.Id ?? 0);
            }

            // Reuses the task's existing Level object when its id matches, instead of the one
            // carried by the selected role.
            if (_corporateTask.Level != null && _corporateTask.Level.Id == data.LevelId)
                data.Level = _corporateTask.Level;
            CorporateTask.AssignedRole = data;
            OnPropertyChanged(nameof(SaveBtnColor));
        }

        private void InitRolesSelector(CommonItemSelectorViewModel initVm)
        {
            initVm.AllowOfflineExecution = true;
            initVm.BarTitle = AppStrings.ChooseRole;
            initVm.OnCloseCallback = OnRoleSelected;
            initVm.EmptyListPlaceholder = AppStrings.NoRoles;

            // When any department has an empty Id, the selector subscribes to receiver roles by
            // level, taking the level from PredefinedLocation if set, else from the task.
            if (_corporateTask.DistributionDepartments.Any(x => string.IsNullOrEmpty(x.Id)))
            {
                if (PredefinedLocation != null)
                    initVm.SubscribeSelector<Services.App.Models.Common.Role, RoleLevelVm>(RoleService, RoleService.DistributedTaskReceiverRolesByLevelId, PredefinedLocation?.LevelId.ToString());
                else
                    initVm.SubscribeSelector<Services.App.Models.Common.Role, RoleLevelVm>(RoleService, RoleService.DistributedTaskReceiverRolesByLevelId, CorporateTask.Level?.Id.ToString());
            }
            OnPropertyChanged(nameof(IsDepartmentAddMoreEnabled));
        }

        private async Task<IList<RoleLevelVm>> LoadRoles()
        {
            // The level id comes from PredefinedLocation when set, otherwise from the task's
            // Level, and is null if that is missing.
            var roles = await RoleService.GetAllDistributedReceiverRoles(PredefinedLocation == null ? CorporateTask.Level?.Id.ToString() : PredefinedLocation?.LevelId.ToString());
            // Filtering happens only when there is at least one department and every one has an
            // Id.
            if (_corporateTask.DistributionDepartments.Any() && _corporateTask.DistributionDepartments.All(x => !string.IsNullOrEmpty(x.Id)))
            {
                // Each department becomes a list of its role ids; sorting does not change the
                // intersection found next.
                var departmentsRoles = CorporateTask.DistributionDepartments.Select(x => x.Roles.OrderBy(r => r.Name).Select(r => r.Id).ToList()).ToList();
                var departmentRolesIds = FindCommonRole(departmentsRoles);
                // Role ids are converted with ToLong before matching against the common department
                // role ids.
                roles = roles.Where(x => departmentRolesIds.Contains(x.Id.ToLong())).ToList();
            }

            return Mapper.Map<IList<RoleLevelVm>>(roles);
        }

        private List<T> FindCommonRole<T>(List<List<T>> sourcesList)
        {
            // Keeps items of the first list that occur in every list: for [[1,2,3],[2,3],[3,4]]
            // item 3 is counted 3 times and survives, giving [3]. An empty outer list throws on
            // First, which is why the caller checks Any first.
            return sourcesList.First().Where(x => sourcesList.Sum(y => y.Contains(x) ? 1 : 0) == sourcesList.Count()).ToList();
        }

        private async Task EditTaskDueDate()
        {
            // The candidate minimum falls back from StartDate to DistributionDate to today.
            var minDate = _corporateTask.StartDate ?? CorporateTask.DistributionDate ?? DateTime.Today;
            var optionsVm = await NavigationService.OpenModalAsync<DateSelectorViewModel>(null, initVm =>
                                {
                                    initVm.AllowOfflineExecution = true;
                                    // The no-due-date option needs all three conditions to hold.
                                    initVm.IsNoDueDateAvailible = IsNoDueDateAvailable
                                                                  && IsTaskToUser
                                                                  && UserProfileService.Settings.UserSettings.AbilityToSetNoDueDateForQuickTasks;
                                    initVm.InitSelectedDate(CorporateTask.DueDate);
                                    // The minimum date is the start date, or the distribution date when
                                    // there is none, but never earlier than today.
                                    initVm.MinDate = minDate >= DateTime.Today ? minDate : DateTime.Today;
                                    initVm.BarTitle = AppStrings.ChooseDueDate;
                                    initVm.SelectDateButtonTitle = AppStrings.SetDueDate;
                                    // Time selection is never offered for quick tasks.
                                    initVm.IsTimeDueAvailable = CorporateTask.IsTimeDueAvailable && !IsQuickTask;
                                    if (CorporateTask.DueTime.HasValue)
                                        initVm.DueTimeValue = CorporateTask.DueTime;
                                });
            // The modal returns a DateTime, a bool for no due date, or a list holding a date and
            // an optional time.
            optionsVm.OnCloseCallback = o =>
                                {
                                    if (o is DateTime td)
                                    {
                                        // SpecifyKind keeps the ticks and only relabels the kind,
                                        // so 10:00 local becomes 10:00 UTC.
                                        td = DateTime.SpecifyKind(td, DateTimeKind.Utc);
                                        CorporateTask.DueDate = td;
                                        // Pulls the start date back so it is never after the due
                                        // date; a null start date compares false and stays as it
                                        // is.
                                        if (CorporateTask.StartDate > CorporateTask.DueDate)
                                        {
                                            CorporateTask.StartDate = CorporateTask.DueDate;
                                        }
                                    }
                                    else if (o is bool isNoDueDate && isNoDueDate)
                                    {
                                        // Only true clears the date; false matches no branch and
                                        // changes nothing.
                                        CorporateTask.DueDate = null;
                                    }
                                    else if (o is List<DateTime?> date)
                                    {
                                        // Index 0 holds the date and must have a value; index 1
                                        // holds the optional time.
                                        var dueDate = date[0].Value;
                                        dueDate = DateTime.SpecifyKind(dueDate, DateTimeKind.Utc);
                                        CorporateTask.DueDate = dueDate;
                                        if (CorporateTask.StartDate > CorporateTask.DueDate)
                                        {
                                            CorporateTask.StartDate = CorporateTask.DueDate;
                                        }

                                        // When time dues are off, any existing DueTime is left
                                        // untouched.
                                        if (CorporateTask.IsTimeDueAvailable)
                                        {
                                            if (date[1] != null)
                                            {
                                                // Seconds are dropped, so 14:37:52 is stored as
                                                // 14:37:00.
                                                CorporateTask.DueTime = new TimeSpan(date[1].Value.Hour, date[1].Value.Minute, 0);
                                            }
                                            else
                                            {
                                                CorporateTask.DueTime = null;
                                            }
                                        }
                                    }
                                };
        }

        #endregion
    }
}
