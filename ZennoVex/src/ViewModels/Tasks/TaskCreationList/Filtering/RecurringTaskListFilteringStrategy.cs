/*
 * Keeps the state of the recurring-task list filter: a display-options object plus two selectable
 * lists, status filters and category filters, each left without the option currently chosen.
 * LoadData fetches status and category statistics from TaskListService and keeps full copies in
 * the _initial fields. It adds an "all" category at the front, then on the main thread rebuilds
 * the shown lists and points the chosen options at the freshly loaded instances. The status,
 * category and location handlers update DisplayOptions, save it through SaveDisplayOption and
 * start LoadData again so counts refresh; ResetFilter restores stored defaults and reloads the
 * same way.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks.TaskLists;
using ZennoVex.Resources;
using ZennoVex.Services;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks.TaskLists;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.Tasks.TaskCreationList.Filtering
{
    public class RecurringTaskListFilteringStrategy : TaskListFilteringStrategy
    {
        private RecurringTaskListDisplayOptionsVm _displayOptions;

        /// <summary>
        /// Shown list versus full list: the _initial field holds every status from the latest
        /// LoadData and is the source each rebuild copies from, so it must be filled before
        /// OnStatusSelected runs.
        /// </summary>
        private ObservableCollection<FilterVm<RecurringTaskListStatusVm>> _statusFilters = new ObservableCollection<FilterVm<RecurringTaskListStatusVm>>();
        private ObservableCollection<FilterVm<RecurringTaskListStatusVm>> _initialStatusFilters;

        private ObservableCollection<RecurringCategoryItemVm> _categoriesFilters = new ObservableCollection<RecurringCategoryItemVm>();
        /// <summary>
        /// Full category list from the latest LoadData, with the "all" entry at index 0;
        /// OnTypeSelected copies from it.
        /// </summary>
        private ObservableCollection<RecurringCategoryItemVm> _initialCategoriesFilters;

        /// <summary>
        /// Change notification fires only when the whole object or collection is reassigned, which
        /// is why the handlers build new collections instead of editing the bound ones.
        /// </summary>
        public RecurringTaskListDisplayOptionsVm DisplayOptions
        {
            get => _displayOptions;
            set
            {
                _displayOptions = value;

                OnPropertyChanged(nameof(DisplayOptions));
            }
        }

        public ObservableCollection<FilterVm<RecurringTaskListStatusVm>> StatusFilters
        {
            get => _statusFilters;
            set
            {
                _statusFilters = value;

                OnPropertyChanged(nameof(StatusFilters));
            }
        }

        public ObservableCollection<RecurringCategoryItemVm> CategoriesFilters
        {
            get => _categoriesFilters;
            set
            {
                _categoriesFilters = value;

                OnPropertyChanged(nameof(CategoriesFilters));
            }
        }

        /// <summary>
        /// These flags report to the shared filter UI which sections apply: location and recurring
        /// filtering on, status, advanced and quick filtering off.
        /// </summary>
        public override bool IsFilteringByLocation => true;

        public override bool IsFilteringByStatus => false;

        public override bool IAdvancedTasksFiltering => false;

        public override bool IsQuickTasksFiltering => false;

        public override bool IsRecurringTasksFiltering => true;

        public RecurringTaskListFilteringStrategy(RecurringTaskListDisplayOptions displayOptions)
        {
            // Stored options are mapped into view-model form here; the status and category only
            // become instances from the filter lists once LoadData has run.
            DisplayOptions = Mapper.Map<RecurringTaskListDisplayOptionsVm>(displayOptions);
        }

        public override async Task LoadData()
        {
            var statusesStatistic = await TaskListService.GetRecurringTasksStatistic();

            _initialStatusFilters = new ObservableCollection<FilterVm<RecurringTaskListStatusVm>>(Mapper
                .Map<IList<FilterVm<RecurringTaskListStatusVm>>>(statusesStatistic));

            var reccurringCategoriesStatistic = await TaskListService.GetRecurringTaskCategoriesStatisticTask();

            // The "all" entry uses Value "0" as its key and the sum of all category counts, e.g.
            // categories with 3, 5 and 2 tasks give All a count of 10; an empty statistic gives 0.
            var allCategory = new RecurringCategoryItemVm()
            {
                Value = "0",
                Title = AppStrings.All,
                Count = reccurringCategoriesStatistic.Select(x => x.TaskCount).Sum()
            };

            // With no stored category, or with the stored one being the "all" key, the new "all"
            // instance becomes the choice so the later lookup by Value finds it.
            if (DisplayOptions.Category == null || DisplayOptions.Category.Value == allCategory.Value)
            {
                DisplayOptions.Category = allCategory;
            }

            _initialCategoriesFilters = new ObservableCollection<RecurringCategoryItemVm>(Mapper.Map<IList<RecurringCategoryItemVm>>(reccurringCategoriesStatistic));
            _initialCategoriesFilters.Insert(0, allCategory);
            

            // The bound collections are replaced on the UI thread; the work is queued, so LoadData
            // can return before the lists change.
            Device.BeginInvokeOnMainThread(() =>
            {
                // StatusFilters
                
                var statusFiltersToDisplay = new ObservableCollection<FilterVm<RecurringTaskListStatusVm>>(_initialStatusFilters);

                // Status is swapped for the matching instance from the new list so Remove can find
                // it; with no match, Status becomes null and nothing is removed.
                DisplayOptions.Status = statusFiltersToDisplay.FirstOrDefault(x => x.Value == DisplayOptions.Status?.Value);
                statusFiltersToDisplay.Remove(DisplayOptions.Status);

                StatusFilters = statusFiltersToDisplay;


                // CategoryFilters
                
                var categoryFiltersToDisplay = new ObservableCollection<RecurringCategoryItemVm>(_initialCategoriesFilters);

                // Category is looked up by Value the same way; if nothing matches it becomes null,
                // and the check above resets it to "all" on the next LoadData.
                DisplayOptions.Category = categoryFiltersToDisplay.FirstOrDefault(x => x.Value == DisplayOptions.Category.Value);
                categoryFiltersToDisplay.Remove(DisplayOptions.Category);

                CategoriesFilters = categoryFiltersToDisplay;
            });
        }

        public override async Task ResetFilter()
        {
            // Stored options are reset first and then read back, so DisplayOptions reflects the
            // service's defaults.
            await TaskListService.ResetReccuringTaskListDisplayOptions();

            var mapper = Mapper;

            var displayOptions = await TaskListService.GetRecurringTaskListDisplayOptions();

            DisplayOptions = mapper.Map<RecurringTaskListDisplayOptionsVm>(displayOptions);

            // LoadData runs on a pool thread without being awaited, so ResetFilter completes
            // before the lists reload.
            Task.Run(LoadData);
        }

        public override Task<IEnumerable<INameDataVm>> GetAssignToOptions(params object[] apiCallParams)
        {
            throw new NotImplementedException();
        }
        
        public override Task<IEnumerable<INameDataVm>> GetCorporateDepartmentOptions(object[] apiCallParams)
        {
            throw new NotImplementedException();
        }

        public override Task<IEnumerable<INameDataVm>> GetDistributionDepartmentOptions(object[] apiCallParams)
        {
            throw new NotImplementedException();
        }

        public override Task<IEnumerable<INameDataVm>> GetTaskCategoryOptions(object[] apiCallParams)
        {
            throw new NotImplementedException();
        }

        public override Task<IEnumerable<INameDataVm>> GetOwnerOptions(object[] apiCallParams)
        {
            throw new NotImplementedException();
        }

        public override async Task<IEnumerable<INameDataVm>> GetLocationOptions(object[] apiCallParams)
        {
            // The first parameter is the search term; an empty array or a non-string value gives a
            // null term.
            var filterTerm = apiCallParams.FirstOrDefault() as string;

            var locations = await TaskListService.GetAdvancedTaskListLocationOptions(filterTerm);

            return Mapper.Map<IList<LocationVm>>(locations);
        }

        /// <summary>
        /// Department, task-category, owner and assignee setters do nothing for this strategy.
        /// </summary>
        public override void SetCorporateDepartment(CorporateDepartmentVm department)
        {
        }

        public override void SetDistributionDepartment(DistributionDepartmentVm department)
        {
        }

        public override void SetTaskCategory(TaskCategoryVm category)
        {
        }

        /// <summary>
        /// Any parameter that is not a status filter is ignored. The shown list is rebuilt as the
        /// full set minus the chosen status before saving and reloading.
        /// </summary>
        public override async void OnStatusSelected(object param)
        {
            if (param is FilterVm<RecurringTaskListStatusVm> status)
            {
                var statusFiltersToDisplay = new ObservableCollection<FilterVm<RecurringTaskListStatusVm>>(_initialStatusFilters);

                DisplayOptions.Status = status;
                statusFiltersToDisplay.Remove(DisplayOptions.Status);
                StatusFilters = statusFiltersToDisplay;
                
                await SaveDisplayOption();
                
                Task.Run(LoadData);
            }
        }

        /// <summary>
        /// A "type" choice here is a recurring category and follows the same rebuild, save and
        /// reload order as a status choice.
        /// </summary>
        public override async void OnTypeSelected(object param)
        {
            if (param is RecurringCategoryItemVm category)
            {
                var categoriesOptions = new ObservableCollection<RecurringCategoryItemVm>(_initialCategoriesFilters);

                DisplayOptions.Category = category;
                categoriesOptions.Remove(DisplayOptions.Category);
                CategoriesFilters = categoriesOptions;
                
                await SaveDisplayOption();
                
                Task.Run(LoadData);
            }
        }

        /// <summary>
        /// Returns the live view-model object itself, so changes made through it affect this
        /// strategy.
        /// </summary>
        public override object GetDisplayOptions()
        {
            return DisplayOptions;
        }

        /// <summary>
        /// Location has no option list to rebuild, so it is only stored, saved and reloaded.
        /// </summary>
        public override async void SetLocation(LocationVm location)
        {
            DisplayOptions.Location = location;

            await SaveDisplayOption();
            
            Task.Run(LoadData);
        }

        public override void SetOwner(UserVm user)
        {
        }

        public override void SetAssignTo(AssigneeVm assignTo)
        {
        }

        /// <summary>
        /// Maps the view-model back to the stored model and saves it; all three selection handlers
        /// await this before reloading.
        /// </summary>
        public async Task SaveDisplayOption()
        {
            await TaskListService.SaveRecurringTaskListDisplayOptions(Mapper.Map<RecurringTaskListDisplayOptions>(DisplayOptions));
        }
    }
}
