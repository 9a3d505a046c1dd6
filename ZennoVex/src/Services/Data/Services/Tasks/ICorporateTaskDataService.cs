/*
 * Extends the deferrable data service for CorporateTask with lookups by unique guid and by quick
 * walk id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.Data.Models.Tasks;

namespace ZennoVex.Services.Data.Services.Tasks
{
    public interface ICorporateTaskDataService : IDeferrableDataService<CorporateTask, CorporateTaskData>
    {
        Task<CorporateTask> GetByUniqueGuid(string uniqueGuid);

        Task<IList<CorporateTask>> GetAllByQuickWalkId(string quickWalkId);

        /// <summary>
        /// A caller that passes no taskType sends TaskType.None.
        /// </summary>
        Task<IList<CorporateTask>> GetAllLocal(TaskType taskType = TaskType.None);
    }
}
