/*
 * Keeps the locally stored distributed tasks in step with the server and applies user changes to
 * them. Local reads go through RunAsync on the data service, while server fetches go through
 * SynchronizeAsync, which passes the API result to a callback that writes it to the store. Status
 * and assignee changes are queued as deferred actions that carry the old and new state; the paired
 * Local and Remote methods write such a change to the store or send it to the API. Follow-up
 * synchronization fetches tasks by last update date in pages of SynchronizationLimit, and
 * previousLastUpdate is shared between calls so the same page is not fetched twice. Collaborating
 * services are resolved from the Splat locator on every access.
 */
using Splat;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Tasks;
using ZennoVex.Services.Api.Services.Tasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.StoreVisits;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Tasks;
using ZennoVex.Services.Data.Services.Tasks;
using ZennoVex.Services.App.Services.Tasks.Requirements;
using ZennoVex.Services.App.Services.QuickWalks;
using ZennoVex.Services.App.Services.Tasks;

namespace ZennoVex.Services.App.Services.Tasks
{
    internal class DistributedTaskService : DeferrableService<DistributedTask, DistributedTaskData>, IDistributedTaskService
    {
        /// <summary>
        /// Last update date that SynchronizeAll saw on its previous call. It stays set only after a
        /// full page and is cleared after a partial page, a failed fetch or a skipped repeat. Only
        /// SynchronizeAll reads or writes it.
        /// </summary>
        private DateTimeOffset? previousLastUpdate;

        /// <summary>
        /// Page size for follow-up synchronization. A result with this many tasks means more may
        /// remain on the server.
        /// </summary>
        public const int SynchronizationLimit = 100;

        /// <summary>
        /// These data set templates are passed straight through from the data service.
        /// </summary>
        public DataSetTemplate DistributedTasksByStoreVisitId
        {
            get => DataService.DistributedTasksByStoreVisitId;
        }

        public DataSetTemplate DistributedTasksByStoreVisitIdAndSectionIdAndQuestionId
        {
            get => DataService.DistributedTasksByStoreVisitIdAndSectionIdAndQuestionId;
        }

        public DataSetTemplate DistributedTasksByParentTaskId
        {
            get => DataService.DistributedTasksByParentTaskId;
        }

        /// <summary>
        /// Cast the base services to the task-specific interfaces so that calls only tasks have can
        /// be reached.
        /// </summary>
        protected new IDistributedTaskApiService ApiService => (IDistributedTaskApiService)base.ApiService;

        protected new IDistributedTaskDataService DataService => (IDistributedTaskDataService)base.DataService;

        /// <summary>
        /// Each of these services is looked up in Splat's locator at every access and not held in a
        /// field. GetService returns null for a type that is not registered.
        /// </summary>
        private ILocationService LocationService => Locator.Current.GetService<ILocationService>();

        private IStoreVisitService StoreVisitService => Locator.Current.GetService<IStoreVisitService>();

        private IUserProfileService UserProfileService => Locator.Current.GetService<IUserProfileService>();

        private ICorporateTaskService CorporateTaskService => Locator.Current.GetService<ICorporateTaskService>();

        private IRequirementService RequirementService => Locator.Current.GetService<IRequirementService>();

        private IQuickWalkService QuickWalkService => Locator.Current.GetService<IQuickWalkService>();

        protected ISynchronizationCoordinator SynchronizationCoordinator => Locator.Current.GetService<ISynchronizationCoordinator>();

        internal DistributedTaskService(IDistributedTaskDataService dataService, IDistributedTaskApiService apiService) : base(dataService, apiService)
        {
        }

        /// <summary>
        /// For FollowUpTasks, loads every store visit id and synchronizes one page for them. The
        /// return value means another call is needed: 100 results return true and skip cleanup,
        /// while 40 results run CleanUpOutdated and return false. A null result returns false with
        /// no cleanup. Every other target does nothing and returns false.
        /// </summary>
        public override async Task<bool> SynchronizeData(SynchronizationTarget? target)
        {
            switch (target)
            {
                case SynchronizationTarget.FollowUpTasks:
                    var parentIds = await RunAsync(StoreVisitService.GetAllIds);
                    var results = await SynchronizeAll(parentIds);
                    if (results == null)
                    {
                        return false;
                    }
                    else
                    {
                        if (results.Count < SynchronizationLimit)
                            await CleanUpOutdated(parentIds);
                        return results.Count >= SynchronizationLimit;
                    }
                case SynchronizationTarget.QuickWalkTasks:
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Passes this service and the follow-up target to the coordinator.
        /// </summary>
        public void LaunchFollowUpTasksSynchronization()
        {
            SynchronizationCoordinator.StartSynchronization(this, SynchronizationTarget.FollowUpTasks);
        }

        public async Task<DistributedTask> Get(string id)
            => await RunAsync(async () => await DataService.Get(id));

        /// <summary>
        /// Only a numeric id is sent to the server. An id such as "abc" returns null without any
        /// API call.
        /// </summary>
        public async Task<DistributedTask> SynchronizeAsync(string id)
        {
            if (long.TryParse(id, out long longId))
            {
                return await SynchronizeAsync(async () => await ApiService.Get(longId),
                    UpdateDistributedTask);
            }
            return null;
        }

        public async Task Insert(DistributedTask task)
            => await UpdateDataAsync(DataService.Insert, task);

        /// <summary>
        /// Sync task updated by a store visit users
        /// </summary>
        /// <param name="id">id of the task</param>
        /// <returns>Returns the updated task</returns>
        public async Task<DistributedTask> SynchronizeStoreVisitTaskAsync(string id)
        {
            // long.Parse throws for a non-numeric id inside the fetch delegate, unlike
            // SynchronizeAsync(string), which returns null for such an id.
            return await SynchronizeAsync(async () => await ApiService.GetStoreVisitTask(long.Parse(id)),
                    UpdateDistributedTask);
        }

        /// <summary>
        /// Builds a local task from a quick task, taking its id, with a new parent corporate task
        /// already marked Distributed. The parent location is looked up by the quick task's
        /// SelectedLocationId.
        /// </summary>
        public async Task<DistributedTask> CreateFromQuickTask(QuickTask task)
        {
            var distributedTask = new DistributedTask
            {
                Title = task.Title,
                Description = task.Description,
                StartDate = task.CreatedAt,
                Parent = new CorporateTask
                {
                    UniqueGuid = task.UniqueGuid,
                    Status = CorporateTaskStatus.Distributed,
                    DistributionDate = task.CreatedAt,
                    ParentStoreVisitId = task.StoreVisitId,
                    AssignedRole = task.AssignedRole,
                    Location = await LocationService.Get(task.SelectedLocationId.ToString(), false)
                },
                Priority = task.Priority,
                Status = DistributedTaskStatus.NotComplete,
                DueDate = task.DueDate,
                Id = task.Id,
                IsLocal = true
            };
            // Only a task linked to a store visit gets the visit, the visit's location, its form
            // name and the section details copied onto it.
            if (distributedTask.Parent.ParentStoreVisitId != null)
            {
                var storeVisit = await StoreVisitService.Get(distributedTask.Parent.ParentStoreVisitId);
                distributedTask.StoreVisit = storeVisit;
                distributedTask.StoreVisitLocation = await LocationService.Get(storeVisit.LocationId.ToString(), false);
                distributedTask.Parent.ParentStoreVisitTitle = storeVisit.CustomFormName;
                distributedTask.Parent.SectionId = task.SectionId;
                distributedTask.Parent.SectionName = task.SectionName;
            }
            await UpdateDataAsync(DataService.Insert, distributedTask);

            return distributedTask;
        }

        /// <summary>
        /// Loads the stored model by id and passes it to the data service's Delete through
        /// UpdateDataAsync.
        /// </summary>
        public async Task DeleteLocal(string id)
        {
            var action = DataService.Delete;
            var model = await DataService.Get(id);
            await UpdateDataAsync(action, model);
        }

        /// <summary>
        /// Runs on the thread pool. It copies the stored task, sets the new status and comment on
        /// the copy, and queues both states as a replaceable deferred action. Immediate is the
        /// inverse of localChangeOnly. The method returns whatever the queue returns.
        /// </summary>
        public async Task<DeferredAction<DistributedTask>> ChangeStatus(string id,
            DistributedTaskStatus status, bool localChangeOnly = false, Comment comment = null)
        {
            return await Task.Run(async () =>
            {
                var oldState = await DataService.Get(id);
                var newState = oldState.Copy();
                newState.Status = status;
                newState.ChangeStatusComment = comment;

                var actionData = new DeferredAction<DistributedTask>
                {
                    NewState = newState,
                    OldState = oldState,
                    Type = DeferredActionType.DistributedTaskChangeStatus,
                    LocalChangeOnly = localChangeOnly,
                    Immediate = !localChangeOnly,
                    Replaceable = true
                };

                return await DeferredActionService.EnqueueDeferredAction(actionData);
            });
        }

        /// <summary>
        /// Writes a status change to the store only. Completing a task stamps CompletedAt with the
        /// local clock, marked Unspecified kind, and the current profile. The task is stored first;
        /// afterwards the parent corporate task is given the old and new status, and the quick walk
        /// statistic is invalidated when the parent has a quick walk id.
        /// </summary>
        public async Task ChangeStatusLocal(string id, DistributedTaskStatus status)
        {
            DistributedTask currentState = await Get(id);
            DistributedTaskStatus fromStatus = currentState.Status;
            currentState.Status = status;

            if (status == DistributedTaskStatus.Complete)
            {
                currentState.CompletedAt = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);
                currentState.CompletedBy = UserProfileService.Profile;
            }

            await UpdateDataAsync(DataService.Insert, currentState);

            if (currentState.Parent != null)
            {
                await CorporateTaskService.InvalidateDistribution(currentState.Parent.Id, id, fromStatus, status);
            }

            if (!string.IsNullOrEmpty(currentState.Parent?.ParentQuickWalkId))
            {
                await QuickWalkService.InvalidateStatistic(currentState.Parent.ParentQuickWalkId);
            }
        }

        /// <summary>
        /// Maps the new status to an API call: NotComplete reopens the task and sends the comment,
        /// with the current profile set as its creator; NA marks the task as not applicable;
        /// Complete completes it.
        /// </summary>
        public async Task ChangeStatusRemote(DistributedTask actionNewState, OnApiStateChangedDelegate apiStateChangedDelegate = null)
        {
            switch (actionNewState.Status)
            {
                case DistributedTaskStatus.NotComplete:
                    if (actionNewState.ChangeStatusComment != null)
                        actionNewState.ChangeStatusComment.Creator = UserProfileService.Profile;
                    await CallApiAsync(async () => await ApiService.Reopen(actionNewState.Id, actionNewState.ChangeStatusComment), apiStateChangedDelegate);
                    break;
                case DistributedTaskStatus.NA:
                    await CallApiAsync(async () => await ApiService.MarkAsNA(actionNewState.Id), apiStateChangedDelegate);
                    break;
                case DistributedTaskStatus.Complete:
                    await CallApiAsync(async () => await ApiService.Complete(actionNewState.Id), apiStateChangedDelegate);
                    break;
                // Any other status makes no API call but still invokes the delegate with an empty
                // ApiState, so the caller still gets a callback.
                default:
                    apiStateChangedDelegate?.Invoke(this, new Api.Core.ApiState { });
                    break;
            }
        }

        /// <summary>
        /// Queues an assignee change in the same way as ChangeStatus, but leaves Immediate and
        /// Replaceable at their defaults. It returns the action it built, not the queue's result.
        /// </summary>
        public async Task<DeferredAction<DistributedTask>> ChangeAssignee(string id, User user, bool needToNotify)
        {
            return await Task.Run(async () =>
            {
                var oldState = await DataService.Get(id);
                var newState = oldState.Copy();

                newState.AssignedUser = user;
                newState.NeedToNotifyUser = needToNotify;

                var actionData = new DeferredAction<DistributedTask>
                {
                    NewState = newState,
                    OldState = oldState,
                    Type = DeferredActionType.DistributedTaskChangeAssignee
                };

                await DeferredActionService.EnqueueDeferredAction(actionData);

                return actionData;
            });
        }

        /// <summary>
        /// Sends the assigned user's id and the notify flag. AssignedUser must be set on the new
        /// state.
        /// </summary>
        public async Task ChangeAssigneeRemote(DistributedTask actionNewState, OnApiStateChangedDelegate apiStateChangedDelegate = null)
        {
            await CallApiAsync(async () => await ApiService.AssignTo(actionNewState.Id, actionNewState.AssignedUser.Id,
                    actionNewState.NeedToNotifyUser), apiStateChangedDelegate);
        }

        /// <summary>
        /// Updates only the assignee in the store. NeedToNotifyUser is left as stored.
        /// </summary>
        public async Task ChangeAssigneeLocal(string id, User user)
        {
            var currentState = await Get(id);
            currentState.AssignedUser = user;
            await UpdateDataAsync(DataService.Insert, currentState);
        }

        /// <summary>
        /// Loads the task by id and writes the new comments count back through
        /// SynchronizeLocalAsync.
        /// </summary>
        public async Task UpdateCommentsCount(string id, int count)
        {
            await SynchronizeLocalAsync((() => DataService.Get(id)), async (DistributedTask task) =>
            {
                task.CommentsCount = count;
                return await DataService.Insert(task);
            });
        }

        public Task<IList<DistributedTask>> GetAllByQuickWalkId(string quickWalkId)
        {
            return RunAsync(() => DataService.GetAllByQuickWalkId(quickWalkId));
        }

        public Task<IList<DistributedTask>> GetAllByParentTaskId(string parentTaskId)
        {
            return RunAsync(() => DataService.GetAllByParentTaskId(parentTaskId));
        }

        /// <summary>
        /// Callback that stores a task fetched from the server. A null model yields null. A parent
        /// that is not yet stored is inserted from the model. A stored parent fills in a model that
        /// lacks one. If the model still has no parent, nothing is stored and null is returned.
        /// </summary>
        private async Task<DataSetId> UpdateDistributedTask(DistributedTask model)
        {
            if (model == null)
            {
                return null;
            }

            var corporateTask = await CorporateTaskService.Get(model.Parent?.Id);

            if (corporateTask == null)
            {
                await CorporateTaskService.Insert(model.Parent);
            }
            else
            {
                if (model.Parent == null)
                {
                    model.Parent = corporateTask;
                }
            }

            if (model.Parent == null)
            {
                return null;
            }

            // With location name "Main St", short name "MS" and title "Fix sign", ScreenTitle
            // becomes "[MS] Fix sign" and Title becomes "[Main St] Fix sign". ScreenTitle is built
            // first because it uses the unprefixed title.
            if (!string.IsNullOrEmpty(model.StoreVisitLocation?.Name))
            {
                model.ScreenTitle = $"[{model.StoreVisitLocation?.ShortName}] {model.Title}";
                model.Title = $"[{model.StoreVisitLocation?.Name}] {model.Title}";
            }
            else
            {
                model.ScreenTitle = model.Title;
            }

            await CorporateTaskService.InvalidateViewedCounter(model.Parent?.Id, model.Id);


            model.IsJustReadComments = true;

            // The DataSetId returned by the method comes from this direct insert. The model is
            // then stored again through UpdateDataAsync, and its requirements are replaced under
            // the task id.
            var localModel = await DataService.Insert(model);

            await UpdateDataAsync(DataService.Insert, model);

            await RequirementService.ReplaceAll(model.Requirements, model.Id);

            return localModel;
        }

        /// <summary>
        /// Sets the status of every child of a corporate task one at a time. When localChangeOnly
        /// is false, completed tasks are skipped; when it is true, every task is changed.
        /// </summary>
        public async Task ChangeStatusForAllByParentTaskId(string parentTaskId, DistributedTaskStatus targetStatus, bool localChangeOnly = true)
        {
            var distributedTasks = await DataService.GetAllByParentTaskId(parentTaskId);
            foreach (var task in distributedTasks)
            {
                if (task.Status != DistributedTaskStatus.Complete || localChangeOnly)
                    await ChangeStatus(task.Id, targetStatus, localChangeOnly);
            }
        }

        /// <summary>
        /// Same rule as ChangeStatusForAllByParentTaskId, applied to the tasks of a quick walk.
        /// </summary>
        public async Task ChangeStatusForAllByQuickWalkId(string quickWalkId, DistributedTaskStatus targetStatus, bool localChangeOnly = true)
        {
            var distributedTasks = await DataService.GetAllByQuickWalkId(quickWalkId);
            foreach (var task in distributedTasks)
            {
                if (task.Status != DistributedTaskStatus.Complete || localChangeOnly)
                    await ChangeStatus(task.Id, targetStatus, localChangeOnly);
            }
        }

        /// <summary>
        /// Fetches the minified tasks for one parent, attaches the locally stored parent corporate
        /// task to each of them, and replaces all stored minified tasks for that parent.
        /// </summary>
        public Task<IList<MinifiedDistributedTask>> SynchronizeDistributedTasks(string parentTaskId)
        {
            return SynchronizeAsync(
                async () => await ApiService.GetDistributedTasks(parentTaskId),
                async (IList<MinifiedDistributedTask> tasks) =>
                {
                    var parentTask = await RunAsync(() => CorporateTaskService.Get(parentTaskId));
                    foreach (var task in tasks)
                        task.Parent = parentTask;
                    return await DataService.ReplaceAll(tasks, parentTaskId);
                }
            );
        }

        /// <summary>
        /// Deletes the given tasks through UpdateDataAsync.
        /// </summary>
        public Task DeleteAll(IList<DistributedTask> distributedTasks)
        {
            return UpdateDataAsync(tasks => DataService.DeleteAll(tasks), distributedTasks);
        }

        /// <summary>
        /// Calls the API directly; the local store is not changed.
        /// </summary>
        public async Task<bool> DeleteRemote(string id)
        {
            return await CallApiAsync(async () => await ApiService.Delete(id));
        }

        public async Task<BaseResponseDto<long?>> RequestHelp(string id, RequestHelpModel model)
        {
            return await CallApiAsync(async () => await ApiService.RequestHelp(id, model));
        }

        /// <summary>
        /// The newest local update date for these parents is the incremental cursor. When loadAll
        /// is true, the cursor is replaced by default, the limit rises to int.MaxValue, and every
        /// stored task under these store visits is deleted before the fetched tasks are inserted.
        /// The callback returns the global broadcast id.
        /// </summary>
        public async Task<IList<DistributedTask>> SynchronizeAll(IList<string> parentIds, bool loadAll = false)
        {
            var lastUpdateDate = await RunAsync(() => DataService.GetLastUpdateDate(parentIds));
            // If the previous call returned a full page and the last update date did not advance
            // since then, an empty list is returned without calling the server. This avoids
            // fetching the same page again. It applies only for more than one parent id and a
            // non-null date. An empty list has a count below SynchronizationLimit, so the loop
            // ends.
            if (lastUpdateDate != null && lastUpdateDate == previousLastUpdate && parentIds.Count > 1)
            {
                previousLastUpdate = null;
                return new List<DistributedTask>();
            }
            // Saved before the fetch so that the next call can tell whether the local date
            // advanced.
            previousLastUpdate = lastUpdateDate;
            var results = await SynchronizeAsync(
                async () => await ApiService.GetAllFollowUpTasks(parentIds, loadAll ? default : lastUpdateDate, loadAll ? int.MaxValue : SynchronizationLimit),
                async (IList<DistributedTask> distributedTasks) =>
                {
                    if (loadAll)
                    {
                        await DataService.DeleteAllParentStoreVisitIdIn(parentIds);
                    }
                    await DataService.InsertAll(distributedTasks);
                    return DataService.GetGlobalBroadcastId();
                });
            // A partial page or a failed fetch clears the saved date, so the next call fetches
            // normally. A full page of 100 keeps it; if the local date then stays the same, the
            // next call returns an empty list, and SynchronizeData treats that as the end and runs
            // cleanup.
            if (results == null || results.Count < SynchronizationLimit)
            {
                previousLastUpdate = null;
            }

            return results;
        }

        /// <summary>
        /// Inserts the tasks straight into the data service through RunAsync, without
        /// UpdateDataAsync.
        /// </summary>
        public Task InsertAll(IList<DistributedTask> distributedTasks)
        {
            return RunAsync(() => DataService.InsertAll(distributedTasks));
        }

        public Task<IList<DistributedTask>> GetAllAutoCreatedByQuestionId(string questionId)
        {
            return RunAsync(() => DataService.GetAllAutoCreatedByQuestionId(questionId));
        }

        /// <summary>
        /// Asks the server to link the task to the store visit. Only when the server reports the
        /// link is the local task reloaded, given the visit and stored again; otherwise the
        /// callback returns null.
        /// </summary>
        public async Task<bool> LinkStoreVisit(string id, StoreVisit storeVisit)
        {
            return await SynchronizeAsync(
                async () => await ApiService.LinkStoreVisit(id, storeVisit.Id),
                async (bool isLinked) =>
                {
                    if (isLinked)
                    {
                        var task = await RunAsync(() => DataService.Get(id));
                        task.StoreVisit = storeVisit;
                        return await DataService.Insert(task);
                    }
                    return null;
                }
            );
        }

        /// <summary>
        /// Creates a local NotComplete task for a corporate task, with the assigned user copied to
        /// both AssignedUser and OriginalUser. No Id is set here.
        /// </summary>
        public async Task CreateFromCorporateTask(CorporateTask corporateTask)
        {
            var task = new DistributedTask
            {
                Parent = corporateTask,
                AssignedUser = corporateTask.AssignedUser,
                OriginalUser = corporateTask.AssignedUser,
                Location = corporateTask.Location,
                Status = DistributedTaskStatus.NotComplete,
                IsLocal = true
            };
            await Insert(task);
        }

        /// <summary>
        /// Fetches from the server the ids of all follow-up tasks for these parents and deletes
        /// stored tasks whose parent corporate task id is not in that list. A null list skips the
        /// deletion. The method name is passed as the label for this synchronization.
        /// </summary>
        private Task CleanUpOutdated(IList<string> parentIds)
        {
            return SynchronizeAsync(
                () => ApiService.GetAllFollowUpTaskIds(parentIds),
                (List<string> ids) =>
                {
                    if (ids == null)
                    {
                        return null;
                    }
                    return DataService.DeleteAllParentCorporateTaskIdNotIn(ids);
                }, null, nameof(CleanUpOutdated));
        }
    }
}
