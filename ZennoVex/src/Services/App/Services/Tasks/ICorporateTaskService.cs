/*
 * Declares the contract for corporate tasks: lookup by id or unique guid, synchronization of
 * single and recurring tasks, distribution statistics per location, and lifecycle changes such as
 * distribute, recall, force close, reopen and delete. Changes come in two shapes. Create and Edit
 * return a DeferredAction wrapping a CorporateTask, while CreateRemote and EditRemote take the
 * task plus an OnApiStateChangedDelegate and return a string. Networking, API-state, listener and
 * deferral behaviour comes from the inherited interfaces.
 */
using System.Collections.Generic;
using ZennoVex.Services.App.Models.CustomForms;
using System.Threading.Tasks;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.Tasks;
using IDataChangeListener = ZennoVex.Services.App.Subscriptions.IDataChangeListener;
using OnApiStateChangedDelegate = ZennoVex.Services.App.Services.OnApiStateChangedDelegate;

namespace ZennoVex.Services.App.Services.Tasks
{
    /// <summary>
    /// ISender is inherited twice with different type arguments, once for OnApiStateChangedDelegate
    /// and once for IDataChangeListener. IDeferrableService is closed over CorporateTask, the same
    /// type the DeferredAction results of Create and Edit wrap.
    /// </summary>
    public interface ICorporateTaskService : INetworkingService, Subscriptions.IApiStateHolder, Subscriptions.ISender<OnApiStateChangedDelegate>, IDeferrableService<CorporateTask>, ISynchronizationService, Subscriptions.ISender<IDataChangeListener>
    {
        Task<CorporateTask> Get(string id);

        Task<CorporateTask> GetByUniqueGuid(string uniqueGuid);

        Task<CorporateTask> SynchronizeAsync(string id);

        Task<CorporateTask> SynchronizeRecurringAsync(string id);

        /// <summary>
        /// When omitted, locationId is the string "0", so a caller passing only the task id gets
        /// the statistics for that location value.
        /// </summary>
        Task<CorporateTaskStatistic> GetDistributionStatistics(string id, string locationId = "0");

        Task<DistributedLocation> GetDistributedLocation(string id, string locationId, bool isParentLocationRefresh = false);

        Task CleanDistributedLocation(string id);

        Task<IList<CustomForm>> SynchronizeTasksCustomFormTypesAsync(bool forced, string filter);

        Task<DeferredAction<CorporateTask>> Create(CorporateTask domenModel);

        Task<DeferredAction<CorporateTask>> Edit(CorporateTask task);

        Task<string> CreateRemote(CorporateTask domenModel, OnApiStateChangedDelegate apiStateChangedDelegate);

        Task<string> EditRemote(CorporateTask domenModel, OnApiStateChangedDelegate apiStateChangedDelegate);

        Task<string> Distribute(string corporateTaskId, OnApiStateChangedDelegate apiStateChangedDelegate);

        /// <summary>
        /// The parameter named corporateTaskId is a CorporateTaskVm view model rather than an id
        /// string; the same holds for Reopen.
        /// </summary>
        Task<bool> ForceClose(CorporateTaskVm corporateTaskId);

        Task Reopen(CorporateTaskVm corporateTaskId);

        Task<bool> Recall(string corporateTaskId);

        Task<bool> DeleteRemote(string corporateTaskId);

        Task<bool> DeleteRecurringRemote(string corporateTaskId);

        Task<bool> AcivateRecurring(string corporateTaskId);

        /// <summary>
        /// isSilent defaults to false, so a plain Update(task) call takes the non-silent path.
        /// </summary>
        Task Update(CorporateTask newTask, bool isSilent = false);

        Task Insert(CorporateTask newTask);

        /// <summary>
        /// With no argument, type is TaskType.None.
        /// </summary>
        Task<IList<CorporateTask>> GetAllLocal(TaskType type = TaskType.None);

        Task Delete(CorporateTask actionNewState);

        /// <summary>
        /// Takes the corporate task id, the distributed task id and both the status being left and
        /// the status being entered.
        /// </summary>
        Task InvalidateDistribution(string id, string distributedTaskId, DistributedTaskStatus fromStatus, DistributedTaskStatus toStatus);

        Task InvalidateViewedCounter(string id, string distributedTaskId);

        Task CloseAllByQuickWalkIdLocal(string quickWalkId);

        Task ChangeStatusLocal(string id, CorporateTaskStatus status);

        Task<bool> NudgeReceivers(string corporateTaskId, string message);

        Task<RecurringSchedule> GetRecurringSchedule(RecurringSettings recurringSettings);
    }
}
