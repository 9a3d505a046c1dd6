/*
 * Extends the generic search options screen for calendars by singling out the option with id
 * "taskViews". That option is captured during initialization with its per-value counts hidden. Its
 * absence disables data and actions, and tapping one of its values reloads the screen. Saving
 * writes the first marked value as the filter before the base save.
 */
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Calendar;
using ZennoVex.Services.App.Services.Calendar;
using ZennoVex.ViewModels.ElasticSearchBase;

namespace ZennoVex.ViewModels.Calendar.Options
{
    public class CalendarOptionsViewModel : ElasticSearchOptionsViewModel<ICalendarService, CalendarFacet, CalendarOptions>
    {
        private Models.ElasticSearch.ElasticSearchOptionVm _taskViewOption;

        public Models.ElasticSearch.ElasticSearchOptionVm TaskViewOption
        {
            get => _taskViewOption;
            set
            {
                _taskViewOption = value;
                OnPropertyChanged(nameof(TaskViewOption));
            }
        }

        protected override async Task InitOptions()
        {
            // Cleared first so that, if initialization yields no "taskViews" option,
            // CheckOptionsAvailability sees null and switches data and actions off.
            TaskViewOption = null;
            await base.InitOptions();
        }

        protected override async Task<bool> IsOptionInitializationHandled(Models.ElasticSearch.ElasticSearchOptionVm option)
        {
            switch (option.Id)
            {
                case "taskViews":
                    TaskViewOption = option;

                    if (TaskViewOption.Values != null)
                    {
                        foreach (var taskViewValue in TaskViewOption.Values)
                        {
                            taskViewValue.IsShowCount = false;
                        }
                    }

                    // Reports the option as handled here; every other id falls through to the base
                    // implementation.
                    return true;
                default:
                    return await base.IsOptionInitializationHandled(option);
            }
        }

        protected override void CheckOptionsAvailability()
        {
            if (TaskViewOption == null)
            {
                IsDataAvailable = false;
                IsActionsAvailable = false;
                return;
            }

            base.CheckOptionsAvailability();
        }

        protected override async Task<bool> OptionTapHandle(Models.ElasticSearch.ElasticSearchOptionVm option, Models.ElasticSearch.ElasticSearchOptionValueVm value)
        {
            switch (option.Id)
            {
                case "taskViews":
                    TaskViewOption.ToggleValue(value);
                    await Task.Delay(250);
                    await LoadData();
                    return true;
                default:
                    // Other ids return false, reporting the tap as not handled by this override.
                    return false;
            }
        }

        protected override async Task SaveOptions()
        {
            // The latest stored options are fetched, and only the taskViews filter is overwritten
            // before they are saved back.
            var newOptions = await ElasticSearchService.GetOptions();

            if (TaskViewOption != null)
            {
                var selectedTaskView = TaskViewOption.Values.FirstOrDefault(x => x.IsMarked);
                // With no marked value the filter is set with a null id.
                newOptions.SetValueFilter("taskViews", selectedTaskView?.Id);
            }

            await ElasticSearchService.SaveOptions(newOptions);

            await base.SaveOptions();
        }

        protected override Task ResetOptions()
        {
            // Collapses the task view option before the base reset runs.
            TaskViewOption.IsExpanded = false;
            return base.ResetOptions();
        }
    }
}
