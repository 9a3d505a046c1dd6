/*
 * Serves corporate departments from the local store and refreshes them from the API when a stored
 * timestamp marks the cache as outdated, or when the caller forces it. GetAll reads locally and
 * falls back to a sync only if the store is empty and forced. SynchronizeAll replaces the stored
 * list and records the UTC refresh time under a fixed key, which it reads back on its next call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Services.Api.Services.Common;
using ZennoVex.Services.App.Extensions;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Services.Settings;
using ZennoVex.Services.Data.Models.Common;
using ZennoVex.Services.Data.Services.Common;

namespace ZennoVex.Services.App.Services.Common
{
    internal class CorporateDepartmentService : SynchronizationService<CorporateDepartment, CorporateDepartmentData>, ICorporateDepartmentService
    {
        protected new ICorporateDepartmentApiService ApiService => (ICorporateDepartmentApiService)base.ApiService;
        protected new ICorporateDepartmentDataService DataService => (ICorporateDepartmentDataService)base.DataService;

        private IUserKeyValueService UserKeyValueService =>
            Locator.Current.GetService<IUserKeyValueService>();

        internal CorporateDepartmentService(ICorporateDepartmentDataService dataService,
            ICorporateDepartmentApiService apiService)
            : base
                (dataService, apiService)
        {

        }

        public async Task<IList<CorporateDepartment>> GetAll(bool forced = false)
        {
            return await RunAsync(async () =>
            {
                var departments = await DataService.GetAll();
                // A null result compares unequal to 0, so only an empty list with forced set
                // triggers a sync. A null sync result leaves the empty list in place.
                if (departments?.Count == 0 && forced)
                {
                    var synchDepartments = await SynchronizeAll(forced);
                    if (synchDepartments != null)
                    {
                        departments = synchDepartments;
                    }
                }

                return departments;
            });
        }

        public async Task<IList<CorporateDepartment>> SynchronizeAll(bool forced = false)
        {
            // This key must match the one written after replacement below, or every call would
            // treat the data as outdated.
            var lastUpdateDate = await UserKeyValueService.Get<DateTime>("DEPARTMENTS_LAST_UPDATE_DATE");

            if (lastUpdateDate.IsTaskMistDataOutdated() || forced)
            {
                return await SynchronizeAsync(
                    async () => await ApiService.GetAll(),
                    async (model) =>
                    {
                        var dataSetId = await DataService.ReplaceAll(model);
                        // The timestamp is written only after the store has been replaced inside
                        // the sync callback.
                        await UserKeyValueService.Insert("DEPARTMENTS_LAST_UPDATE_DATE", DateTime.UtcNow);
                        return dataSetId;
                    },
                    useOffline: true);
            }

            // When the data is fresh and not forced, the local list is returned without calling
            // the API.
            return await DataService.GetAll();
        }

        public Task<CorporateDepartment> Get(string id)
        {
            // Reads only the local store, with no fallback to the API.
            return RunAsync(() => DataService.Get(id));
        }
    }
}
