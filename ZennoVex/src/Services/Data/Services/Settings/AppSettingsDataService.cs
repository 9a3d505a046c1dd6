/*
 * Persists key-value app settings, adding deletion by parameter name and a per-user read.
 * Subclasses reuse all of it with a different repository.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Settings;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Settings;
using ZennoVex.Services.Data.Repositories.Settings;

namespace ZennoVex.Services.Data.Services.Settings
{
    internal class AppSettingsDataService : DataService<KeyValue, AppSettingsData>, IAppSettingsDataService
    {
        protected new IAppSettingsRepository Repository => (IAppSettingsRepository)base.Repository;

        public AppSettingsDataService(IAppSettingsRepository repository) : base(repository)
        { }

        /// <summary>
        /// Looks the setting up by name; the data set id is taken from the row before it is
        /// deleted, and a missing setting returns null without touching the repository.
        /// </summary>
        public async Task<DataSetId> Delete(string paramName)
        {
            var settingData = await Repository.Get(paramName);
            if (settingData != null)
            {
                var dataSetId = GetDataSetId(settingData);
                await Repository.Delete(settingData);
                return dataSetId;
            }

            return null;
        }

        public async Task<IList<KeyValue>> GetAll(string userId)
        {
            // The repository filters by userId and the rows are mapped to KeyValue.
            var data = await Repository.GetAll(userId);
            return MapToEntitiesList(data);
        }
    }
}
