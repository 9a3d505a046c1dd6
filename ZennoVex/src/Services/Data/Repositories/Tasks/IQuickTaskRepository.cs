/*
 * Joins the deferrable and plain repository contracts for QuickTaskData, adding lookups by quick
 * walk, store visit, parent task, unique guid and question id, plus batch forms taking id
 * sequences.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Data.Models.Tasks;

namespace ZennoVex.Services.Data.Repositories.Tasks
{
    public interface IQuickTaskRepository : IDeferrableRepository<QuickTaskData>, IRepository<QuickTaskData>
    {
        Task<IList<QuickTaskData>> GetAllByQuickWalkId(string quickWalkId);
        Task<IList<QuickTaskData>> GetAllByStoreVisitId(string storeVisitId);
        Task<IList<QuickTaskData>> GetAllByParentTaskId(string parentTaskId);
        Task<IList<QuickTaskData>> GetAllByStoreVisitIds(IEnumerable<string> storeVisitIds);
        Task<QuickTaskData> GetByUniqueGuid(string uniqueGuid);
        /// <summary>
        /// onlyLocal has no default, so every caller must choose whether to restrict the result.
        /// </summary>
        Task<IList<QuickTaskData>> GetAllByQuickWalkIds(IEnumerable<string> ids, bool onlyLocal);
        Task DeleteAllNonLocalByQuickWalkIds(IEnumerable<string> quickWalkIds);
        Task<IList<QuickTaskData>> GetAllAutoCreatedByQuestionId(string questionId);
    }
}
