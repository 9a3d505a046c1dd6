/*
 * Caches task categories locally and refreshes the whole set from the API when the stored date
 * reads as outdated or a caller forces it. GetAll reads the store and forces a sync only when that
 * read is empty. Get reads only the store.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Services.Common;
using ZennoVex.Services.App.Extensions;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Services.Settings;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Common;
using ZennoVex.Services.Data.Services.Common;
using Splat;

namespace ZennoVex.Services.App.Services.Common
{
    internal class TaskCategoryService : SynchronizationService<TaskCategory, TaskCategoryData>, ITaskCategoryService
    {
        /// <summary>
        /// The data service's default data set template, exposed as is.
        /// </summary>
        public new DataSetTemplate DefaultTaskCategoryDataSetTemplate => DataService.DefaultTaskCategoryDataSetTemplate;

        protected new ITaskCategoryApiService ApiService => (ITaskCategoryApiService)base.ApiService;

        protected new ITaskCategoryDataService DataService => (ITaskCategoryDataService)base.DataService;

        private IUserKeyValueService UserKeyValueService => Locator.Current.GetService<IUserKeyValueService>();

        internal TaskCategoryService(ITaskCategoryDataService dataService, ITaskCategoryApiService apiService) : base(dataService, apiService)
        { }

        public async Task<IList<TaskCategory>> GetAll(bool forced = false)
        {
            return await RunAsync(async () =>
            {
                var taskCategories = await DataService.GetAll();
                // Only an empty list with forced set triggers a sync; a null result skips it and
                // is returned unchanged.
                if (taskCategories?.Count == 0 && forced)
                {
                    var newtaskCategories = await SynchronizeAll(forced);
                    if (newtaskCategories != null)
                    {
                        // The synced list replaces the empty one only when the sync produced a
                        // result; otherwise the empty list is returned.
                        taskCategories = newtaskCategories;
                    }
                }

                return taskCategories;
            });
        }

        public async Task<IList<TaskCategory>> SynchronizeAll(bool forced = false)
        {
            var lastUpdate = await UserKeyValueService.Get<DateTime>("TASK_CATEGORIES_LAST_UPDATE_DATE");
            // Outdated is judged by IsTaskMistDataOutdated on the stored date, or the check is
            // bypassed by forced. Otherwise the stored categories are returned.
            if (lastUpdate.IsTaskMistDataOutdated() || forced)
            {
                return await SynchronizeAsync(async () =>
                {
                    return await ApiService.GetAll();
                },
                async (model) =>
                {
                    var dataSetId = await DataService.ReplaceAll(model);

                    // The date is saved after ReplaceAll succeeds, so a failed replace leaves the
                    // old date in place.
                    await UserKeyValueService.Insert("TASK_CATEGORIES_LAST_UPDATE_DATE", DateTime.UtcNow);
                    return dataSetId;
                }, null, nameof(SynchronizeAll));
            }

            return await DataService.GetAll();
        }

        public Task<TaskCategory> Get(string id)
        {
            // Returns the task from RunAsync directly instead of awaiting it; a missing id is
            // never synced here.
            return RunAsync(() =>
            {
                return DataService.Get(id);
            });
        }
    }
}
