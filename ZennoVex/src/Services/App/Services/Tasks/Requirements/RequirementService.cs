/*
 * Keeps a task's requirements in the local data store in step with the API, and turns user edits
 * into deferred actions. Reads go to the data service, and full syncs pull from the API and then
 * replace the task's stored set. Completing a requirement, or setting its work effort or rating,
 * builds an old/new state pair and enqueues it. Matching Local and Remote methods then write the
 * change to the store and send it to the API. File deletions change the requirement only once no
 * attachment of the same type is left for the task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Services.Tasks.Requirements;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.Services.App.Models.Tasks.Requirements;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Tasks.Requirements;
using ZennoVex.Services.Data.Services.Tasks.Requirements;

namespace ZennoVex.Services.App.Services.Tasks.Requirements
{
    /// <summary>
    /// Binds the generic deferrable base to Requirement and RequirementData, and adds
    /// requirement-specific calls on top of the base's store and API helpers.
    /// </summary>
    internal class RequirementService :
        DeferrableService<Requirement, RequirementData>,
        IRequirementService
    {
        public DataSetTemplate RequirementsByTaskId => DataService.RequirementsByTaskId;
        /// <summary>
        /// Hides the base property and casts it to the requirement interface; the cast holds
        /// because the constructor only accepts IRequirementApiService.
        /// </summary>
        protected new IRequirementApiService ApiService => (IRequirementApiService) base.ApiService;
        protected new IRequirementDataService DataService => (IRequirementDataService) base.DataService;
        /// <summary>
        /// Resolved from Splat's Locator on every access, not injected, so these services must be
        /// registered before any method that touches them runs.
        /// </summary>
        protected IDistributedTaskService DistributedTaskService => Locator.Current.GetService<IDistributedTaskService>();
        protected IAttachmentService AttachmentService => Locator.Current.GetService<IAttachmentService>();

        internal RequirementService(IRequirementDataService dataService, IRequirementApiService apiService)
            : base(dataService, apiService)
        {
        }

        public async Task<IList<Requirement>> GetAll(string id)
        {
            return await RunAsync(async () => { return await DataService.GetAllByTaskId(id); });
        }

        public async Task SynchronizeAllAsync(string id)
        {
            // Pulls the task's requirements from the API and hands them to UpdateRequirements,
            // which may also sync attachments before replacing the stored set for this task id.
            await SynchronizeAsync(async () => { return await ApiService.GetAllByTaskId(id); }
                , model => { return UpdateRequirements(model, id); }, null, nameof(SynchronizeAllAsync));
        }

        public async Task ReplaceAll(IList<Requirement> requirements, string taskId)
        {
            await UpdateDataAsync(model => { return UpdateRequirements(model, taskId); }, requirements);
        }

        public async Task<Requirement> Get(string id)
        {
            return await RunAsync(async () => { return await DataService.Get(id); });
        }

        public async Task Insert(Requirement requirement)
        {
            await UpdateDataAsync(DataService.Insert, requirement);
        }

        public async Task<DeferredAction<Requirement>> ChangeStatus(string id)
        {
            // Unlike the work-effort and rating variants, this action is marked Replaceable and
            // carries no DisplayInfo; both variants pass the same Completed target status.
            return await Task.Run(async () => await RunAsync(async () =>
            {
                var oldState = await DataService.Get(id);
                var newState = oldState.Copy();
                newState.Status = RequirementStatus.Completed;
                var deferredAction = new DeferredAction<Requirement>
                {
                    NewState = newState,
                    OldState = oldState,
                    Type = DeferredActionType.RequirementCompletion,
                    Replaceable = true
                };

                return await DeferredActionService.EnqueueDeferredAction(deferredAction);
            }));
        }

        public async Task ChangeStatusRemote(Requirement requirement, OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            // Only a completed requirement reaches the API; any other status invokes the delegate
            // with a fresh ApiState, so the caller still gets a callback without a network call.
            if (requirement.Status == RequirementStatus.Completed)
                await CallApiAsync(async () => { return await ApiService.Complete(requirement.TaskId, requirement); }, apiStateChangedDelegate);
            else
            {
                apiStateChangedDelegate?.Invoke(this, new ApiState());
            }
        }

        public async Task ChangeStatusLocal(string id, RequirementStatus status)
        {
            var data = await Get(id);

            if (data != null)
            {
                data.Status = status;
                // The timestamp is set only on completion and uses local time; other statuses keep
                // their previous UpdatedAt.
                if (data.Status == RequirementStatus.Completed)
                    data.UpdatedAt = DateTime.Now;
                // Insert is used as the write path for an existing record as well, so the stored
                // requirement is overwritten by id.
                await UpdateDataAsync(DataService.Insert, data);
            }
        }

        public async Task<DeferredAction<Requirement>> UpdateWorkEffort(string id, int workEffort)
        {
            return await RunAsync(async () =>
            {
                var oldState = await DataService.Get(id);
                var task = await DistributedTaskService.Get(oldState.TaskId);
                // DisplayInfo is set on the old state before Copy is taken, so the details from
                // the distributed task are in place when the new state is made from it.
                oldState.DisplayInfo = new ActionDisplayInfo { Id = task.Id, User = task?.AssignedUser, Info = task?.Creator?.Name, Date = task?.DueDate, Title = task?.Title};
                var newState = oldState.Copy();
                newState.Status = RequirementStatus.Completed;
                // The value is stored as text; a work effort of 8 becomes "8", and the matching
                // Local and Remote methods take and send that string.
                newState.Value = workEffort.ToString();
                var deferredAction = new DeferredAction<Requirement>
                {
                    NewState = newState,
                    OldState = oldState,
                    Type = DeferredActionType.RequirementWorkEffortCompletion
                };

                return await DeferredActionService.EnqueueDeferredAction(deferredAction);
            });
        }
        /// <summary>
        /// Writes only the value; the Completed status set in the deferred action's new state is
        /// not applied here.
        /// </summary>
        public async Task UpdateWorkEffortLocal(string id, string workEffort)
        {
            var data = await Get(id);
            data.Value = workEffort;

            await UpdateDataAsync(DataService.Insert, data);
        }

        public async Task UpdateWorkEffortRemote(Requirement requirement, OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            // The API call is keyed by the requirement's TaskId, and the requirement's own id is
            // not sent.
            await CallApiAsync(async () => { return await ApiService.UpdateWorkEffort(requirement.TaskId, requirement.Value); }, apiStateChangedDelegate);
        }

        public async Task<DeferredAction<Requirement>> UpdateRating(string id, int rating)
        {
            return await Task.Run(async () => await RunAsync(async () =>
            {
                var oldState = await DataService.Get(id);
                var task = await DistributedTaskService.Get(oldState.TaskId);
                oldState.DisplayInfo = new ActionDisplayInfo { Id = task.Id, User = task?.AssignedUser, Info = task?.Creator?.Name, Date = task?.DueDate, Title = task?.Title };
                var newState = oldState.Copy();
                newState.Status = RequirementStatus.Completed;
                newState.Value = rating.ToString();
                var deferredAction = new DeferredAction<Requirement>
                {
                    NewState = newState,
                    OldState = oldState,
                    Type = DeferredActionType.RequirementRatingCompletion
                };

                return await DeferredActionService.EnqueueDeferredAction(deferredAction);
            }));
        }

        public async Task UpdateRatingLocal(string id, string rating)
        {
            var data = await Get(id);
            data.Value = rating;

            await UpdateDataAsync(DataService.Insert, data);
        }

        public async Task UpdateRatingRemote(Requirement requirement, OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            await CallApiAsync(async () => { return await ApiService.UpdateRating(requirement.TaskId, requirement.Value); }, apiStateChangedDelegate);
        }

        /// <summary>
        /// Acts only on FileUpload requirements. The type of the first attachment selects which
        /// stored attachments are counted, so the list is expected to hold a single type.
        /// </summary>
        public async Task DeleteFilesRemote(string id, IList<Attachment> attachments, OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            var requirement = await Get(id);
            if (requirement != null && requirement.Type == RequirementType.FileUpload)
            {
                var existingAttachmentsFromSameType = await AttachmentService.GetAll(requirement.TaskId, attachments?.FirstOrDefault()?.Type);
                
                // The server file is deleted only when no local attachment of that type remains,
                // which suggests the local removal is expected to run first.
                if (!existingAttachmentsFromSameType.Any())
                {
                    var result = await CallApiAsync(async () =>
                    {
                        return await ApiService.DeleteFile(requirement.Id, attachments?.FirstOrDefault()?.FileName);
                    }, apiStateChangedDelegate);
                    if (result)
                       SynchronizeAllAsync(requirement.TaskId);
                }
            }
        }

        public async Task DeleteFilesLocal(string id, IList<Attachment> attachmentsToDelete)
        {
            var requirement = await Get(id);
            // There is no FileUpload check here. An empty list skips the method, while a null list
            // would throw on Any before the later null-conditional calls.
            if (requirement != null && attachmentsToDelete.Any())
            {
                var existingAttachmentsFromSameType = await AttachmentService.GetAll(requirement.TaskId, attachmentsToDelete?.FirstOrDefault()?.Type);

                if (!existingAttachmentsFromSameType.Any())
                {
                    // With the last attachment of that type gone, the requirement falls back to
                    // NotCompleted, and Insert overwrites the stored copy.
                    requirement.Status = RequirementStatus.NotCompleted;
                    await Insert(requirement);
                }
            }
        }

        /// <summary>
        /// Returns null for a null model, leaving the stored requirements untouched. Otherwise it
        /// replaces the whole set for taskId and returns the data service's result.
        /// </summary>
        private async Task<DataSetId> UpdateRequirements(IList<Requirement> model, string taskId)
        {
            if (model != null)
            {
                // When any requirement is a file upload, the parent's attachments are synced first
                // so that attachment counts used by the delete methods match the server. This is
                // skipped when the task has no parent.
                if (model.FirstOrDefault(x => x.Type == RequirementType.FileUpload) != null)
                {
                    var distributedTask = await DistributedTaskService.Get(taskId);
                    if (distributedTask.Parent != null)
                        await AttachmentService.SynchronizeAllAsync(AttachmentType.DistributedTask, distributedTask.Id,
                            distributedTask.Parent.UniqueGuid);
                }

                return await DataService.ReplaceAll(model, taskId);
            }
            return null;
        }
    }
}
