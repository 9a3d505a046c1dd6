/*
 * Declares the contract for distributed tasks, the per-assignee records linked to a parent
 * corporate task, a quick walk or a store visit. It exposes three DataSetTemplate queries, local
 * and remote status and assignee changes, bulk synchronization and help requests. ChangeStatus and
 * ChangeAssignee return a DeferredAction<DistributedTask>, which lines up with the
 * IDeferrableService<DistributedTask> base. The matching Remote methods take the changed task and
 * an optional OnApiStateChangedDelegate.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Models.StoreVisits;
using IDataChangeListener = ZennoVex.Services.App.Subscriptions.IDataChangeListener;
using OnApiStateChangedDelegate = ZennoVex.Services.App.Services.OnApiStateChangedDelegate;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Api.Models.Tasks;
using ZennoVex.Services.Api.Models;

namespace ZennoVex.Services.App.Services.Tasks
{
    /// <summary>
    /// Combines networking, API-state, synchronization and deferral contracts with two ISender
    /// bases, one for API-state callbacks and one for data change listeners.
    /// </summary>
    public interface IDistributedTaskService : INetworkingService, Subscriptions.IApiStateHolder,
        Subscriptions.ISender<OnApiStateChangedDelegate>, ISynchronizationService,
        Subscriptions.ISender<IDataChangeListener>, IDeferrableService<DistributedTask>
    {
        /// <summary>
        /// Read-only templates keyed by store visit with section and question, by store visit
        /// alone, and by parent task. Their names are the only hint at each query's key.
        /// </summary>
        DataSetTemplate DistributedTasksByStoreVisitIdAndSectionIdAndQuestionId { get; }

        DataSetTemplate DistributedTasksByStoreVisitId { get; }

        DataSetTemplate DistributedTasksByParentTaskId { get; }

        Task<DistributedTask> Get(string id);

        Task<DistributedTask> SynchronizeAsync(string id);

        Task Insert(DistributedTask map);

        Task<DistributedTask> SynchronizeStoreVisitTaskAsync(string id);

        Task DeleteLocal(string id);

        Task CreateFromCorporateTask(CorporateTask corporateTask);

        /// <summary>
        /// localChangeOnly defaults to false and comment to null, so ChangeStatus(id, status) takes
        /// the non-local path with no comment attached.
        /// </summary>
        Task<DeferredAction<DistributedTask>> ChangeStatus(string id, DistributedTaskStatus status, bool localChangeOnly = false, Comment comment = null);

        Task ChangeStatusLocal(string id, DistributedTaskStatus status);

        /// <summary>
        /// apiStateChangedDelegate is optional and defaults to null; the same default applies to
        /// ChangeAssigneeRemote.
        /// </summary>
        Task ChangeStatusRemote(DistributedTask actionNewState, OnApiStateChangedDelegate apiStateChangedDelegate = null);

        Task<DeferredAction<DistributedTask>> ChangeAssignee(string id, User user, bool needToNotify);

        Task ChangeAssigneeRemote(DistributedTask actionNewState, OnApiStateChangedDelegate apiStateChangedDelegate = null);

        Task UpdateCommentsCount(string taskDetailId, int count);

        Task<IList<DistributedTask>> GetAllByQuickWalkId(string quickWalkId);

        Task<IList<DistributedTask>> GetAllByParentTaskId(string parentTaskId);

        /// <summary>
        /// Unlike ChangeStatus, the bulk variants default localChangeOnly to true, so callers must
        /// pass false explicitly to get the non-local path.
        /// </summary>
        Task ChangeStatusForAllByParentTaskId(string id, DistributedTaskStatus status, bool localChangeOnly = true);

        Task ChangeStatusForAllByQuickWalkId(string quickWalkId, DistributedTaskStatus status, bool localChangeOnly = true);

        Task ChangeAssigneeLocal(string id, User user);

        Task<IList<MinifiedDistributedTask>> SynchronizeDistributedTasks(string parentTaskId);

        Task DeleteAll(IList<DistributedTask> tasks);

        Task<bool> DeleteRemote(string taskDetailId);

        /// <summary>
        /// This is the one method that returns the API layer's BaseResponseDto&lt;long?&gt; rather
        /// than an app model.
        /// </summary>
        Task<BaseResponseDto<long?>> RequestHelp(string id, RequestHelpModel model);

        /// <summary>
        /// Synchronous and returns nothing, so a caller gets no completion signal from this call.
        /// </summary>
        void LaunchFollowUpTasksSynchronization();

        /// <summary>
        /// loadAll defaults to false; the result is a list of DistributedTask, while
        /// SynchronizeDistributedTasks returns MinifiedDistributedTask entries for one parent.
        /// </summary>
        Task<IList<DistributedTask>> SynchronizeAll(IList<string> parentIds, bool loadAll = false);

        Task InsertAll(IList<DistributedTask> distributedTasks);

        Task<IList<DistributedTask>> GetAllAutoCreatedByQuestionId(string questionId);

        Task<bool> LinkStoreVisit(string id, StoreVisit storeVisit);
    }
}
