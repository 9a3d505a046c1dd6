/*
 * Extends the shared IRepository for AppSettingsData with one dataset-id query, which is marked
 * Obsolete so new callers are flagged.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Data.Models.Settings;

namespace ZennoVex.Services.Data.Repositories.Settings
{
    public interface IAppSettingsRepository : IRepository<AppSettingsData>
    {
        [Obsolete]
        Task<IList<AppSettingsData>> GetAll(string dataSetId);
    }
}
