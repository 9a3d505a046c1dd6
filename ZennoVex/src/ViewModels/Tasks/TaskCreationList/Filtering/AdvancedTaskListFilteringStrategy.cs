/*
 * Drives filtering for the advanced task list: it keeps a view-model copy of the stored advanced
 * display options, a list of task-type filters built from a statistic, and answers search queries
 * for the selector popups. The constructor maps the stored options. LoadData fetches the type
 * statistic and keeps the full filter list, then shows that list without the currently chosen
 * type. Each Set* method changes one option, persists the whole options object through
 * SaveDisplayOption, then starts LoadData on a background task without awaiting it. OnTypeSelected
 * rebuilds the shown list from the full list and saves, but does not reload.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks.TaskLists;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks.TaskLists;
using ZennoVex.Services.Mappers;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.ViewModels.Tasks.TaskCreationList.Filtering
{
    public class AdvancedTaskListFilteringStrategy : TaskListFilteringStrategy
    {
        /// <summary>
        /// Replaced whole by the constructor and ResetFilter, and changed one field at a time by
        /// the Set* methods and OnTypeSelected.
        /// </summary>
        private AdvancedTaskListDisplayOptionsVm _displayOptions;
        /// <summary>
        /// Stays empty until the first LoadData assigns a loaded list.
        /// </summary>
        private ObservableCollection<FilterVm<AdvancedTaskTypeVm>> _typeFilters = new ObservableCollection<FilterVm<AdvancedTaskTypeVm>>();
        /// <summary>
        /// Full type list from the last LoadData, and the source that OnTypeSelected copies from;
        /// it is never shown directly.
        /// </summary>
        private ObservableCollection<FilterVm<AdvancedTaskTypeVm>> _initialTypeFilters;

        public AdvancedTaskListDisplayOptionsVm DisplayOptions
        {
            get { return this._displayOptions; }
            set
            {
                this._displayOptions = value;
                // Raising the change matters because callers replace DisplayOptions and
                // TypeFilters with new instances rather than editing them in place.
                OnPropertyChanged("DisplayOptions");
            }
        }

        public ObservableCollection<FilterVm<AdvancedTaskTypeVm>> TypeFilters
        {
            get { return this._typeFilters; }
            set
            {
                this._typeFilters = value;
                OnPropertyChanged("TypeFilters");
            }
        }

        /// <summary>
        /// Capability flags: this strategy filters advanced tasks by location, but not by status,
        /// and not quick or recurring tasks.
        /// </summary>
        public override bool IsFilteringByLocation
        {
            get { return true; }
        }

        public override bool IsFilteringByStatus
        {
            get { return false; }
        }

        public override bool IAdvancedTasksFiltering
        {
            get { return true; }
        }

        public override bool IsQuickTasksFiltering
        {
            get { return false; }
        }

        public override bool IsRecurringTasksFiltering
        {
            get { return false; }
        }

        /// <summary>
        /// Only the options are mapped here; TypeFilters stays empty until LoadData runs.
        /// </summary>
        public AdvancedTaskListFilteringStrategy(AdvancedTaskListDisplayOptions displayOptions)
        {
            this.DisplayOptions = Mapper.Map<AdvancedTaskListDisplayOptions, AdvancedTaskListDisplayOptionsVm>(displayOptions);
        }

        public override async Task LoadData()
        {
            var statistic = await this.TaskListService.GetAdvancedTaskTypesStatisticTask();

            _initialTypeFilters = new ObservableCollection<FilterVm<AdvancedTaskTypeVm>>(
                Mapper.Map<AdvancedTaskListTypesStatistic, IList<FilterVm<AdvancedTaskTypeVm>>>(statistic));

            // A separate copy, so removing the chosen type from TypeFilters leaves
            // _initialTypeFilters whole.
            this.TypeFilters = new ObservableCollection<FilterVm<AdvancedTaskTypeVm>>(_initialTypeFilters);

            // Re-points Type at the instance held in TypeFilters, matched by Value, so the later
            // Remove finds it by reference. If no freshly loaded filter has that Value, Type
            // becomes null.
            this.DisplayOptions.Type = this.TypeFilters.FirstOrDefault(x => x.Value == this.DisplayOptions.Type?.Value);
            // LoadData is also started from Task.Run, so it may run off the main thread; the
            // Remove that changes the shown collection is posted to the main thread. If Type is
            // null, nothing matches and the full list stays shown.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(
                () =>
            {
                this.TypeFilters.Remove(this.DisplayOptions.Type);
            });
        }

        public override async Task ResetFilter()
        {
            // Reset comes first so the following read returns the reset options.
            await this.TaskListService.ResetAdvancedTaskListDisplayOptions();

            this.DisplayOptions = Mapper.Map<AdvancedTaskListDisplayOptions, AdvancedTaskListDisplayOptionsVm>(await this.TaskListService.GetAdvancedTaskListDisplayOptions());

#pragma warning disable CS4014
            // Not awaited: ResetFilter finishes once the options are replaced, and the type
            // filters refresh later.
            Task.Run(() =>
            {
                this.LoadData();
            });
#pragma warning restore CS4014
        }

        public override async Task<IEnumerable<INameDataVm>> GetAssignToOptions(params object[] apiCallParams)
        {
            // The first parameter is the search text; a missing or non-string argument gives null.
            // For example, ("ann") passes "ann", while (5) or () passes null.
            var query = apiCallParams.FirstOrDefault() as string;
            var result = await this.TaskListService.GetAdvancedTaskListAssignToOptions(query);
            return Mapper.Map<IList<Assignee>, IList<AssigneeVm>>(result);
        }

        public override async Task<IEnumerable<INameDataVm>> GetCorporateDepartmentOptions(object[] apiCallParams)
        {
            // Same query handling as GetAssignToOptions; the other option lookups below follow the
            // same pattern.
            var query = apiCallParams.FirstOrDefault() as string;
            var result = await this.TaskListService.GetAdvancedTaskListCorporateDepartmentOptions(query);
            return Mapper.Map<IList<CorporateDepartment>, IList<CorporateDepartmentVm>>(result);
        }

        public override async Task<IEnumerable<INameDataVm>> GetDistributionDepartmentOptions(object[] apiCallParams)
        {
            var query = apiCallParams.FirstOrDefault() as string;
            var result = await this.TaskListService.GetAdvancedTaskListDistributionDepartmentOptions(query);

            return Mapper.Map<IList<DistributionDepartment>, IList<DistributionDepartmentVm>>(result);
        }

        public override async Task<IEnumerable<INameDataVm>> GetTaskCategoryOptions(object[] apiCallParams)
        {
            var query = apiCallParams.FirstOrDefault() as string;
            var result = await this.TaskListService.GetAdvancedTaskListTaskCategoryOptions(query);
            return Mapper.Map<IList<TaskCategory>, IList<TaskCategoryVm>>(result);
        }

        public override async Task<IEnumerable<INameDataVm>> GetOwnerOptions(params object[] apiCallParams)
        {
            var query = apiCallParams.FirstOrDefault() as string;
            var result = await this.TaskListService.GetAdvancedTaskListOwnerOptions(query);
            return Mapper.Map<IList<User>, IList<UserVm>>(result);
        }

        public override async Task<IEnumerable<INameDataVm>> GetLocationOptions(params object[] apiCallParams)
        {
            var query = apiCallParams.FirstOrDefault() as string;
            var result = await this.TaskListService.GetAdvancedTaskListLocationOptions(query);
            return Mapper.Map<IList<Location>, IList<LocationVm>>(result);
        }

        public override async void SetCorporateDepartment(CorporateDepartmentVm department)
        {
            this.DisplayOptions.CorporateDepartment = department;
            // Only the option that changed is written, but SaveDisplayOption persists the whole
            // options object, and the reload starts only after the save has completed.
            await this.SaveDisplayOption();

#pragma warning disable CS4014
            Task.Run(() => this.LoadData());
#pragma warning restore CS4014
        }

        public override async void SetDistributionDepartment(DistributionDepartmentVm department)
        {
            this.DisplayOptions.DistributionDepartment = department;
            await this.SaveDisplayOption();

            #pragma warning disable CS4014
            Task.Run(() =>
            {
                this.LoadData();
            });
            #pragma warning restore CS4014
        }

        public override async void SetTaskCategory(TaskCategoryVm category)
        {
            this.DisplayOptions.Category = category;
            await this.SaveDisplayOption();

            #pragma warning disable CS4014
            Task.Run(() =>
            {
                this.LoadData();
            });
            #pragma warning restore CS4014
        }

        /// <summary>
        /// Matches IsFilteringByStatus returning false; calling this always throws.
        /// </summary>
        public override void OnStatusSelected(object param)
        {
            throw new NotImplementedException();
        }

        public override async void OnTypeSelected(object param)
        {
            // Any parameter that is not a type filter is ignored.
            if (param is FilterVm<AdvancedTaskTypeVm> type)
            {
                // Starting from the full list brings back the type that was hidden before. For
                // example, full [A,B,C] with B chosen shows [A,C]; choosing A copies [A,B,C] and
                // removes A, giving [B,C].
                var collection = new ObservableCollection<FilterVm<AdvancedTaskTypeVm>>(_initialTypeFilters);

                this.DisplayOptions.Type = type;

                // The selected item comes from TypeFilters, whose items are the same instances as
                // in _initialTypeFilters, so Remove finds it.
                collection.Remove(this.DisplayOptions.Type);
                // A new collection is assigned, not edited, so the setter raises the change for
                // bindings.
                this.TypeFilters = collection;

                // Saves after the shown list is updated; unlike the Set* methods, no reload
                // follows.
                await this.SaveDisplayOption();
            }
        }

        /// <summary>
        /// Returns the live view-model object, not a mapped model.
        /// </summary>
        public override object GetDisplayOptions()
        {
            return this.DisplayOptions;
        }

        public override async void SetLocation(LocationVm location)
        {
            this.DisplayOptions.Location = location;
            await this.SaveDisplayOption();

            #pragma warning disable CS4014
            Task.Run(() =>
            {
                this.LoadData();
            });
            #pragma warning restore CS4014
        }

        public override async void SetOwner(UserVm user)
        {
            this.DisplayOptions.Owner = user;
            await this.SaveDisplayOption();

            #pragma warning disable CS4014
            Task.Run(() =>
            {
                this.LoadData();
            });
            #pragma warning restore CS4014
        }

        public override async void SetAssignTo(AssigneeVm assignTo)
        {
            this.DisplayOptions.AssignedTo = assignTo;
            await this.SaveDisplayOption();

            #pragma warning disable CS4014
            Task.Run(() =>
            {
                this.LoadData();
            });
            #pragma warning restore CS4014
        }

        /// <summary>
        /// Maps the whole view-model back to the model type and persists it; called by every Set*
        /// method and by OnTypeSelected.
        /// </summary>
        public async Task SaveDisplayOption()
        {
            await this.TaskListService.SaveAdvancedTaskListDisplayOptions(Mapper.Map<AdvancedTaskListDisplayOptionsVm, AdvancedTaskListDisplayOptions>(this.DisplayOptions));
        }
    }
}
