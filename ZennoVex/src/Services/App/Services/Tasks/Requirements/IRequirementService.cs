/*
 * Declares the contract for task requirements: a DataSetTemplate keyed by task id, lookups,
 * replace-all and synchronization, and three editable properties (status, work effort, rating).
 * Each property follows the same pattern. A deferred method returns a DeferredAction<Requirement>,
 * a Local method applies the change by id, and a Remote method takes the requirement and an
 * OnApiStateChangedDelegate. Attachment deletion has Local and Remote forms only.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.Tasks.Requirements;
using IDataChangeListener = ZennoVex.Services.App.Subscriptions.IDataChangeListener;
using OnApiStateChangedDelegate = ZennoVex.Services.App.Services.OnApiStateChangedDelegate;
using ZennoVex.Services.Data.DataSet;

namespace ZennoVex.Services.App.Services.Tasks.Requirements
{
    public interface IRequirementService : INetworkingService, Subscriptions.IApiStateHolder, Subscriptions.ISender<OnApiStateChangedDelegate>, 
        ISynchronizationService, Subscriptions.ISender<IDataChangeListener>, IDeferrableService<Requirement>
    {
        DataSetTemplate RequirementsByTaskId { get; }

        Task<IList<Requirement>> GetAll(string id);

        Task SynchronizeAllAsync(string id);

        Task ReplaceAll(IList<Requirement> requirements, string taskId);

        Task<Requirement> Get(string id);

        Task Insert(Requirement requirement);

        Task<DeferredAction<Requirement>> ChangeStatus(string id);

        Task ChangeStatusLocal(string id, RequirementStatus requirementStatus);

        Task ChangeStatusRemote(Requirement actionNewState, OnApiStateChangedDelegate apiStateChangedDelegate);

        /// <summary>
        /// The deferred form takes workEffort as an int, while UpdateWorkEffortLocal takes a
        /// string. UpdateRating and UpdateRatingLocal differ in the same way.
        /// </summary>
        Task<DeferredAction<Requirement>> UpdateWorkEffort(string id, int workEffort);

        Task UpdateWorkEffortLocal(string id, string workEffort);

        Task UpdateWorkEffortRemote(Requirement requirement, OnApiStateChangedDelegate apiStateChangedDelegate);

        Task<DeferredAction<Requirement>> UpdateRating(string id, int rating);

        Task UpdateRatingLocal(string id, string rating);

        Task UpdateRatingRemote(Requirement requirement, OnApiStateChangedDelegate apiStateChangedDelegate);

        /// <summary>
        /// The remote form takes the full attachment list; the local form takes the attachments to
        /// delete for that id.
        /// </summary>
        Task DeleteFilesRemote(string id, IList<Attachment> attachments, OnApiStateChangedDelegate apiStateChangedDelegate);

        Task DeleteFilesLocal(string id, IList<Attachment> attachmentsToDelete);
    }
}
