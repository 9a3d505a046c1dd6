/*
 * Keeps a local store of distribution departments in step with the server and hands them out
 * sorted by name. SynchronizeAll reads the last-update date from the user key-value store, asks
 * the API for departments since that date, writes them locally and then stores the current UTC
 * time as the next date. Both read paths sort by Name on every call, whatever order the store
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Services.Settings;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Common;
using ZennoVex.Services.Data.Services.Common;
using ZennoVex.Services.Api.Services.Common;
using Splat;

namespace ZennoVex.Services.App.Services.Common
{
    internal class DistributionDepartmentService : SynchronizationService<DistributionDepartment, DistributionDepartmentData>, IDistributionDepartmentService
    {
        /// <summary>
        /// The casts always succeed, because the constructor only accepts the department-specific
        /// data and API services and passes them to the base.
        /// </summary>
        protected new IDistributionDepartmentApiService ApiService => (IDistributionDepartmentApiService)base.ApiService;

        protected new IDistributionDepartmentDataService DataService => (IDistributionDepartmentDataService)base.DataService;

        private IUserKeyValueService UserKeyValueService => Splat.Locator.Current.GetService<IUserKeyValueService>();

        internal DistributionDepartmentService(IDistributionDepartmentDataService dataService, IDistributionDepartmentApiService apiService) : base(dataService, apiService)
        {
            
        }

        public async Task<IList<DistributionDepartment>> SynchronizeAll()
        {
            DateTime lastUpdateDate = await UserKeyValueService.Get<DateTime>(UserSettingsKeys.DistributionDepartmentsLastUpdateKey);

            return await SynchronizeAsync(
                    async () => await ApiService.GetAll(lastUpdateDate),
                    async model =>
                    {
                        // The existing rows are read first, so the delete below only runs when
                        // there is something to remove.
                        IList<DistributionDepartment> oldModels = await DataService.GetAll();

                        // A full answer (no stored date yet) replaces the whole local set, so
                        // departments dropped on the server do not linger; a later answer holds only
                        // the departments changed since the date, which the insert below updates in place.
                        if (oldModels.Any() && lastUpdateDate == default) await DataService.DeleteAll(oldModels);

                        model = model.OrderBy(x => x.Name).ToList();

                        await DataService.InsertAll(model);

                        // The date is taken after the insert, in UTC, and becomes the since-date
                        // of the next SynchronizeAll call.
                        await UserKeyValueService.Insert(UserSettingsKeys.DistributionDepartmentsLastUpdateKey, DateTime.UtcNow);

                        // The second lambda's result is the data set id handed back to
                        // SynchronizeAsync.
                        return DataService.GetGlobalBroadcastId();
                    });
        }

        /// <summary>
        /// The base class calls this to answer for a data set; sorting here keeps those answers in
        /// the same Name order as GetAll().
        /// </summary>
        protected override async Task<IList<DistributionDepartment>> GetAll(DataSetId dataSetId)
        {
            var result = await base.GetAll(dataSetId);

            return result.OrderBy(x => x.Name).ToList();
        }

        public async Task<IList<DistributionDepartment>> GetAll()
        {
            IList<DistributionDepartment> result = await DataService.GetAll();

            return result.OrderBy(x => x.Name).ToList();
        }
    }
}
