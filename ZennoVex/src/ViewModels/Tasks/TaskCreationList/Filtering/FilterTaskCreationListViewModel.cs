/*
 * Filter screen for the task creation list; every filter value lives in a
 * TaskListFilteringStrategy passed in as navigation data. Initialize must run before LoadData,
 * because LoadData and all commands use the strategy. Inline choices (status, type, recurring
 * category) pass the selected item to the strategy and collapse their expander. Modal choices open
 * CommonItemSelectorViewModel with a search provider built from a strategy loader, and their close
 * callbacks turn a default entry into null before it is stored. Apply closes the page and returns
 * the strategy's display options, while reset leaves the page open.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using Splat;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.Tasks.TaskLists;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Popups.Selectors;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider;
using Forms = Xamarin.Forms;

namespace ZennoVex.ViewModels.Tasks.TaskCreationList.Filtering
{
    using Models.Common;
    using Models.Tasks.TaskLists;

    public class FilterTaskCreationListViewModel : CachingBaseViewModel
    {
        /// <summary>
        /// Both services are resolved from the Splat locator on every access and are not cached.
        /// </summary>
        private ITaskListService TaskListService => Locator.Current.GetService<ITaskListService>();
        private ILocationService LocationService => Locator.Current.GetService<ILocationService>();

        private bool _isStatusFilterExpanded;
        private bool _isTypeFilterExpanded;
        private bool _isRecurringCategoryFilterExpanded;
        /// <summary>
        /// Set from navigation data in Initialize; if the navigation data is not a strategy it
        /// stays null.
        /// </summary>
        private TaskListFilteringStrategy _taskListFilteringStrategy;

        public bool IsStatusFilterExpanded
        {
            get => _isStatusFilterExpanded;
            set
            {
                _isStatusFilterExpanded = value;
                OnPropertyChanged(nameof(IsStatusFilterExpanded));
            }
        }

        public bool IsTypeFilterExpanded
        {
            get => _isTypeFilterExpanded;
            set
            {
                _isTypeFilterExpanded = value;
                OnPropertyChanged(nameof(IsTypeFilterExpanded));
            }
        }

        public bool IsRecurringCategoryFilterExpanded
        {
            get => _isRecurringCategoryFilterExpanded;
            set
            {
                _isRecurringCategoryFilterExpanded = value;
                OnPropertyChanged(nameof(IsRecurringCategoryFilterExpanded));
            }
        }

        public TaskListFilteringStrategy TaskListFilteringStrategy
        {
            get => _taskListFilteringStrategy;
            set
            {
                _taskListFilteringStrategy = value;
                OnPropertyChanged(nameof(TaskListFilteringStrategy));
            }
        }

        /// <summary>
        /// Computed from IsDataAvailable, so LoadData raises its change event by hand.
        /// </summary>
        public bool IsActionsAvailable => IsDataAvailable;

        public ICommand SelectStatusCommand => new LockedCommand(SelectStatus);
        public ICommand SelectTypeCommand => new LockedCommand(SelectType);
        public ICommand SelectRecurringCategoryCommand => new LockedCommand(SelectRecurringCategory);

        public ICommand SelectAssignToCommand => new LockedCommand(SelectAssignTo);
        public ICommand SelectCorporateDepartmentCommand => new LockedCommand(SelectCorporateDepartment);
        public ICommand SelectDistributionDepartmentCommand => new LockedCommand(SelectDistributionDepartment);
        public ICommand SelectLocationCommand => new LockedCommand(SelectLocation);
        public ICommand SelectOwnerCommand => new LockedCommand(SelectOwner);
        public ICommand SelectCategoryCommand => new LockedCommand(SelectCategory);

        public ICommand ResetFilterCommand => new LockedCommand(ResetFilter);
        public ICommand ApplyFilterCommand => new LockedCommand(ApplyFilter);


        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            // Registers the task list service with the base class's API state listener, which the
            // base class uses to track that service's calls.
            AddApiStateListenerToService(TaskListService);
            if (navigationData is TaskListFilteringStrategy listFiltering)
            {
                TaskListFilteringStrategy = listFiltering;
            }
        }

        public override async Task LoadData()
        {
            await base.LoadData();

            // All expanders start collapsed on every load.
            IsStatusFilterExpanded = false;
            IsTypeFilterExpanded = false;
            IsRecurringCategoryFilterExpanded = false;

            await TaskListFilteringStrategy.LoadData();

            // Actions become available only after the strategy has loaded; if that load throws,
            // these two lines are skipped.
            IsDataAvailable = true;
            OnPropertyChanged(nameof(IsActionsAvailable));
        }

        private void SelectStatus(object obj)
        {
            TaskListFilteringStrategy.OnStatusSelected(obj);
            IsStatusFilterExpanded = false;
        }

        private void SelectType(object obj)
        {
            TaskListFilteringStrategy.OnTypeSelected(obj);
            IsTypeFilterExpanded = false;
        }

        private void SelectRecurringCategory(object obj)
        {
            TaskListFilteringStrategy.OnTypeSelected(obj);
            IsRecurringCategoryFilterExpanded = false;
        }


        private async Task SelectAssignTo()
        {
            // The provider receives the strategy's option loader and AssigneeVm.DefaultValue.
            // AlwaysNotifyClose makes the selector call OnUserSelected when it closes, and
            // AllowOfflineExecution lets the selector run offline.
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(new SimpleApiSearchDataProvider(TaskListFilteringStrategy.GetAssignToOptions, AssigneeVm.DefaultValue),
                initVm =>
                {
                    initVm.AllowOfflineExecution = true;
                    initVm.BarTitle = AppStrings.ChooseUser;
                    initVm.AlwaysNotifyClose = true;
                    initVm.OnCloseCallback = OnUserSelected;
                    initVm.EmptyListPlaceholder = AppStrings.NoUsersFound;
                });
        }

        private async Task SelectCorporateDepartment()
        {
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(new SimpleApiSearchDataProvider(TaskListFilteringStrategy.GetCorporateDepartmentOptions, CorporateDepartmentVm.DefaultValue),
                initVm =>
                {
                    initVm.AllowOfflineExecution = true;
                    initVm.BarTitle = AppStrings.ChooseDepartment;
                    initVm.AlwaysNotifyClose = true;
                    initVm.OnCloseCallback = OnCorporateDepartmentSelected;
                    initVm.EmptyListPlaceholder = AppStrings.NoDepartments;
                });
        }

        private async Task SelectDistributionDepartment()
        {
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(new SimpleApiSearchDataProvider(TaskListFilteringStrategy.GetDistributionDepartmentOptions, DistributionDepartmentVm.DefaultValue),
                initVm =>
                {
                    initVm.AllowOfflineExecution = true;
                    initVm.BarTitle = AppStrings.ChooseDepartment;
                    initVm.AlwaysNotifyClose = true;
                    initVm.OnCloseCallback = OnDistributionDepartmentSelected;
                    initVm.EmptyListPlaceholder = AppStrings.NoDepartments;
                });
        }


        private async Task SelectCategory()
        {
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(new SimpleApiSearchDataProvider(TaskListFilteringStrategy.GetTaskCategoryOptions, TaskCategoryVm.DefaultValue),
                initVm =>
                {
                    initVm.AllowOfflineExecution = true;
                    initVm.BarTitle = AppStrings.ChooseTaskCategory;
                    initVm.AlwaysNotifyClose = true;
                    initVm.OnCloseCallback = OnTaskCategorySelected;
                    initVm.EmptyListPlaceholder = AppStrings.NoTaskCategories;
                });
        }


        private async Task SelectOwner()
        {
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(new SimpleApiSearchDataProvider(TaskListFilteringStrategy.GetOwnerOptions, UserVm.DefaultValue),
                initVm =>
                {
                    initVm.AllowOfflineExecution = true;
                    initVm.BarTitle = AppStrings.ChooseOwner;
                    initVm.AlwaysNotifyClose = true;
                    initVm.OnCloseCallback = OnOwnerSelected;
                    initVm.EmptyListPlaceholder = AppStrings.NoTaskCategories;
                });
        }


        private async Task SelectLocation()
        {
            // Unlike the other selectors, no default value is passed here, so the location
            // callback has no empty entry to turn into null.
            await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(new SimpleApiSearchDataProvider(TaskListFilteringStrategy.GetLocationOptions),
                initVm =>
                {
                    initVm.AllowOfflineExecution = true;
                    initVm.BarTitle = AppStrings.ChooseLocation;
                    initVm.AlwaysNotifyClose = true;
                    initVm.OnCloseCallback = OnLocationSelected;
                    initVm.EmptyListPlaceholder = AppStrings.NoTaskCategories;
                });
        }

        private void OnLocationSelected(object item)
        {
            // A null item or an item of another type is ignored, so closing without a choice keeps
            // the current location filter.
            if (item != null && item is LocationVm locationVm)
            {
                TaskListFilteringStrategy.SetLocation(locationVm);
            }
        }

        private void OnOwnerSelected(object item)
        {
            if (item != null && item is UserVm ownerVm)
            {
                // An owner id of zero or less counts as the default entry: id 0 clears the owner
                // filter with null, while id 7 sets it.
                if (ownerVm.Id <= 0)
                {
                    ownerVm = null;
                }
                TaskListFilteringStrategy.SetOwner(ownerVm);
            }
        }

        private void OnUserSelected(object item)
        {
            if (item != null && item is AssigneeVm userVm)
            {
                // A null id marks the default entry, so null is stored and the assignee filter is
                // cleared.
                if (userVm.Id == null)
                {
                    userVm = null;
                }
                TaskListFilteringStrategy.SetAssignTo(userVm);
            }
        }

        private void OnDistributionDepartmentSelected(object item)
        {
            if (item != null && item is DistributionDepartmentVm distributionVm)
            {
                // Same rule as for assignees: a null id clears the distribution department filter.
                if (distributionVm.Id == null)
                {
                    distributionVm = null;
                }
                TaskListFilteringStrategy.SetDistributionDepartment(distributionVm);
            }
        }

        private void OnCorporateDepartmentSelected(object item)
        {
            if (item != null && item is CorporateDepartmentVm corporateVm)
            {

                // A null id clears the corporate department filter.
                if (corporateVm.Id == null)
                {
                    corporateVm = null;
                }
                TaskListFilteringStrategy.SetCorporateDepartment(corporateVm);
            }
        }

        private void OnTaskCategorySelected(object item)
        {
            if (item != null && item is TaskCategoryVm categoryVm)
            {

                // A null id clears the category filter.
                if (categoryVm.Id == null)
                {
                    categoryVm = null;
                }

                TaskListFilteringStrategy.SetTaskCategory(categoryVm);
            }
        }

        private async void ResetFilter(object obj)
        {
            // Resetting is left to the strategy; the page stays open.
            await TaskListFilteringStrategy.ResetFilter();
        }

        private async Task ApplyFilter()
        {
            // Closes this page and passes true together with the strategy's display options back
            // to the opener.
            await NavigationService.CloseAsync(this, true, TaskListFilteringStrategy.GetDisplayOptions());
        }
    }
}
