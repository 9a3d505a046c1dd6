/*
 * Fetches task lists, their statistics and filter lookups for quick, advanced and recurring tasks,
 * shaping each request with per-user display options. Display options live in the user key-value
 * store under one key per list type, fall back to defaults built from the current user profile
 * when nothing is stored, and are written back by the Save and Reset methods. Most list, statistic
 * and lookup methods first load the matching options and then pass them to the task-list API
 * through CallApiAsync. Quick and recurring results are then flagged on the client. Services come
 * from the Splat locator on each property access rather than being held in fields.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Services;
using ZennoVex.Services.Api.Services.Tasks.TaskLists;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Models.Tasks.TaskLists;
using ZennoVex.Services.App.Services.Settings;
using ZennoVex.Services.App.Services.UserProfiles;
using Splat;

namespace ZennoVex.Services.App.Services.Tasks.TaskLists
{
    internal class TaskListService : NetworkingService, ITaskListService
    {
        /// <summary>
        /// Hides the base ApiService with a cast, so an IApiService given to the constructor that
        /// is not an ITaskListApiService throws InvalidCastException on first use rather than at
        /// construction.
        /// </summary>
        protected new ITaskListApiService ApiService => (ITaskListApiService)base.ApiService;
        /// <summary>
        /// Resolved again on every access, so the defaults below read whichever profile is current
        /// at call time.
        /// </summary>
        protected IUserProfileService UserProfileService => Locator.Current.GetService<IUserProfileService>();
        private IUserKeyValueService UserKeyValueService { get => Locator.Current.GetService<IUserKeyValueService>(); }

        public TaskListService(IApiService apiService) : base(apiService) { }

        #region Task lists
        /// <summary>
        /// Pages through quick tasks with the stored quick-list filter, then rewrites each item's
        /// status from that filter, so the list shows the status the user filtered by.
        /// </summary>
        public async Task<IList<TaskListItem>> GetQuickTasks(int skip, int take, string searchTerm)
        {
            var displayOptions = await GetQuickTaskListDisplayOptions();

            var result = await CallApiAsync(() => ApiService.GetQuickTasks(displayOptions, skip, take, searchTerm));

            // A null API result is returned unchanged; only a non-null list gets its items
            // rewritten.
            result?.ForEach(x =>
            {
                // Value is read directly from the nullable Status, so the stored or default
                // options must carry a status by this point.
                switch (displayOptions.Status.Value)
                {
                    // Items keep the status the server sent, because an All filter can return any
                    // status.
                    case QuickTaskListStatus.All:
                        break;
                    case QuickTaskListStatus.Distributed:
                        x.Status = CorporateTaskStatus.Distributed;
                        break;
                    case QuickTaskListStatus.Closed:
                    // Closed and Canceled both fall through to Closed. For example, a Canceled
                    // filter returns items that each show CorporateTaskStatus.Closed.
                    case QuickTaskListStatus.Canceled:
                        x.Status = CorporateTaskStatus.Closed;
                        break;
                }
                // Set for every item, whatever the status filter is, so callers can tell quick
                // tasks apart when lists are mixed.
                x.IsQuickTask = true;
            });

            return result;
        }

        public async Task<IList<TaskListItem>> GetAdvancedTasks(int skip, int take, string searchTerm)
        {
            var displayOptions = await GetAdvancedTaskListDisplayOptions();

            return await CallApiAsync(() => ApiService.GetAdvancedTasks(displayOptions, skip, take, searchTerm));
        }

        /// <summary>
        /// Works like GetQuickTasks, but leaves statuses alone and only marks each returned item as
        /// recurring.
        /// </summary>
        public async Task<IList<TaskListItem>> GetReccuringTasks(int skip, int take, string searchTerm)
        {
            var displayOptions = await GetRecurringTaskListDisplayOptions();

            var result = await CallApiAsync(() => ApiService.GetRecurringTasks(displayOptions, skip, take, searchTerm));

            result?.ForEach(x => x.IsRecurringTask = true);

            return result;
        }
        #endregion

        #region Statistic
        /// <summary>
        /// Takes its location from the advanced-list options rather than from a separate statistic
        /// filter, and passes the current profile id, which is null when no profile is loaded.
        /// </summary>
        public async Task<TasksStatistic> GetTasksStatistic()
        {
            var displayOptions = await GetAdvancedTaskListDisplayOptions();

            // A null Location (stored or default options) is sent as "0", as in the other requests.
            return await CallApiAsync(() => ApiService.GetTasksStatistic(displayOptions.Location?.Id ?? "0", UserProfileService.Profile?.Id));
        }

        public async Task<AdvancedTasksStatusStatistic> GetAdvancedTasksStatistic()
        {
            var displayOptions = await GetAdvancedTaskListDisplayOptions();

            return await CallApiAsync(() => ApiService.GetAdvancedTasksStatistic(displayOptions));
        }

        /// <summary>
        /// Reads no stored options; it always asks for every quick task type with the fixed
        /// location argument "0".
        /// </summary>
        public Task<QuickTasksStatusStatistic> GetQuickTasksStatistic()
        {
            return CallApiAsync(() => ApiService.GetQuickTasksStatistic(QuickTaskType.All, "0"));
        }
        public async Task<RecurringTasksStatusesStatistic> GetRecurringTasksStatistic()
        {
            var displayOptions = await GetRecurringTaskListDisplayOptions();

            return await CallApiAsync(() => ApiService.GetRecurringTasksStatistic(displayOptions));
        }

        #endregion

        #region Filters
        /// <summary>
        /// Returns the stored advanced options, or fresh defaults when the store has none. Defaults
        /// are not saved here, so they are rebuilt from the profile on each call until something is
        /// saved.
        /// </summary>
        public Task<AdvancedTaskListDisplayOptions> GetAdvancedTaskListDisplayOptions()
        {
            return RunAsync<AdvancedTaskListDisplayOptions>(async () =>
            {
                var resultKeyValue = await UserKeyValueService.Get<AdvancedTaskListDisplayOptions>("ADVANCED_TASK_LIST_DISPLAY_OPTIONS");

                if (resultKeyValue == null)
                {
                    resultKeyValue = GetDefaultAdvancedTaskListDisplayOptions();
                }

                return resultKeyValue;
            });
        }
        /// <summary>
        /// Writes under the same key that GetAdvancedTaskListDisplayOptions reads, so the next
        /// list, statistic or lookup call picks up the change.
        /// </summary>
        public async Task SaveAdvancedTaskListDisplayOptions(AdvancedTaskListDisplayOptions displayingOptions)
        {
            await RunAsync(() => UserKeyValueService.Insert("ADVANCED_TASK_LIST_DISPLAY_OPTIONS", displayingOptions));
        }

        /// <summary>
        /// Location and Owner both come from the current profile and are both null when no profile
        /// is loaded.
        /// </summary>
        public AdvancedTaskListDisplayOptions GetDefaultAdvancedTaskListDisplayOptions()
        {
            return new AdvancedTaskListDisplayOptions
            {
                Location = UserProfileService.Profile?.LoginLocation,
                Owner = UserProfileService.Profile
            };
        }

        /// <summary>
        /// Stores defaults built from the profile at reset time, so they stay fixed even if the
        /// profile later changes.
        /// </summary>
        public async Task ResetAdvancedTaskListDisplayOptions()
        {
            await SaveAdvancedTaskListDisplayOptions(GetDefaultAdvancedTaskListDisplayOptions());
        }

        public Task<RecurringTaskListDisplayOptions> GetRecurringTaskListDisplayOptions()
        {
            return RunAsync<RecurringTaskListDisplayOptions>(async () =>
            {
                var resultKeyValue = await UserKeyValueService.Get<RecurringTaskListDisplayOptions>("RECURRING_TASK_LIST_DISPLAY_OPTIONS");

                if (resultKeyValue == null)
                {
                    resultKeyValue = GetDefaultRecurringTaskListDisplayOptions();
                }

                return resultKeyValue;
            });
        }
        public async Task SaveRecurringTaskListDisplayOptions(RecurringTaskListDisplayOptions displayingOptions)
        {
            await RunAsync(() => UserKeyValueService.Insert("RECURRING_TASK_LIST_DISPLAY_OPTIONS", displayingOptions));
        }

        /// <summary>
        /// The default category pairs the value "0" with the localized All title.
        /// </summary>
        public RecurringTaskListDisplayOptions GetDefaultRecurringTaskListDisplayOptions()
        {
            return new RecurringTaskListDisplayOptions
            {
                Location = UserProfileService.Profile?.LoginLocation,
                Category = new RecurringCategoryItem
                {
                    Value = "0",
                    Title = AppStrings.All
                }
            };
        }

        public async Task ResetReccuringTaskListDisplayOptions()
        {
            await SaveRecurringTaskListDisplayOptions(GetDefaultRecurringTaskListDisplayOptions());
        }

        public Task<QuickTaskListDisplayOptions> GetQuickTaskListDisplayOptions()
        {
            // await binds tighter than ??, so a null stored value is replaced by an empty
            // QuickTaskListDisplayOptions.
            return RunAsync(async () => await UserKeyValueService.Get<QuickTaskListDisplayOptions>("QUICK_TASK_LIST_DISPLAY_OPTIONS") ?? GetDefaultQuickTaskListDisplayOptions());
        }
        public async Task SaveQuickTaskListDisplayOptions(QuickTaskListDisplayOptions displayingOptions)
        {
            await RunAsync(() => UserKeyValueService.Insert("QUICK_TASK_LIST_DISPLAY_OPTIONS", displayingOptions));
        }

        public QuickTaskListDisplayOptions GetDefaultQuickTaskListDisplayOptions()
        {
            return new QuickTaskListDisplayOptions();
        }

        /// <summary>
        /// Replaces the stored quick options with an empty instance.
        /// </summary>
        public async Task ResetQuickTaskListDisplayOptions()
        {
            await SaveQuickTaskListDisplayOptions(GetDefaultQuickTaskListDisplayOptions());
        }

        /// <summary>
        /// Each lookup below loads the current options first so the server can narrow the choices
        /// to the active filter, with searchTerm further narrowing by text.
        /// </summary>
        public async Task<IList<Assignee>> GetAdvancedTaskListAssignToOptions(string searchTerm)
        {
            var displayOptions = await GetAdvancedTaskListDisplayOptions();

            return await CallApiAsync(() => ApiService.GetAdvancedTaskListAssignToOptions(displayOptions, searchTerm));
        }

        public async Task<IList<Assignee>> GetQuickTaskListAssignToOptions(string searchTerm)
        {
            var displayOptions = await GetQuickTaskListDisplayOptions();

            return await CallApiAsync(() => ApiService.GetQuickTaskListAssignToOptions(displayOptions, searchTerm));
        }

        public async Task<IList<CorporateDepartment>> GetAdvancedTaskListCorporateDepartmentOptions(string searchTerm)
        {
            var displayOptions = await GetAdvancedTaskListDisplayOptions();

            return await CallApiAsync(() => ApiService.GetAdvancedTaskListCorporateDepartmentOptions(displayOptions, searchTerm));
        }

        public async Task<IList<DistributionDepartment>> GetAdvancedTaskListDistributionDepartmentOptions(string searchTerm)
        {
            var displayOptions = await GetAdvancedTaskListDisplayOptions();

            return await CallApiAsync(() => ApiService.GetAdvancedTaskListDistributionDepartmentOptions(displayOptions, searchTerm));
        }

        public async Task<IList<TaskCategory>> GetAdvancedTaskListTaskCategoryOptions(string searchTerm)
        {
            var displayOptions = await GetAdvancedTaskListDisplayOptions();

            return await CallApiAsync(() => ApiService.GetAdvancedTaskListTaskCategoryOptions(displayOptions, searchTerm));
        }

        /// <summary>
        /// Statistic for the filter panel, computed from the stored quick options, unlike
        /// GetQuickTasksStatistic, which uses fixed arguments.
        /// </summary>
        public async Task<QuickTaskListStatusesStatistic> GetQuickTaskListTaskStatusesStatistic()
        {
            var displayOptions = await GetQuickTaskListDisplayOptions();

            return await CallApiAsync(() => ApiService.GetQuickTaskListTaskStatusesStatistic(displayOptions));
        }

        public async Task<AdvancedTaskListTypesStatistic> GetAdvancedTaskTypesStatisticTask()
        {
            var displayOptions = await GetAdvancedTaskListDisplayOptions();

            return await CallApiAsync(() => ApiService.GetAdvancedTaskListTaskTypesStatistic(displayOptions));
        }

        public async Task<IList <RecurringTaskListCategoryStatistic>> GetRecurringTaskCategoriesStatisticTask()
        {
            var displayOptions = await GetRecurringTaskListDisplayOptions();

            return await CallApiAsync(() => ApiService.GetRecurringTaskListTaskCategoriesStatistic(displayOptions));
        }

        public async Task<QuickTaskListTypesStatistic> GetQuickTaskListTaskTypesStatistic()
        {
            var displayOptions = await GetQuickTaskListDisplayOptions();

            return await CallApiAsync(() => ApiService.GetQuickTaskListTaskTypesStatistic(displayOptions));
        }

        public async Task<IList<User>> GetAdvancedTaskListOwnerOptions(string searchTerm)
        {
            var displayOptions = await GetAdvancedTaskListDisplayOptions();

            return await CallApiAsync(() => ApiService.GetAdvancedTaskListOwnerOptions(displayOptions, searchTerm));
        }

        /// <summary>
        /// Unlike the other advanced lookups, this one sends only the search term and does not load
        /// the stored options.
        /// </summary>
        public Task<IList<Location>> GetAdvancedTaskListLocationOptions(string searchTerm)
        {
            return CallApiAsync(() => ApiService.GetAdvancedTaskListLocationOptions(searchTerm));
        }
        #endregion
    }
}
