/*
 * Keeps the local store of quick walks in step with the server and turns user changes to walks
 * into queued deferred actions. Synchronization pages through non-closed walks first and then
 * through closed walks of the displayed location, SynchronizationLimit at a time. Two fields carry
 * paging state between calls. Edits, deletions and status changes are enqueued as pairs of old and
 * new state, with separate Local methods that write the store and Remote methods that call the
 * API. Each walk's quick tasks are kept alongside it through QuickTaskService: in the store, in
 * deferred action states, and when a server id replaces a local one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Services.QuickWalks;
using ZennoVex.Services.App.Extensions;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.QuickWalks;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.Settings;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.QuickWalks;
using ZennoVex.Services.Data.Services.QuickWalks;
using ZennoVex.Services.Utilities.Debug;
using Xamarin.Forms.Internals;
using Splat;

namespace ZennoVex.Services.App.Services.QuickWalks
{
    internal class QuickWalkService : DeferrableService<QuickWalk, QuickWalkData>, IQuickWalkService
    {
        /// <summary>
        /// Page size sent to the API. A page with exactly this many walks is taken to mean that
        /// more may remain, and a smaller page ends paging for that mode.
        /// </summary>
        public const int SynchronizationLimit = 100;
        /// <summary>
        /// Set once a non-closed page came back shorter than SynchronizationLimit. While it stays
        /// false, SynchronizeData keeps fetching non-closed pages before it touches closed walks.
        /// </summary>
        private bool _nonClosedQuickWalksSynchronized;
        /// <summary>
        /// Last update date used for the previous page request. SynchronizeAll compares it with the
        /// stored date to detect a full page that did not move the date forward.
        /// </summary>
        private DateTimeOffset? previousLastUpdate;

        public DataSetTemplate QuickWalksByLocationId => DataService.QuickWalksByLocationId;

        public DataSetTemplate QuickWalksByLocationIdAndCreatorId => DataService.QuickWalksByLocationIdAndCreatorId;

        public DataSetTemplate QuickWalksByCreatorId => DataService.QuickWalksByCreatorId;

        protected IQuickWalkDataService DataService => (IQuickWalkDataService)base.DataService;

        private IQuickWalkApiService ApiService => (IQuickWalkApiService)base.ApiService;

        /// <summary>
        /// Each of these service properties queries the Splat locator on every access, so nothing
        /// is cached in the instance.
        /// </summary>
        private IUserKeyValueService UserKeyValueService => Splat.Locator.Current.GetService<IUserKeyValueService>();

        private ILocationService LocationService => Splat.Locator.Current.GetService<ILocationService>();
        
        private IRoleService RoleService => Splat.Locator.Current.GetService<IRoleService>();
        
        private IQuickTaskService QuickTaskService => Splat.Locator.Current.GetService<IQuickTaskService>();

        private IUserProfileService UserProfileService => Splat.Locator.Current.GetService<IUserProfileService>();

        private IDistributedTaskService DistributedTaskService => Splat.Locator.Current.GetService<IDistributedTaskService>();
        
        private ISynchronizationCoordinator SynchronizationCoordinator => Splat.Locator.Current.GetService<ISynchronizationCoordinator>();
        
        internal QuickWalkService(
            IQuickWalkDataService dataService,
            IQuickWalkApiService apiService) : base(dataService, apiService)
        {
        }

        /// <summary>
        /// Runs one paging step and returns true when the page just fetched was full, meaning more
        /// may remain. Trace: the first call gets 100 non-closed walks, leaves the flag false and
        /// returns true. The next call gets 40, sets the flag, prunes non-closed walks, then
        /// fetches closed walks of the display location. Once the flag is set, later calls start
        /// from an empty list, whose count is 0, so they go straight to the closed phase.
        /// </summary>
        public async override Task<bool> SynchronizeData(SynchronizationTarget? target)
        {
            IsSynchronizing = true;
            // Locations are synchronized first; the closed phase below reads the display options'
            // location id.
            await LocationService.SynchronizeAll();

            var displayOptions = await GetDisplayOptions();
            
            IList<MinifiedQuickWalk> results = new List<MinifiedQuickWalk>();
            if (!_nonClosedQuickWalksSynchronized)
            {
                results = await SynchronizeAll(SynchronizationMode.OnlyNonClosed);
            }

            // Null means the API step failed. The method returns at once and leaves
            // IsSynchronizing as it is.
            if (results == null)
            {
                return false;
            }
            
            _nonClosedQuickWalksSynchronized = results.Count < SynchronizationLimit;
            if (_nonClosedQuickWalksSynchronized)
            {
                // Outdated non-closed walks are pruned only after a short page, when every
                // non-closed walk has been received.
                await CleanUpOutdated(SynchronizationMode.OnlyNonClosed);
                results = await SynchronizeAll(SynchronizationMode.OnlyClosed, displayOptions.Location.Id);
            }

            if (results == null)
            {
                return false;
            }

            // Closed walks are pruned only once their paging finishes with a short page.
            if (results.Count < SynchronizationLimit)
            {
                await CleanUpOutdated(SynchronizationMode.OnlyClosed, displayOptions.Location.Id);
            }

            IsSynchronizing = false;
            return results.Count >= SynchronizationLimit;
        }

        public bool IsSynchronizing { get; set; }

        /// <summary>
        /// Clears the non-closed flag so that the next run starts again from non-closed walks, then
        /// hands this service to the coordinator.
        /// </summary>
        public void LaunchQuickWalksSynchronization()
        {
            _nonClosedQuickWalksSynchronized = false;
            SynchronizationCoordinator.StartSynchronization(this);
        }

        /// <summary>
        /// Fetches one page newer than the stored last update date for the given mode and location,
        /// and stores it. Returns null when the API step fails.
        /// </summary>
        private async Task<IList<MinifiedQuickWalk>> SynchronizeAll(SynchronizationMode mode, string locationId = null)
        {
            var lastUpdateDate = await RunAsync(() => DataService.GetLastUpdateDate(mode, locationId));
            // When the previous call returned a full page and the stored last update date did not
            // advance since then, the server call is skipped and an empty page is returned. That
            // empty page counts as the end of the pages.
            if (lastUpdateDate != null && previousLastUpdate == lastUpdateDate)
            {
                previousLastUpdate = null;
                return new List<MinifiedQuickWalk>();
            }
            
            // Kept so that the next call can tell whether this page advanced the stored date.
            previousLastUpdate = lastUpdateDate;
            
            var results = await SynchronizeAsync<IList<MinifiedQuickWalk>>(
                () => ApiService.GetAll(mode, lastUpdateDate?.DateTime, locationId, SynchronizationLimit),
                async quickWalks =>
                {
                    DebugService.StartTimeTrace("Start quickwalks processing");
                    // Loads the local tasks of the received walks. Draft walks need counts that
                    // include tasks not yet sent to the server.
                    var quickTasksResult = await QuickTaskService.GetAllByQuickWalkIds(
                        quickWalks.Select(x => x.Id).Where(x => x != null), true);
                    DebugService.DurationTimeTrace("Local Quick tasks fetched");

                    if (quickTasksResult.Count > 0)
                    {
                        // Tasks are grouped by their walk id. Tasks without a walk id are dropped,
                        // because they cannot be matched to a walk.
                        var localTasksMap = quickTasksResult
                            .Where(x => x.QuickWalkId != null)
                            .GroupBy(x => x.QuickWalkId)
                            .ToDictionary(group => group.Key, group => group.GetEnumerator());

                        // Awaiting the observable subscribes to it, which makes the Select below
                        // run for each walk id that has local tasks.
                        await localTasksMap.Keys
                            .Select(quickWalkId => quickWalks.FirstOrDefault(quickWalk => quickWalk.Id == quickWalkId))
                            .ToObservable()
                            .Select(quickWalk =>
                            {
                                // Only drafts are adjusted. Example: a walk with ReadyCount 5 and
                                // 2 local tasks ends with DraftCount 2 and ReadyCount 3.
                                if (quickWalk?.Status == QuickWalkStatus.Draft)
                                {
                                    var quickTaskEnumerator = localTasksMap.GetValueOrDefault(quickWalk.Id);
                                    if (quickTaskEnumerator != null)
                                    {
                                        quickWalk.DraftCount = quickTaskEnumerator.ToIEnumerable().Count(x => x.IsLocal);
                                        quickWalk.ReadyCount -= quickWalk.DraftCount;
                                    }
                                }

                                return quickWalk;
                            })
                            .GetAwaiter();
                    }

                    // The page is stored after the draft counts are adjusted, so the adjusted
                    // counts are what gets saved.
                    await DataService.InsertAll(quickWalks);
                    DebugService.DurationTimeTrace("QuickWalks statistic updated");
                    // The broadcast id returned to SynchronizeAsync marks which data sets should
                    // refresh.
                    return DataService.GetGlobalBroadcastId();
                });
            // A failed or short page ends paging for this mode. Clearing the date means the next
            // call with the same date does not count as a repeat.
            if (results == null || results.Count < SynchronizationLimit)
            {
                previousLastUpdate = null;
            }

            return results;
        }

        /// <summary>
        /// Fetches one walk from the API and stores it with its tasks. The forced flag is passed on
        /// to the task replacement.
        /// </summary>
        public async Task<QuickWalk> Synchronize(string id, bool forced = false)
        {
            return await SynchronizeAsync<QuickWalk>(
                () =>
                {
                    return ApiService.Get(id);
                },
                newQuickWalk => UpdateQuickWalkWithTasksInternal(newQuickWalk, forced));
        }

        public async Task UpdateQuickWalkWithTasks(QuickWalk quickWalk, bool forced = false)
        {
            await UpdateDataAsync(newQuickWalk => UpdateQuickWalkWithTasksInternal(newQuickWalk, forced), quickWalk);
        }
        
        /// <summary>
        /// Fills in each task's role, location name and walk title, replaces the walk's stored
        /// tasks, and recomputes the statistics from the stored tasks before saving the walk.
        /// </summary>
        private async Task<DataSetId> UpdateQuickWalkWithTasksInternal(QuickWalk quickWalk, bool forced = false)
        {
            // Null role ids are passed along unfiltered. Only tasks whose role id is set look up a
            // role below.
            var roles = await RoleService.GetAllByIds(quickWalk.QuickTasks.Select(x => x.AssignedRole?.Id));
            foreach (var task in quickWalk.QuickTasks)
            {
                if (task.AssignedRole?.Id != null)
                {
                    var role = roles.FirstOrDefault(x => Equals(x.Id, task.AssignedRole?.Id));
                    if (role != null)
                    {
                        // The department comes from the task's own embedded role, not from the
                        // loaded role. The loaded role is modified before it is copied into the
                        // task, and DepartmentId falls back to 0 when there is no department.
                        var tempDepartment = task.AssignedRole.Department;
                        role.Department = tempDepartment;
                        role.DepartmentId = tempDepartment?.Id ?? 0;
                        task.AssignedRole = role.Copy();
                    }
                }

                if (quickWalk.Location != null)
                {
                    task.LocationName = quickWalk.Location.Name;
                }
                task.QuickWalkName = quickWalk.Title;
            }
            
            await QuickTaskService.ReplaceAllQuickWalkTasks(quickWalk.Id, quickWalk.QuickTasks, forced);
            // Statistics are read back from the store after the replacement, not taken from the
            // in-memory list.
            quickWalk.InvalidateStatistic(await QuickTaskService.GetAllByQuickWalkId(quickWalk.Id));
            return await DataService.Insert(quickWalk);
        }

        /// <summary>
        /// Queues a replaceable creation action whose new state is a local draft copy of the walk.
        /// The work runs through DeferredActionService.EnqueueTask.
        /// </summary>
        public async Task<DeferredAction<QuickWalk>> CreateOrUpdate(QuickWalk quickWalk, bool edit = false)
        {
            return await DeferredActionService.EnqueueTask(RunAsync(async () =>
            {
                // When edit is false, the walk's task list is replaced with the tasks already
                // stored for it, so the old state carries those tasks too.
                if (!edit)
                {
                    var existingTasks = await QuickTaskService.GetAllByQuickWalkId(quickWalk.Id);
                    quickWalk.QuickTasks = existingTasks.ToList();
                }

                var newState = quickWalk.DeepCopy();
                newState.Status = QuickWalkStatus.Draft;
                newState.IsLocal = true;
                
                // Correct status if QuickTask is in None State
                newState.QuickTasks.Where(x => x.Status == QuickTaskStatus.None)
                    .ForEach(x => x.Status = QuickTaskStatus.NotComplete);
                
                // OldState is the walk object that was passed in, including any task list set
                // above.
                var deferredActionState = new DeferredAction<QuickWalk>
                {
                    NewState = newState,
                    OldState = quickWalk,
                    Type = DeferredActionType.QuickWalkCreation,
                    Replaceable = true
                };
                return await DeferredActionService.EnqueueDeferredAction(deferredActionState);
            }));
        }
        
        /// <summary>
        /// Saves a walk in the store, filling in a missing location, creator and creation time
        /// first. With onlyNewTasks, stored tasks that are missing from the incoming list are kept
        /// instead of being dropped.
        /// </summary>
        public async Task CreateOrUpdateLocal(QuickWalk newQuickWalk, bool onlyNewTasks = false)
        {
            await UpdateDataAsync(async quickWalk =>
            {
                if (newQuickWalk.Location == null)
                {
                    if (string.IsNullOrEmpty(newQuickWalk.LocationId))
                    {
                        // Without a location or a location id, the user's primary location is
                        // used.
                        newQuickWalk.Location = UserProfileService.Profile.PrimaryLocation;
                    }
                    else
                    {
                        newQuickWalk.Location = await LocationService.Get(newQuickWalk.LocationId);
                    }
                }

                if (newQuickWalk.Creator == null)
                {
                    newQuickWalk.Creator = UserProfileService.Profile;
                }

                if (!newQuickWalk.CreatedAt.HasValue)
                {
                    newQuickWalk.CreatedAt = DateTime.Now;
                }

                // tasks refers to the same list as quickWalk.QuickTasks, so tasks added below are
                // part of what gets replaced. Example: incoming tasks A and C with stored tasks A
                // and B become A, C and B.
                var tasks = quickWalk.QuickTasks;
                if (onlyNewTasks)
                {
                    var existingTasks = await QuickTaskService.GetAllByQuickWalkId(quickWalk.Id);
                    if (existingTasks.Count > 0)
                    {
                        foreach (var existingTask in existingTasks)
                        {
                            if (quickWalk.QuickTasks.All(x => x.Id != existingTask.Id))
                            {
                                quickWalk.QuickTasks.Add(existingTask);
                            }
                        }
                    }
                }

                await QuickTaskService.ReplaceAllQuickWalkTasks(quickWalk.Id, tasks);
                // Statistics come from the merged in-memory list here, not from a store read.
                quickWalk.InvalidateStatistic(quickWalk.QuickTasks);
                return await DataService.Insert(quickWalk);
            }, newQuickWalk);
        }

        public async Task<string> CreateOrUpdateRemote(QuickWalk quickWalk,
            OnApiStateChangedDelegate apiStateChangedDelegate = null)
        {
            // An id that parses as an int is sent as an update. Any other id, including null, is
            // sent as a create.
            return int.TryParse(quickWalk.Id, out _)
                ? await CallApiAsync(() => ApiService.Update(quickWalk), apiStateChangedDelegate)
                : await CallApiAsync(() => ApiService.Create(quickWalk), apiStateChangedDelegate);
        }

        public async Task<DeferredAction<QuickWalk>> Delete(string id)
        {
            // The old and new states both carry the walk's current tasks. The new state differs
            // only in being marked deleted.
            async Task<DeferredAction<QuickWalk>> ActionTask()
            {
                var quickWalk = await Get(id);
                // The stored walk has no task list: its tasks are loaded, so both states carry them.
                quickWalk.QuickTasks = (await QuickTaskService.GetAllByQuickWalkId(id)).ToList();
                var newState = quickWalk.Copy();
                newState.IsDeleted = true;
                var deferredActionState = new DeferredAction<QuickWalk>
                {
                    NewState = newState,
                    OldState = quickWalk,
                    Type = DeferredActionType.QuickWalkDelete,
                    Replaceable = true
                };
                return await DeferredActionService.EnqueueDeferredAction(deferredActionState);
            }

            // The lookup and enqueue run on a thread-pool task through RunAsync.
            return await Task.Run(async () => await RunAsync(ActionTask));
        }

        /// <summary>
        /// Deletes the walk's tasks before deleting the walk itself.
        /// </summary>
        public async Task DeleteLocal(QuickWalk quickWalk)
        {
            await UpdateDataAsync(async quickWalkToDelete =>
            {
                QuickTaskService.DeleteAllByQuickWalkId(quickWalkToDelete.Id);
                return await DataService.Delete(quickWalkToDelete);
            }, quickWalk);
        }

        public async Task<bool> DeleteRemote(string id, OnApiStateChangedDelegate apiStateChangedDelegate = null)
        {
            return await CallApiAsync(() => ApiService.DeleteQuickWalk(id), apiStateChangedDelegate);
        }

        /// <summary>
        /// Same pattern as Delete, but built on a deep copy with the new status. Returns null
        /// without enqueuing anything when the walk is not stored.
        /// </summary>
        public async Task<DeferredAction<QuickWalk>> ChangeStatus(string id, QuickWalkStatus newStatus)
        {
            async Task<DeferredAction<QuickWalk>> ActionTask()
            {
                var quickWalk = await Get(id);
                if (quickWalk != null)
                {
                    quickWalk.QuickTasks = (await QuickTaskService.GetAllByQuickWalkId(id)).ToList();
                    var newState = quickWalk.DeepCopy();

                    newState.Status = newStatus;
                    var deferredActionState = new DeferredAction<QuickWalk>
                    {
                        NewState = newState,
                        OldState = quickWalk,
                        Type = DeferredActionType.QuickWalkChangeStatus,
                        Replaceable = true
                    };
                    return await DeferredActionService.EnqueueDeferredAction(deferredActionState);
                }

                return null;
            }

            return await Task.Run(async () => await RunAsync(ActionTask));
        }

        /// <summary>
        /// Writes the new status to the stored walk. Submitting stamps the local time. Closing
        /// force-closes the walk's distributed tasks and quick tasks after the walk is saved. An
        /// unknown id does nothing.
        /// </summary>
        public async Task ChangeStatusLocal(string id, QuickWalkStatus quickWalkStatus)
        {
            var currentState = await Get(id);
            if (currentState != null)
            {
                currentState.Status = quickWalkStatus;
                if (currentState.Status == QuickWalkStatus.Submitted)
                {
                    currentState.SubmittedOn = DateTime.Now;
                }

                currentState.InvalidateStatistic(await QuickTaskService.GetAllByQuickWalkId(currentState.Id));
                await UpdateDataAsync(DataService.Insert, currentState);

                if (quickWalkStatus == QuickWalkStatus.Closed)
                {
                    DistributedTaskService.ChangeStatusForAllByQuickWalkId(id, DistributedTaskStatus.ForceClosed);
                    QuickTaskService.ChangeStatusForAllByQuickWalkId(id, QuickTaskStatus.ForceClosed);
                }
            }
        }

        public async Task<QuickWalk> Get(string id)
        {
            async Task<QuickWalk> ActionTask()
            {
                return await DataService.Get(id);
            }

            return await RunAsync(ActionTask);
        }
        
        public async Task Insert(QuickWalk currentState)
        {
            await UpdateDataAsync(DataService.Insert, currentState);
        }
        
        public async Task<IList<QuickWalk>> GetAllByLocationId(string locationId)
        {
            // A null or empty location id returns every stored walk instead of filtering.
            if (!string.IsNullOrEmpty(locationId))
            {
                return await RunAsync(() => DataService.GetAllByLocationId(locationId));
            }
            
            return await RunAsync(() => DataService.GetAll());
        }

        public async Task<bool> ChangeStatusRemote(string id, QuickWalkStatus quickWalkStatus,
            OnApiStateChangedDelegate apiStateChangedDelegate)
        {
            // Only Submitted and Closed have API calls. Any other status returns false without
            // contacting the server.
            return quickWalkStatus switch
            {
                QuickWalkStatus.Submitted =>
                    await CallApiAsync(() => ApiService.SubmitQuickWalk(id), apiStateChangedDelegate),
                QuickWalkStatus.Closed => await CallApiAsync(() => ApiService.ForceCloseQuickWalk(id),
                    apiStateChangedDelegate),
                _ => false
            };
        }

        /// <summary>
        /// Falls back to the defaults when nothing is stored under the key, without saving them.
        /// </summary>
        public async Task<QuickWalkDisplayOptions> GetDisplayOptions()
        {
            return await UserKeyValueService.Get<QuickWalkDisplayOptions>("QUICK_WALK_DISPLAY_OPTIONS") ??
                   GetDefaultDisplayOptions();
        }

        public async Task SaveDisplayOptions(QuickWalkDisplayOptions displayingOptions)
        {
            await UserKeyValueService.Insert("QUICK_WALK_DISPLAY_OPTIONS", displayingOptions);
        }

        /// <summary>
        /// Uses the profile's login location and the profile itself as creator. Without a profile,
        /// both are null.
        /// </summary>
        public QuickWalkDisplayOptions GetDefaultDisplayOptions()
        {
            var displayOptions = new QuickWalkDisplayOptions();
            var profile = UserProfileService.Profile;
            displayOptions.Location = profile?.LoginLocation;
            displayOptions.Creator = profile;
            return displayOptions;
        }

        public async Task<QuickWalkDisplayOptions> ResetDisplayOptions()
        {
            var displayOptions = GetDefaultDisplayOptions();
            await SaveDisplayOptions(displayOptions);
            return displayOptions;
        }

        /// <summary>
        /// Filtered data sets are queried with the current display options. Every other data set
        /// goes to the base implementation.
        /// </summary>
        protected override async Task<IList<QuickWalk>> GetAll(DataSetId dataSetId)
        {
            if (IsFilteredDataSetId(dataSetId))
            {
                return await DataService.GetAll(await GetDisplayOptions());
            }

            return await base.GetAll(dataSetId);
        }

        /// <summary>
        /// Recomputes a stored walk's statistics from its stored tasks and saves the walk. Does
        /// nothing if the walk is not stored.
        /// </summary>
        public async Task InvalidateStatistic(string quickWalkId)
        {
            var quickWalk = await RunAsync(async () => await DataService.Get(quickWalkId));
            if (quickWalk == null)
            {
                return;
            }

            var quickTasks = await RunAsync(async () => await QuickTaskService.GetAllByQuickWalkId(quickWalkId));
            quickWalk.InvalidateStatistic(quickTasks);
            await UpdateDataAsync(DataService.Insert, quickWalk);
        }

        /// <summary>
        /// Returns exactly three filters in a fixed order: Draft, Submitted, Closed. Walks with
        /// other statuses are not counted. Example: statuses Draft, Draft, Closed give counts 2, 0
        /// and 1.
        /// </summary>
        public IList<QuickWalkFilter> GenerateStatistic(IList<QuickWalk> quickWalks)
        {
            return new List<QuickWalkFilter>()
            {
                GenerateFilter(quickWalks, QuickWalkStatus.Draft),
                GenerateFilter(quickWalks, QuickWalkStatus.Submitted),
                GenerateFilter(quickWalks, QuickWalkStatus.Closed),
            };
        }

        public async Task<IList<QuickWalk>> GetAll()
        {
            return await RunAsync(async () => await DataService.GetAll());
        }

        private QuickWalkFilter GenerateFilter(IList<QuickWalk> quickWalks, QuickWalkStatus status)
        {
            var count = quickWalks.Count(x => x.Status == status);
            return new QuickWalkFilter {Value = status, Count = count};
        }

        /// <summary>
        /// Called when a walk's local id is replaced by the server id. Its stored tasks are moved
        /// to the new id and marked not local.
        /// </summary>
        protected override async Task SyncIdsInReferencingRecords(string localId, string entityId)
        {
            var assignedTasks = await QuickTaskService.GetAllByQuickWalkId(localId);
            foreach (var task in assignedTasks)
            {
                task.QuickWalkId = entityId;
                task.IsLocal = false;
            }

            await QuickTaskService.InsertAll(assignedTasks);

            // Only the first pending delete action aimed at the local id is retargeted. Both of
            // its states get the server id so that they match the stored walk.
            var deferredAction = (await DeferredActionService.GetAllByStrategyId<QuickWalk>(DeferredActionType.QuickWalkDelete.ToStrategyId()))
                .FirstOrDefault(x => Equals(x.NewState.Id, localId));
            if (deferredAction != null)
            {
                deferredAction.NewState.Id = entityId;
                deferredAction.OldState.Id = entityId;
                await DeferredActionService.Insert(deferredAction);
            }
        }

        /// <summary>
        /// The walk's tasks are stored under the same action id as the walk, so an action state
        /// includes its tasks.
        /// </summary>
        public override async Task InsertDeferredActionState(QuickWalk actionState, string actionId)
        {
            await base.InsertDeferredActionState(actionState, actionId);
            await QuickTaskService.InsertAllDeferredActionStates(actionState.QuickTasks, actionId);
        }
        
        /// <summary>
        /// Reattaches the tasks saved for this action. The stored walk state has no task list of
        /// its own.
        /// </summary>
        public override async Task<QuickWalk> GetDeferredActionState(string id, string actionId)
        {
            var quickWalk = await base.GetDeferredActionState(id, actionId);
            if (quickWalk != null)
            {
                quickWalk.QuickTasks = await QuickTaskService.GetAllQuickWalkTasksDeferredActionStates(quickWalk.Id, actionId);
            }

            return quickWalk;
        }
        
        public override async Task DeleteDeferredActionState(QuickWalk actionState, string actionId)
        {
            await base.DeleteDeferredActionState(actionState, actionId);
            await QuickTaskService.DeleteAllQuickWalkTasksDeferredActionStates(actionState.Id, actionId);
        }

        /// <summary>
        /// Fetches every server id for the mode and location, and deletes local walks of that scope
        /// whose ids are not listed. A null id list deletes nothing.
        /// </summary>
        private Task CleanUpOutdated(SynchronizationMode mode, string locationId = null) =>
            SynchronizeAsync<List<string>>(
                () =>
                {
                    return ApiService.GetAllIds(mode, locationId);
                },
                ids =>
                {
                    return ids != null ? DataService.DeleteAllNotIn(ids, mode, locationId) : null;
                });
    }
}
