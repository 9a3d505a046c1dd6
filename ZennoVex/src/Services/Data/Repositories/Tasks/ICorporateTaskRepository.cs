/*
 * Joins the deferrable and plain repository contracts for CorporateTaskData with a lookup by
 * unique guid and a local-records query.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.Data.Models.Tasks;

namespace ZennoVex.Services.Data.Repositories.Tasks
{
    public interface ICorporateTaskRepository : IDeferrableRepository<CorporateTaskData>, IRepository<CorporateTaskData>
    {
        Task<CorporateTaskData> GetByUniqueGuid(string uniqueGuid);
        /// <summary>
        /// taskType defaults to TaskType.None when omitted.
        /// </summary>
        Task<IList<CorporateTaskData>> GetAllLocal(TaskType taskType = TaskType.None);
    }
}
