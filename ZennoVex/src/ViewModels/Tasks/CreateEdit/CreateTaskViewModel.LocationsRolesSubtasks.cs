/*
 * Manages the part of a corporate-task create/edit form that covers distribution locations, the
 * receiving role and level, subtasks and the recurring-settings summary. Pickers open as modal
 * selectors through NavigationService, and each passes its result back to an On…Selected or
 * On…Edited callback that writes into CorporateTask. Choosing a level resets the locations and
 * departments, then loads that level's roles, which can auto-assign a role through OnRolesChanged
 * and InitAssignedRole. Adding, editing or removing a subtask can widen the parent task's start
 * and due dates and recomputes its work effort from the subtasks' efforts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Acr.UserDialogs;
using Plugin.Permissions.Abstractions;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Popups.Selectors;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using Xamarin.Forms;
using Syncfusion.ListView.XForms;
using Syncfusion.DataSource.Extensions;
using ZennoVex.Models.Tasks;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Models.Common;
using ZennoVex.Resources;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Utilities.Permissions;
using ZennoVex.Services.App.Models.Tasks.TaskLists;
using ZennoVex.Models.Tasks.Subtasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Services;
using ZennoVex.Helpers;
using ZennoVex.ViewModels.Tasks.CreateEdit.RecurringSettings;
using ZennoVex.ViewModels.Tasks.CreateEdit.Subtask;

namespace ZennoVex.ViewModels.Tasks.CreateEdit
{
    public partial class CreateTaskViewModel : CachingBaseViewModel
    {
        /// <summary>
        /// Rebuilds CorporateTask.DistributionLocations for the current mode; levelId is only
        /// stored on a predefined location or used to enable the login-location fallback in the
        /// last branch.
        /// </summary>
        private void InvalidateLocations(long? levelId)
        {
            if (IsQuickTask && !PredefinedLocationId.HasValue && !_isSettingsDeactivated)
            {
                // Quick walk and store-visit tasks keep their location list as is, and this early
                // return also skips the IsSettingsDeactivated sync at the end.
                if (CorporateTask.IsQuickWalkTask || CorporateTask.IsStoreVisitTask)
                {
                    return;
                }

                CorporateTask.DistributionLocations = new ObservableCollection<LocationVm>
                {
                    Mapper.Map<Location, LocationVm>(UserProfileService.Profile?.LoginLocation)
                };
            }
            else if (PredefinedLocationId.HasValue)
            {
                // A predefined location becomes the only entry, carrying just its id, level and
                // lock flag; the full Location object is looked up separately from the cached
                // _locations.
                CorporateTask.DistributionLocations = new ObservableCollection<LocationVm>()
                {
                    new LocationVm()
                    {
                        Id = PredefinedLocationId.ToString(), 
                        LevelId = levelId, 
                        IsSettingsDeactivated = IsSettingsDeactivated
                    }
                };

                CorporateTask.Location =
                    _locations.FirstOrDefault(x => x.Id == PredefinedLocationId.ToString());
            }
            else if (!IsQuickTask && PermissionsService.HasFullDistributedTaskCreatorPermissions())
            {
                // The "All" placeholder is added only when the list is empty, so a selection the
                // user already made survives a level change.
                if (!CorporateTask.DistributionLocations.Any())
                {
                    CorporateTask.DistributionLocations = new ObservableCollection<LocationVm>
                    {
                        new LocationVm
                        {
                            Name = AppStrings.All, 
                            IsSettingsDeactivated = IsSettingsDeactivated
                        }
                    };
                }
            }
            else if (levelId.HasValue && !CorporateTask.IsQuickWalkTask && !CorporateTask.IsStoreVisitTask)
            {
                CorporateTask.DistributionLocations = new ObservableCollection<LocationVm>
                {
                    Mapper.Map<Location, LocationVm>(UserProfileService.Profile?.LoginLocation)
                };
            }
            
            // Every branch that does not return early ends here, so each location carries the
            // form's current lock state.
            CorporateTask.DistributionLocations.ForEach(x => x.IsSettingsDeactivated = IsSettingsDeactivated);
        }

        /// <summary>
        /// Deletes the selected location chip, and reopens the location picker once the last one is
        /// gone.
        /// </summary>
        private void LocationRemove()
        {
            CorporateTask.DistributionLocations.Remove(SelectedLocation);
            OnPropertyChanged("SaveBtnColor");
            
            if(CorporateTask.DistributionLocations.Count <= 0)
                SelectLocations();

        }

        /// <summary>
        /// Opens the multi-select location picker, pre-seeded with the current selection; nothing
        /// opens when settings are locked.
        /// </summary>
        private async void SelectLocations()
        {
            if (IsSettingsDeactivated)
                return;
            
            CloseKeyboard();

            // With a null AssignedRole the lifted comparison is false, so the alert appears only
            // for a role whose Id is zero or negative.
            if (CorporateTask.AssignedRole?.Id <= 0)
            {
                await UserDialogs.Instance.AlertAsync(AppStrings.ToAddLocationForThisTaskRoleRequired, 
                    AppStrings.RoleRequired, AppStrings.OK);
                return;
            }
            
            // The extra "All" entry is offered only to non-quick tasks whose user has full
            // distributed-task creator permissions, matching the placeholder that
            // InvalidateLocations sets up.
            await NavigationService.OpenModalAsync<MultipleItemsSelectorViewModel>(
                new SimpleLocalSearchMultiDataProvider(
                    async args => await Task.Run(() => Locations),
                    PermissionsService.HasFullDistributedTaskCreatorPermissions() && !IsQuickTask
                        ? new LocationVm { Name = AppStrings.All }
                        : null)
                {
                    SelectedValues = CorporateTask.DistributionLocations
                },
                initVm =>
                {
                    initVm.AllowOfflineExecution = true;
                    initVm.ErrorMessage = AppStrings.LocationError;
                    initVm.BarTitle = AppStrings.Locations;
                    initVm.OnCloseCallback = OnLocationsSelected;
                    initVm.EmptyListPlaceholder = AppStrings.NoLocations;
                    initVm.ClearOnDefault = true;
                    initVm.SaveBtnText = AppStrings.Save;
                });
        }

        /// <summary>
        /// Replaces the location list with the picker's result; anything that is not a LocationVm
        /// is dropped by OfType, and a null result leaves the list unchanged.
        /// </summary>
        private void OnLocationsSelected(object item)
        {
            if (item != null)
            {
                if (item is IEnumerable<INameDataVm> items)
                {
                    CorporateTask.DistributionLocations = new ObservableCollection<LocationVm>(items.OfType<LocationVm>());
                }
            }
            
            // Raised on every close, including a cancel, so the save button colour is always
            // recomputed.
            OnPropertyChanged("SaveBtnColor");
        }

        #region ------Private Helpers------
        /// <summary>
        /// Keeps at most one role subscription alive by dropping the previous listener before
        /// creating a new one.
        /// </summary>
        private void SubscribeOnRoles()
        {
            if (_rolesListener != null)
            {
                Unsubscribe(RoleService, _rolesListener);
                _rolesListener = null;
            }

            if (PredefinedLocation != null)
            {
                // With a predefined location, only receiver roles for that location's level are
                // listened to; otherwise all distributed receiver roles are.
                _rolesListener = SubscribeOnList<Role, RoleLevelVm>(RoleService, OnRolesChanged,
                    RoleService.DistributedTaskReceiverRolesByLevelId,
                    false,
                    new[] { PredefinedLocation?.LevelId.ToString() });
            }
            else
            {
                _rolesListener = SubscribeOnList<Role, RoleLevelVm>(RoleService, OnRolesChanged, RoleService.DistributedTaskReceiverRoles);
            }
        }
        #endregion

        /// <summary>
        /// Assigns the role and derives the task's level from it; a null role leaves everything
        /// unchanged.
        /// </summary>
        public async Task InitAssignedRole(RoleVm role)
        {
            if (role == null)
            {
                return;
            }

            var levels = await SynchronizeLevels();
            var assignedRole = Mapper.Map<RoleVm, RoleLevelVm>(role);
            // The level is matched by id against a fresh level list, so it is null if the role's
            // LevelId is not among the receiver levels.
            assignedRole.Level = levels.FirstOrDefault(x => x.Id == role.LevelId);

            _corporateTask.AssignedRole = assignedRole;
            // Department availability depends on the level, so it is recomputed after the level
            // changes.
            _corporateTask.Level = assignedRole.Level;
            CheckDistributionDepartmentAvailability();
        }

        #region ------Private Helpers------
        /// <summary>
        /// Opens the single-choice level picker; levels are reloaded from RoleService each time the
        /// provider is queried.
        /// </summary>
        private async Task SelectLevel()
        {
            if (IsSettingsDeactivated)
                return;

            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(
                new SimpleLocalSearchDataProvider(async args => await SynchronizeLevels()),
                initVm =>
                {
                    initVm.AllowOfflineExecution = true;
                    initVm.BarTitle = AppStrings.ChooseLevel;
                    initVm.OnCloseCallback = OnLevelSelected;
                    initVm.EmptyListPlaceholder = AppStrings.None;
                });
        }
        /// <summary>
        /// Applies a chosen level, and the order of steps matters here: SynchronizeRoles reads
        /// _corporateTask.Level, so the level must be set before roles are fetched.
        /// </summary>
        private async void OnLevelSelected(object item) 
        {
            if (item != null)
            {
                if (item is LevelVm level)
                {
                    InvalidateLocations(level.Id);
                    CorporateTask.Level = level;
                    // SynchronizeRoles also calls OnRolesChanged, which may auto-assign a role
                    // when none is set yet.
                    var role = (await SynchronizeRoles()).FirstOrDefault();

                    // A role already on this level is kept; otherwise the first role of the new
                    // level replaces it, or null if the level has no roles.
                    if (CorporateTask.AssignedRole?.Level?.Id != level.Id)
                    {
                        CorporateTask.AssignedRole = role;
                    }

                    // Departments belong to a level, so the list is reset to the single empty
                    // placeholder.
                    _corporateTask.DistributionDepartments = new ObservableCollection<DistributionDepartmentVm>()
                    {
                        _emptyDepartment
                    };

                    OnPropertyChanged("IsDepartmentAddMoreEnabled");
                    CheckDistributionDepartmentAvailability();
                }
            }
        }

        /// <summary>
        /// Opens the role picker, listing roles of the task's current level only; with no level the
        /// list is empty.
        /// </summary>
        private async Task SelectRole()
        {
            if (IsSettingsDeactivated)
                return;

            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(
                new SimpleLocalSearchDataProvider(
                    async args => await SynchronizeRoles()),
                initVm =>
                {
                    initVm.AllowOfflineExecution = true;
                    initVm.BarTitle = AppStrings.ChooseRole;
                    initVm.OnCloseCallback = OnRoleSelected;
                    initVm.EmptyListPlaceholder = AppStrings.NoRoles;
                });
        }

        /// <summary>
        /// Accepts only a RoleVm result and hands it to InitAssignedRole; other objects and null
        /// are ignored.
        /// </summary>
        public async void OnRoleSelected(object item)
        {
            if (item != null)
            {
                if (item is RoleVm role)
                {
                    await InitAssignedRole(role);
                }
            }
        }

        
        /// <summary>
        /// Departments are offered only when the task is not addressed to a user, the user setting
        /// enables them and the chosen level allows them.
        /// </summary>
        private void CheckDistributionDepartmentAvailability()
        {
            IsDistributionDepartmentAvailable =
                !IsTaskToUser
                && UserProfileService.Settings.UserSettings.DistributionDepartmentsEnabled
                && CorporateTask?.Level?.CanHaveDepartments == true;
        }

        private async Task<IList<LevelVm>> SynchronizeLevels()
        {
            var levels = await RoleService.GetAllDistributedReceiverLevels();
            return Mapper.Map<IList<Level>, IList<LevelVm>>(levels);
        }

        /// <summary>
        /// Returns an empty list without notifying OnRolesChanged when no level is chosen;
        /// otherwise it loads and maps that level's receiver roles and notifies before returning
        /// them.
        /// </summary>
        private async Task<IList<RoleLevelVm>> SynchronizeRoles()
        {
            var level = _corporateTask?.Level;

            if (level == null)
            {
                return new List<RoleLevelVm>();
            }

            var roles = Mapper.Map<IList<Services.App.Models.Common.Role>, IList<RoleLevelVm>>(
                await RoleService.GetAllDistributedReceiverRoles(level.Id.ToIdString()));
            
            OnRolesChanged(roles);
            return roles;
        }

        /// <summary>
        /// Auto-fills level and role only while no role is assigned and the form is editable, so a
        /// user's own choice is never overwritten here.
        /// </summary>
        private void OnRolesChanged(IList<RoleLevelVm> roles)
        {
            if (CorporateTask.AssignedRole == null && !IsSettingsDeactivated)
            {
                if (CorporateTask.Level == null)
                {
                    // Collects each distinct level that appears among the roles, keeping the first
                    // occurrence per level id.
                    List<LevelVm> topLevels = EnumExtensions.DistinctBy(roles
                        .Select(x => x.Level), l => l.Id) // first get the level list from roles, take out the duplcates
                        .ToList(); // bring it back to list view model

                    List<LevelVm> filteredLevels = new List<LevelVm>();

                    foreach (var levelVm in topLevels)
                    {
                        // Keeps only leaf levels, those that no other collected level names as
                        // parent. For example, with levels 1 and 2 where 2 has ParentId 1, only
                        // level 2 is kept.
                        if (!topLevels.Any(x => x.ParentId == levelVm.Id))
                        {
                            filteredLevels.Add(levelVm);
                        }
                    }

                    // Falls back to the last collected level when no leaf remains; with no roles
                    // both lookups are null and OnLevelSelected does nothing.
                    OnLevelSelected(filteredLevels.FirstOrDefault() ?? topLevels.LastOrDefault());
                }


                // Prefers the predefined role if it is present in this list, otherwise takes the
                // first role; an empty list yields null, which OnRoleSelected ignores.
                var role = PredefinedRole == null
                    ? roles.FirstOrDefault()
                    : roles.FirstOrDefault(x => x.Id == PredefinedRole.Id) ?? roles.FirstOrDefault();

                OnRoleSelected(role);
            }
        }
        #endregion

        /// <summary>
        /// Returns true when the subtasks do NOT fit the given level, after showing an error alert,
        /// and false when they all fit; callers must read it that way.
        /// </summary>
        public async Task<bool> ValidateSubtasks(long levelId)
        {

            if (!await IsSubTasksRolesValid(levelId))
            {
                await UserDialogs.Instance.AlertAsync(AppStrings.LevelInvalidForSubtasksMessage, AppStrings.Error, AppStrings.Ok);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Loads the receiver roles for levelId and checks each subtask's role level against them;
        /// no subtasks counts as valid.
        /// </summary>
        private async Task<bool> IsSubTasksRolesValid(long levelId)
        {
            var roles = await RoleService.GetAllDistributedReceiverRoles(levelId.ToString());
            if (CorporateTask?.SubTasks != null)
            {
                foreach (var subtask in CorporateTask.SubTasks)
                {
                    // A subtask fails when no returned role shares its role's LevelId. For
                    // example, roles on levels 5 and 7 accept a subtask on level 7 but reject one
                    // on level 9.
                    if (roles.All(role => role.LevelId != subtask.Role.LevelId))
                    {
                        return false;
                    }

                }
            }
            return true;
        }

        /// <summary>
        /// Overwrites the role of every subtask with the given role; a null role changes nothing.
        /// </summary>
        private void SetSubTasksRole(RoleVm role)
        {
            if (role == null)
            {
                return;
            }

            if (CorporateTask?.SubTasks != null)
            {
                foreach (var subtaskVm in CorporateTask.SubTasks)
                {
                    subtaskVm.Role = role;
                }
            }
        }

        /// <summary>
        /// Subtasks need the parent's role, so creation is blocked until one is assigned.
        /// </summary>
        private async Task AddSubtask()
        {
            if(CorporateTask.AssignedRole == null)
            {
                await UserDialogs.Instance.AlertAsync(AppStrings.RoleRequiredForSubtasksMessage, AppStrings.Error, AppStrings.Ok);
                return;
            }

            // A new subtask starts with the parent's dates and role, the user's default priority
            // and zero effort.
            var newSubTask = new SubtaskVm
            {
                StartDate = CorporateTask.StartDate,
                DueDate = CorporateTask.DueDate,
                Priority = (PriorityVm)UserProfileService.Settings.DefaultPriority,
                Role = CorporateTask.AssignedRole,
                EstWorkEffort = 0
            };

            await NavigationService.OpenModalAsync<CreateEditSubtaskViewModel>
            (
                newSubTask,
                initVm =>
                {
                    // The subtask's role can be changed only when the task is distributed by
                    // location.
                    initVm.IsRoleSelectorEnabled = CorporateTask.DistributionScope == DistributionTypeVm.Location;
                    initVm.Level = CorporateTask.AssignedRole.Level;
                    initVm.IsEditMode = false;
                    initVm.Priorities = Priorities;
                    initVm.CorporateTask = _corporateTask; 
                    initVm.IsRecurringTask = IsRecurringTask;
                    initVm.OnCloseCallback = OnSubtaskAdded;
                }
            );
        }

        /// <summary>
        /// Handles a tap on a Syncfusion list row; taps on anything other than a SubtaskVm row are
        /// ignored.
        /// </summary>
        private async Task EditSubtask(object param)
        {
            if (param is Syncfusion.ListView.XForms.ItemTappedEventArgs tappedEventArgs && tappedEventArgs.ItemData is SubtaskVm subtask)
            {
                if (CorporateTask.AssignedRole == null)
                {
                    await UserDialogs.Instance.AlertAsync(AppStrings.RoleRequiredForSubtasksMessage, AppStrings.Error, AppStrings.Ok);
                    return;
                }

                // A subtask whose role sits on another level than the parent's role is moved to
                // the parent's role before editing.
                if (subtask.Role?.LevelId != CorporateTask.AssignedRole.LevelId)
                {
                    subtask.Role = CorporateTask.AssignedRole;
                }

                // The original is remembered so OnSubtaskEdited can write changes back into it,
                // while the editor works on a copy and a cancel leaves the original untouched.
                _selectedSubtask = subtask;
                await NavigationService.OpenModalAsync<CreateEditSubtaskViewModel>
                (
                    _selectedSubtask.Copy(),
                    initVm =>
                    {
                        // IsDatesLocked is set only when DistributeToSomeLocations exists, and is
                        // true only for a custom distribution list on a locked form.
                        if (CorporateTask.DistributeToSomeLocations != null)
                        {
                            initVm.IsDatesLocked = CorporateTask.DistributeToSomeLocations.CustomDistributionList && IsSettingsDeactivated;
                        }

                        initVm.IsSettingsDeactivated = IsSettingsDeactivated;
                        initVm.IsRoleSelectorEnabled = CorporateTask.DistributionScope == DistributionTypeVm.Location;
                        initVm.Level = CorporateTask.AssignedRole.Level;
                        initVm.CorporateTask = _corporateTask;
                        initVm.IsEditMode = true;
                        initVm.Priorities = Priorities;
                        initVm.IsRecurringTask = IsRecurringTask;
                        initVm.OnCloseCallback = OnSubtaskEdited;
                    }
                );
            }
        }

        /// <summary>
        /// Adds the returned subtask on the main thread, then widens the parent dates to cover it
        /// and recomputes effort.
        /// </summary>
        private void OnSubtaskAdded(object item)
        {
            if (item != null)
            {
                if(item is SubtaskVm subtask)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CorporateTask.SubTasks.Add(subtask);
                        InvalidateDueDate(subtask);
                        InvalidateStartDate(subtask);
                        UpdateTimeEffort();
                        OnSubtaskUpdate?.Invoke(true);
                    });
                }
            }
        }

        /// <summary>
        /// Removes a subtask only after the user confirms; the collection change runs on the main
        /// thread.
        /// </summary>
        private async Task RemoveSubtask(object param)
        {
            if (CorporateTask?.SubTasks != null)
            {
                if (param is SubtaskVm subtask)
                {
                    if (await UserDialogs.Instance.ConfirmAsync(AppStrings.ByTappingYesYouWillRemoveSubtask,
                        AppStrings.AreYouSure, AppStrings.Yes, AppStrings.No))
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            CorporateTask.SubTasks.Remove(subtask);
                            OnSubtaskUpdate?.Invoke(true);
                            UpdateTimeEffort();
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Copies the edited values into the original instance in place, then widens the parent
        /// dates and recomputes effort.
        /// </summary>
        private void OnSubtaskEdited(object item)
        {
            if (item != null)
            {
                if(item is SubtaskVm subtask)
                {
                    _selectedSubtask.CopyPropertiesFrom(subtask);
                    InvalidateDueDate(_selectedSubtask);
                    InvalidateStartDate(_selectedSubtask);
                    UpdateTimeEffort();
                }
            }
        }
        /// <summary>
        /// Only pushes the parent due date later, never earlier. For example, parent due the 10th
        /// and subtask due the 12th moves the parent to the 12th. A null date compares as its
        /// default value.
        /// </summary>
        private void InvalidateDueDate(SubtaskVm subtaskVm)
        {
            if (subtaskVm.DueDate.GetValueOrDefault() > CorporateTask.DueDate.GetValueOrDefault())
            {
                CorporateTask.DueDate = subtaskVm.DueDate;
            }
        }

        /// <summary>
        /// Subtasks without a start date are skipped; an earlier subtask start pulls the parent
        /// start back, and a later one has no effect.
        /// </summary>
        private void InvalidateStartDate(SubtaskVm subtaskVm)
        {
            if (subtaskVm.StartDate != null)
                if (subtaskVm.StartDate.GetValueOrDefault() < CorporateTask.StartDate.GetValueOrDefault())
                {
                    CorporateTask.StartDate = subtaskVm.StartDate;
                }
        }

        /// <summary>
        /// Stores the sequential-completion switch only for a boxed bool while the form is
        /// editable; other values are ignored.
        /// </summary>
        private void SelectSubtasksInSequences(object flag)
        {
            if (IsSettingsDeactivated)
                return;

            if (flag != null && flag is bool)
            {
                bool isSubtasksInSequences = (bool)flag;
                CorporateTask.RequireSequentialCompletionOfSubtasks = isSubtasksInSequences;
            }
        }

        /// <summary>
        /// Same pattern as the sequence switch: a boxed bool on an editable form updates the flag,
        /// and anything else is ignored.
        /// </summary>
        private void SelectAllowCompleteBeforeStartDate(object flag)
        {
            if (IsSettingsDeactivated)
                return;

            if (flag != null && flag is bool)
            {
                bool isAllowCompleteBeforeStartDate = (bool)flag;
                CorporateTask.AllowCompleteBeforeStartDate = isAllowCompleteBeforeStartDate;
            }
        }

        /// <summary>
        /// Derives the task effort from its subtasks whenever any subtask effort is positive;
        /// otherwise the separately entered main-task effort is used.
        /// </summary>
        private void UpdateTimeEffort()
        {
            if (CorporateTask == null)
                return;

            var subtasksEffort = 0;

            // Subtasks with no effort value add nothing. For example, efforts 30, none and 15 sum
            // to 45.
            foreach (var subtask in CorporateTask.SubTasks)
            {
                if (subtask.EstWorkEffort.HasValue)
                {
                    subtasksEffort += subtask.EstWorkEffort.Value;
                }
            }

            if (subtasksEffort > 0)
            {
                CorporateTask.EstWorkEffort = subtasksEffort;
                // The main-task value is cleared once subtasks supply the effort, so if those
                // efforts later sum to zero, the effort becomes zero rather than the earlier
                // value.
                MainTaskWorkEffort = 0;
            }
            else
            {
                CorporateTask.EstWorkEffort = MainTaskWorkEffort;
            }
        }

        /// <summary>
        /// Builds the one-line recurrence summary: the frequency part, then the distribution-day
        /// part for monthly or yearly recurrences, then how the series ends, separated by "; ".
        /// </summary>
        private string GetRecurringSettingsDetail()
        {
            var recurringSettings = $"{CorporateTask.RecurringSettings.GetEveryFrequencyDetail}; ";

            if (CorporateTask.RecurringSettings.Frequency == RecurringFrequenciesVm.Monthly ||
                CorporateTask.RecurringSettings.Frequency == RecurringFrequenciesVm.Yearly)
            {
                recurringSettings += $"{CorporateTask.RecurringSettings.GetDistributedOnDetail}; ";
            }

            switch (CorporateTask.RecurringSettings.StopDistributionType)
            {
                case StopDistributionVm.AfterTimes:
                    // A count of exactly 1 uses the singular text as is; any other count is
                    // formatted into the plural text and lowercased.
                    recurringSettings += CorporateTask.RecurringSettings.StopDistributionAfterTimes == 1
                        ? AppStrings.AfterOneTimeEnds
                        : StringHelper
                            .Format(AppStrings.AfterTimesEnds,
                               CorporateTask.RecurringSettings.StopDistributionAfterTimes).ToLower();
                    break;
                
                // The stop date is shown in the date-only format before being lowercased with the
                // rest of the text.
                case StopDistributionVm.OnDate:
                    recurringSettings += StringHelper
                        .Format(AppStrings.On0DateEnds, (CorporateTask.RecurringSettings.StopDistributionDate)
                            .ToDateTimeFormat(DateTimeFormatType.DateFormat)).ToLower();
                    break;
                
                case StopDistributionVm.Never:
                    recurringSettings += AppStrings.NeverEnds.ToLower();
                    break;
            }

            return recurringSettings;
        }

        /// <summary>
        /// Once recurrence is set up, a tap on the header toggles the summary; before that, a tap
        /// opens the recurring settings editor and keeps the section collapsed.
        /// </summary>
        private void RecurringSettingsTapHeader()
        {
            if (CorporateTask.RecurringSettings.IsInitialized)
            {
                IsRecurringSettingsExpanded = !IsRecurringSettingsExpanded;
            }
            else
            {
                RecurringSettingsOpen();
                IsRecurringSettingsExpanded = false;
            }
        }
        
        /// <summary>
        /// Opens the recurring settings editor on the task's own RecurringSettings object and
        /// passes the form's lock state to it.
        /// </summary>
        private async void RecurringSettingsOpen()
        {
            var initVm = await NavigationService.OpenModalAsync<RecurringSettingsViewModel>(
                CorporateTask.RecurringSettings,
                vm => { vm.IsSettingsDeactivated = IsSettingsDeactivated; });

            // The callback is set after the modal opens, on the returned view model.
            initVm.OnCloseCallback = OnRecurringSettingsExpandedParamChanged;
        }
    }
}
