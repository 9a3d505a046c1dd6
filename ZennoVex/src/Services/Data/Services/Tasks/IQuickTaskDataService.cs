/*
 * Declares storage for quick tasks on top of the deferrable data service. Lookups go by store
 * visit ids, quick walk ids, unique guid or question. Two replace methods rewrite the tasks of one
 * quick walk, and a get/delete pair handles the deferred action states of one quick walk and
 * action id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Tasks;

namespace ZennoVex.Services.Data.Services.Tasks
{
    public interface IQuickTaskDataService : IDeferrableDataService<QuickTask, QuickTaskData>
    {
        DataSetTemplate QuickTasksByQuickWalkId { get; }

        Task<IList<QuickTask>> GetAllByStoreVisitIds(IEnumerable<string> storeVisitIds);

        Task<DataSetId> ReplaceAllQuickWalkTasks(IEnumerable<QuickTask> dataQuickTasks, string quickWalkId);

        /// <summary>
        /// Has the same signature as ReplaceAllQuickWalkTasks; only the name tells the two apart.
        /// </summary>
        Task<DataSetId> ReplaceAllNonLocalQuickWalkTasks(IEnumerable<QuickTask> dataQuickTasks, string quickWalkId);

        Task<QuickTask> GetByUniqueGuid(string uniqueGuid);

        Task<IList<QuickTask>> GetAllByQuickWalkId(string id);

        /// <summary>
        /// onlyLocal defaults to false, so a call with just the ids sends false.
        /// </summary>
        Task<IList<QuickTask>> GetAllByQuickWalkIds(IEnumerable<string> ids, bool onlyLocal = false);

        Task<IList<QuickTask>> GetAllAutoCreatedByQuestionId(string questionId);

        /// <summary>
        /// Returns a List rather than an IList. The pair with
        /// DeleteAllQuickWalkTasksDeferredActionStates is keyed by the same quick walk id and
        /// action id.
        /// </summary>
        Task<List<QuickTask>> GetAllQuickWalkTasksDeferredActionStates(string quickWalkId, string actionId);

        Task DeleteAllQuickWalkTasksDeferredActionStates(string quickWalkId, string actionId);
    }
}
