/*
 * Maps KeyValue domain objects to AppSettingsData records, adding deletion by parameter name and
 * an Obsolete GetAll by user id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Settings;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Settings;

namespace ZennoVex.Services.Data.Services.Settings
{
    public interface IAppSettingsDataService : IDataService<KeyValue, AppSettingsData>
    {
        /// <summary>
        /// Overloads the inherited Delete, which takes a KeyValue, with a string parameter name.
        /// </summary>
        Task<DataSetId> Delete(string paramName);

        [Obsolete]
        Task<IList<KeyValue>> GetAll(string userId);
    }
}
