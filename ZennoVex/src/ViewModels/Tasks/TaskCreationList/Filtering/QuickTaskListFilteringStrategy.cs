/*
 * Keeps the filter state for the quick task list: the chosen status, type and assignee live in
 * DisplayOptions, which is mapped from the service model and saved back to it. LoadData fetches
 * the available statuses and types, stores the complete sets, and publishes copies that leave out
 * the currently chosen entry. The selection handlers rebuild those copies from the stored sets and
 * then persist the options through SaveDisplayOption; status and assignee changes also start a
 * fresh LoadData. LoadData has to run before a status or type is selected, because the handlers
 * read the stored sets it fills.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks.TaskLists;
using ZennoVex.Services.Mappers;
using Xamarin.Forms;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks.TaskLists;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using FilterVm = ZennoVex.Models.Common.FilterVm<ZennoVex.Models.Tasks.TaskLists.QuickTaskListStatusVm>;


namespace ZennoVex.ViewModels.Tasks.TaskCreationList.Filtering
{
    public class QuickTaskListFilteringStrategy: TaskListFilteringStrategy
    {
        private QuickTaskListDisplayOptionsVm _displayOptions;
        /// <summary>
        /// Holds the complete status list from the last load, including the selected entry; the
        /// visible StatusFilters is always built from a copy of it.
        /// </summary>
        private ObservableCollection<FilterVm<QuickTaskListStatusVm>> _initialStatusFilters;
		private ObservableCollection<FilterVm<QuickTaskTypeVm>> _initialTypeFilters;

        public QuickTaskListDisplayOptionsVm DisplayOptions
        {
            get { return _displayOptions; }
            set
            {
                _displayOptions = value;
                OnPropertyChanged(nameof(DisplayOptions));
            }
        }

        public ObservableCollection<FilterVm<QuickTaskListStatusVm>> StatusFilters
        {
            get { return _statusFilters; }
            set
            {
                _statusFilters = value;
                OnPropertyChanged(nameof(StatusFilters));
            }
        }

		public ObservableCollection<FilterVm<QuickTaskTypeVm>> TypeFilters
		{
			get { return _typeFilters; }
			set
			{
				_typeFilters = value;
				OnPropertyChanged(nameof(TypeFilters));
			}
		}

		private ObservableCollection<FilterVm<QuickTaskListStatusVm>> _statusFilters = new ObservableCollection<FilterVm<QuickTaskListStatusVm>>();
		private ObservableCollection<FilterVm<QuickTaskTypeVm>> _typeFilters = new ObservableCollection<FilterVm<QuickTaskTypeVm>>();

		/// <summary>
		/// These flags tell the shared filter view which controls apply: status filtering is on,
		/// location filtering is off, and the strategy identifies itself as the quick-task variant.
		/// </summary>
		public override bool IsFilteringByLocation
        {
            get { return false; }
        }

        public override bool IsFilteringByStatus
        {
            get { return true; }
        }
        
        public override bool IAdvancedTasksFiltering
        {
            get { return false; }
        }
        
        public override bool IsQuickTasksFiltering
        {
            get { return true; }
        }
        
        public override bool IsRecurringTasksFiltering
        {
            get { return false; }
        }
        
        public QuickTaskListFilteringStrategy(QuickTaskListDisplayOptions displayOptions)
        {
            // The service model is mapped into view-model form here; LoadData later replaces its
            // Status and Type with the matching entries from the loaded lists.
            DisplayOptions = Mapper.Map<QuickTaskListDisplayOptionsVm>(displayOptions);
        }
        
        public override async Task LoadData()
        {
            // Types and statuses are fetched one after the other, and both must complete before
            // either list is rebuilt.
            var types = await TaskListService.GetQuickTaskListTaskTypesStatistic();
            var taskStatuses = await TaskListService.GetQuickTaskListTaskStatusesStatistic();

            _initialStatusFilters = new ObservableCollection<FilterVm<QuickTaskListStatusVm>>(Mapper.Map<IList<FilterVm<QuickTaskListStatusVm>>>(taskStatuses));
			_initialTypeFilters = new ObservableCollection<FilterVm<QuickTaskTypeVm>>(Mapper.Map<IList<FilterVm<QuickTaskTypeVm>>>(types));

            // Copying leaves the stored sets intact. For example, with statuses A, B and C and B
            // saved, StatusFilters shows A and C while _initialStatusFilters still holds all
            // three, so picking C later rebuilds from A, B and C and shows A and B.
            var statusList = new ObservableCollection<FilterVm<QuickTaskListStatusVm>>(_initialStatusFilters);
			var typesList = new ObservableCollection<FilterVm<QuickTaskTypeVm>>(_initialTypeFilters);
			
			// The saved option is swapped for the matching instance in the new list, so the Remove
			// calls below find it by reference. If no entry has that Value, Status becomes null.
			DisplayOptions.Status = statusList.FirstOrDefault(x => x.Value == DisplayOptions.Status?.Value);
			DisplayOptions.Type = typesList.FirstOrDefault(x => x.Value == DisplayOptions.Type?.Value);

			// The bound collections are replaced on the UI thread because LoadData is also started
			// through Task.Run. A null Status or Type matches nothing, so Remove leaves the list
			// whole.
			Device.BeginInvokeOnMainThread(() =>
			{
				statusList.Remove(DisplayOptions.Status);
				StatusFilters = statusList;
				
				typesList.Remove(DisplayOptions.Type);
				TypeFilters = typesList;
			});
        }

        public override async Task ResetFilter()
        {
            // The steps run in this order: the server-side options are reset, the defaults are
            // read back and mapped, and only then are the lists reloaded, so the entry left out of
            // each list matches the new defaults.
            await TaskListService.ResetQuickTaskListDisplayOptions();

            var mapper = Mapper;

            var options = await TaskListService.GetQuickTaskListDisplayOptions();
            
            DisplayOptions = mapper.Map<QuickTaskListDisplayOptionsVm>(options);

            // The reload is started without being awaited, so ResetFilter completes before the
            // refreshed lists are published.
            Task.Run(LoadData);
        }

        public override async  Task<IEnumerable<INameDataVm>> GetAssignToOptions(params object[] apiCallParams)
        {
	        // The first argument is the search text; if no argument is passed or it is not a
	        // string, null is sent to the service.
	        var searchStr = apiCallParams.FirstOrDefault() as string;

	        var assignToList = await TaskListService.GetQuickTaskListAssignToOptions(searchStr);

	        return Mapper.Map<IList<AssigneeVm>>(assignToList);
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

        public override Task<IEnumerable<INameDataVm>> GetLocationOptions(object[] apiCallParams)
        {
            throw new NotImplementedException();
        }

        public override void SetCorporateDepartment(CorporateDepartmentVm department)
        {
        }

        public override void SetDistributionDepartment(DistributionDepartmentVm department)
        {
        }

        public override void SetTaskCategory(TaskCategoryVm category)
        {
        }

        public override async void OnStatusSelected(object param)
        {
            // The FilterVm alias stands for FilterVm<QuickTaskListStatusVm>, so a parameter of any
            // other type is ignored without effect.
            if (param is FilterVm selectedStatus)
            {
                var statusList = new ObservableCollection<FilterVm>(_initialStatusFilters);
                
                DisplayOptions.Status = selectedStatus;
                
                // Removing the chosen entry from the rebuilt list keeps the current status out of
                // the choices offered.
                statusList.Remove(DisplayOptions.Status);
                
                StatusFilters = statusList;
                
                await SaveDisplayOption();

                // After the save, the lists are reloaded in the background, which also matches
                // DisplayOptions.Status against the fresh data.
                Task.Run(LoadData);
            }
        }

        public override async void OnTypeSelected(object param)
        {
	        if (param is FilterVm<QuickTaskTypeVm> selectedType)
	        {
		        var typeList = new ObservableCollection<FilterVm<QuickTaskTypeVm>>(_initialTypeFilters);
                
		        DisplayOptions.Type = selectedType;
                
		        typeList.Remove(DisplayOptions.Type);
                
		        TypeFilters = typeList;
                
		        // Unlike the status handler, this one starts no reload, so TypeFilters stays as
		        // rebuilt here.
		        await SaveDisplayOption();
	        }
        }

        public override object GetDisplayOptions()
        {
            return DisplayOptions;
        }

        public override void SetLocation(LocationVm location)
        {
        }

        public override void SetOwner(UserVm user)
        {
        }

        public override async void SetAssignTo(AssigneeVm assignTo)
        {
            // The assignee has no filter list in this class; the change is saved and then both
            // filter lists are reloaded.
            DisplayOptions.AssignedTo = assignTo;

            await SaveDisplayOption();
            
            Task.Run(LoadData);
        }

        public async Task SaveDisplayOption()
        {
            // DisplayOptions is mapped back to the service model before it is sent, so each
            // handler updates DisplayOptions first and then calls this method.
            await TaskListService.SaveQuickTaskListDisplayOptions(Mapper.Map<QuickTaskListDisplayOptions>(DisplayOptions));
        }
    }
}
