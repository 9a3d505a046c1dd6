/*
 * Declares the contract for subtasks of a task: a DataSetTemplate keyed by task id, lookups,
 * inserts and synchronization, plus status changes in deferred, local and remote forms. Unlike the
 * sibling task services, it does not inherit IDeferrableService. ChangeStatus instead returns a
 * DeferredAction over SubtasksActionState, so one action covers several subtasks.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.Services.App.Models.Tasks;
using IDataChangeListener = ZennoVex.Services.App.Subscriptions.IDataChangeListener;
using OnApiStateChangedDelegate = ZennoVex.Services.App.Services.OnApiStateChangedDelegate;
using ZennoVex.Services.Data.DataSet;

namespace ZennoVex.Services.App.Services.Tasks
{
    public interface ISubtaskService : INetworkingService, Subscriptions.IApiStateHolder, Subscriptions.ISender<OnApiStateChangedDelegate>, 
        ISynchronizationService, Subscriptions.ISender<IDataChangeListener>
    {
        DataSetTemplate SubtasksByTaskId { get; }

        Task<IList<Subtask>> GetAllAsync(string id);

        /// <summary>
        /// isCorporate defaults to false, so SynchronizeAllAsync(taskId) takes the non-corporate
        /// path.
        /// </summary>
        Task SynchronizeAllAsync(string taskId, bool isCorporate = false);

        Task<Subtask> Get(string id);

        Task Insert(Subtask subtask);

        /// <summary>
        /// ids is a params array, so zero, one or many subtask ids can be passed after the flag.
        /// </summary>
        Task<DeferredAction<SubtasksActionState>> ChangeStatus(SubtaskStatus status,bool isValidationNeeded, params string[] ids);

        Task ChangeStatusLocal(IList<Subtask> subtasks);

        Task ChangeStatusRemote(IList<Subtask> subtasks, OnApiStateChangedDelegate onApiStateChangedDelegate);

        Task InsertAll(List<Subtask> subtasks);

        Task<IList<Subtask>> GetAllByTaskIdAndStatus(string taskId, SubtaskStatus status);
    }
}
