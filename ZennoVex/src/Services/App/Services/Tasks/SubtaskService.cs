/*
 * Manages subtasks by combining a local data store, a remote API and a deferred-action queue.
 * Reads go through RunAsync to the data service, and GetAll returns them sorted by OrderIndex.
 * SynchronizeAllAsync fetches a task's subtasks from the API, numbers them in API order and
 * replaces the local set. ChangeStatus snapshots the subtasks before and after a status change and
 * enqueues both as one replaceable deferred action. ChangeStatusRemote later sends the new
 * statuses to the API in one call per status group, and ChangeStatusLocal writes the statuses back
 * to the local store.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Services.DeferredActions;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Tasks;

namespace ZennoVex.Services.App.Services.Tasks
{
    internal class SubtaskService : DeferrableService<Subtask, SubtaskData>, ISubtaskService
    {
        public DataSetTemplate SubtasksByTaskId =>
            DataService.SubtasksByTaskId;

        /// <summary>
        /// The base service is cast to the subtask API interface on each access; the constructor
        /// takes that type, so instances built through it pass the cast.
        /// </summary>
        protected new Api.Services.Tasks.ISubtaskApiService ApiService =>
            (Api.Services.Tasks.ISubtaskApiService)base.ApiService;

        protected new Data.Services.Tasks.ISubtaskDataService DataService =>
            (Data.Services.Tasks.ISubtaskDataService)base.DataService;

        /// <summary>
        /// Resolved from Splat's service locator on every access instead of being passed to the
        /// constructor.
        /// </summary>
        protected IDistributedTaskService DistributedTaskService =>
            Locator.Current.GetService<IDistributedTaskService>();

        internal SubtaskService(Data.Services.Tasks.ISubtaskDataService dataService,
            Api.Services.Tasks.ISubtaskApiService apiService)
            : base(dataService, apiService)
        {
        }

        /// <summary>
        /// Gets all the subtasks of a task from the local data
        /// </summary>
        public async Task<IList<Subtask>> GetAllAsync(string id) =>
            await RunAsync(async () =>
                await DataService.GetAllByTaskId(id));

        public async Task SynchronizeAllAsync(string taskId, bool isCorporate = false)
        {
            // A task id that does not parse as a long skips the sync entirely, without error.
            if (long.TryParse(taskId, out var longId))
            {
                await SynchronizeAsync(
                    async () => await ApiService.GetAllByTaskId(longId, isCorporate),
                    async model =>
                    {
                        // OrderIndex keeps the API's order: three subtasks get 0, 1 and 2, and
                        // GetAll later sorts on this value.
                        var sortOrder = 0;
                        if (model?.Count > 0)
                        {
                            foreach (var subtask in model)
                            {
                                subtask.SetTranslations();
                                subtask.OrderIndex = sortOrder;
                                sortOrder++;
                            }
                        }

                        // ReplaceAll runs even when the model is null or empty, so the local set
                        // for the task is replaced by whatever came back.
                        return await DataService.ReplaceAll(model, taskId);
                    });
            }
        }

        protected override async Task<IList<Subtask>> GetAll(DataSetId dataSetId)
        {
            var subtasks = await base.GetAll(dataSetId);
            if (subtasks != null)
            {
                // OrderBy is a stable sort, so subtasks with equal OrderIndex keep their stored
                // order.
                subtasks = subtasks.OrderBy(x => x.OrderIndex).ToList();
            }

            return subtasks;
        }

        public async Task<Subtask> Get(string id) =>
            await RunAsync(async () =>
                await ((Data.Services.IDataService<Subtask, SubtaskData>)DataService).Get(id));

        public async Task Insert(Subtask subtask) =>
            await UpdateDataAsync(DataService.Insert, subtask);

        public async Task InsertAll(List<Subtask> subtasks) =>
            await UpdateDataAsync(DataService.InsertAll, subtasks);

        public async Task<IList<Subtask>> GetAllByTaskIdAndStatus(string taskId, SubtaskStatus status) =>
            await RunAsync(async () =>
                await DataService.GetAllByTaskIdAndStatus(taskId, status));

        /// <summary>
        /// Changes the subtask status local and in the queue for later uploads
        /// </summary>
        public async Task<DeferredAction<SubtasksActionState>> ChangeStatus(
            SubtaskStatus status,
            bool isValidationNeeded,
            params string[] ids)
        {
            // An empty id array returns null and enqueues nothing.
            if (ids?.Length == 0)
            {
                return null;
            }

            return await Task.Run(async () =>
                await RunAsync(async () =>
                {
                    // This is the old snapshot; ids with no stored subtask are skipped, and a
                    // repeated id adds the same subtask twice.
                    var state = new SubtasksActionState();

                    foreach (var id in ids)
                    {
                        var subtask = await ((Data.Services.IDataService<Subtask, SubtaskData>)DataService).Get(id);
                        if (subtask != null)
                        {
                            state.Subtasks.Add(subtask);
                        }
                    }

                    var newState = new SubtasksActionState();

                    foreach (var oldSubtask in state.Subtasks)
                    {
                        // Each subtask is copied before editing so the old snapshot keeps its
                        // original status and validation flag.
                        var item = oldSubtask.Copy();
                        item.Status = status;
                        item.IsValidationNeeded = isValidationNeeded;
                        newState.Subtasks.Add(item);
                    }

                    // Only the new snapshot is sorted by DueDate, so its positions can differ from
                    // the old snapshot, which stays in id order.
                    newState.Subtasks = newState.Subtasks.OrderBy(x => x.DueDate).ToList();

                    var displayInfo = new ActionDisplayInfo();

                    // Display info comes from the task of the earliest-due subtask; with no
                    // subtasks found, the task id passed is null.
                    var task = await DistributedTaskService.Get(newState.Subtasks.FirstOrDefault()?.TaskId);

                    // The creator's Name is preferred, then the parent's creator Name, then the
                    // creator's FullName, then the parent's creator FullName.
                    displayInfo.Info =
                        task?.Creator?.Name ??
                        task?.Parent?.Creator?.Name ??
                        task?.Creator?.FullName ??
                        task?.Parent?.Creator?.FullName;

                    displayInfo.Title = task?.Title;
                    displayInfo.User = task?.AssignedUser;
                    displayInfo.Date = task?.DueDate;

                    // Both snapshots share the same display info instance.
                    state.DisplayInfo = displayInfo;
                    newState.DisplayInfo = displayInfo;

                    var deferredAction = new DeferredAction<SubtasksActionState>
                    {
                        NewState = newState,
                        OldState = state,
                        Type = DeferredActionType.SubtasksChangeStatus,
                        Replaceable = true
                    };

                    // Replaceable is set, and the second argument is 5 * 24 * 60 * 60 = 432000.
                    return await DeferredActionService.EnqueueDeferredAction(deferredAction, 5 * 24 * 60 * 60);
                }));
        }

        /// <summary>
        /// try to sync remote the subtask status
        /// </summary>
        /// <param name="subtasks">can mix all subtask status</param>
        /// <param name="apiStateChangedDelegate">notified about the state of the api calls</param>
        public async Task ChangeStatusRemote(IList<Subtask> subtasks, OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            var subtasksToOpen = new List<Subtask>();
            var subtasksToClose = new List<Subtask>();
            var subtasksToMarkAsNa = new List<Subtask>();

            // Statuses other than Open, Closed and Archive are not sent to the API.
            foreach (var subtask in subtasks)
            {
                switch (subtask.Status)
                {
                    case SubtaskStatus.Open:
                        subtasksToOpen.Add(subtask);
                        break;
                    case SubtaskStatus.Closed:
                        subtasksToClose.Add(subtask);
                        break;
                    case SubtaskStatus.Archive:
                        subtasksToMarkAsNa.Add(subtask);
                        break;
                }
            }

            if (subtasksToOpen.Count > 0)
            {
                // Groups are sent in sequence, reopen then complete then mark as N/A, each
                // awaited; a group uses the TaskId of its first subtask for all its ids, and the
                // ids are deduplicated.
                await CallApiAsync(async () => await ApiService.Reopen(subtasksToOpen.First().TaskId,
                    subtasksToOpen.Select(x => x.Id).Distinct().ToArray()), apiStateChangedDelegate);
            }

            if (subtasksToClose.Count > 0)
            {
                await CallApiAsync(async () => await ApiService.Complete(subtasksToClose.First().TaskId,
                    subtasksToClose.Select(x => x.Id).Distinct().ToArray()), apiStateChangedDelegate);
            }

            // Subtasks with Archive status are sent through MarkAsNa.
            if (subtasksToMarkAsNa.Count > 0)
            {
                await CallApiAsync(async () => await ApiService.MarkAsNa(subtasksToMarkAsNa.First().TaskId,
                    subtasksToMarkAsNa.Select(x => x.Id).Distinct().ToArray()), apiStateChangedDelegate);
            }
        }

        public async Task ChangeStatusLocal(IList<Subtask> subtasks)
        {
            foreach (var subtask in subtasks)
            {
                // The stored copy is reloaded so only Status changes and its other local fields
                // are kept.
                var s = await Get(subtask.Id);
                s.Status = subtask.Status;
                await UpdateDataAsync(DataService.Insert, s);
            }
        }
    }
}
