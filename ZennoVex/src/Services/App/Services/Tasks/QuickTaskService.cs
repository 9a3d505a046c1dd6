/*
 * A service for quick tasks that sits on a data service, reached through the base class, and on
 * API and quick-walk services. Reads go through RunAsync. Single and list writes go through
 * UpdateDataAsync, with a data-service method passed in as a delegate. Bulk replace and delete go
 * through SynchronizeLocalAsync, which gets one delegate that produces tasks and another that
 * applies them. Status changes reload the task, set its completion details, save it again, and
 * then refresh its quick walk's statistic.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.Data.Models.Tasks;
using System.Collections.Generic;
using System.Linq;
using ZennoVex.Services.Api.Services.Tasks;
using ZennoVex.Services.App.Services.QuickWalks;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Services.Tasks;
using Splat;

namespace ZennoVex.Services.App.Services.Tasks
{
    [Obsolete]
    internal class QuickTaskService : DeferrableService<QuickTask, QuickTaskData>, IQuickTaskService
    {
        #region Dependencies Fields - Properties - Constructor
        public DataSetTemplate QuickTasksByQuickWalkId => DataService.QuickTasksByQuickWalkId;

        /// <summary>
        /// Hides the base property and casts it to the quick-task interface, so that the query
        /// methods below are available; it depends on the constructor receiving an
        /// IQuickTaskDataService.
        /// </summary>
        protected new IQuickTaskDataService DataService => (IQuickTaskDataService) base.DataService;

        /// <summary>
        /// Resolved from Splat's Locator on every access, not injected through the constructor.
        /// </summary>
        private IUserProfileService UserProfileService => Locator.Current.GetService<IUserProfileService>();

        private IQuickWalkService QuickWalkService => Locator.Current.GetService<IQuickWalkService>();

        #endregion

        #region Init

        internal QuickTaskService(IQuickTaskDataService dataService, IQuickTaskApiService apiService) : base(dataService, apiService)
        {
        }

        #endregion

        public async Task<QuickTask> Get(string id)
        {
            return await RunAsync(async () => await DataService.Get(id));
        }

        public async Task<QuickTask> GetByUniqueGuid(string uniqueGuid)
        {
            return await RunAsync(async () => await DataService.GetByUniqueGuid(uniqueGuid));
        }

        public async Task DeleteLocal(QuickTask quickTask)
        {
            await UpdateDataAsync(DataService.Delete, quickTask);
        }

        public async Task DeleteAll(IList<QuickTask> deleteQuickTasks)
        {
            await UpdateDataAsync(DataService.DeleteAll, deleteQuickTasks);
        }

        public async Task DeleteAllByStoreVisitIds(IList<StoreVisit> deletedStoreVisits)
        {
            // The deleted visits are reduced to their Ids. The tasks found for those Ids are then
            // passed to DeleteAll.
            await SynchronizeLocalAsync(
                async () =>
                    await DataService.GetAllByStoreVisitIds(deletedStoreVisits.Select(x => x.Id)),
                async model => await DataService.DeleteAll(model));
        }

        public async Task InsertAll(IEnumerable<QuickTask> dataQuickTasks)
        {
            // Sorts the tasks by CreatedAt, oldest first, and materialises them into a list before
            // inserting.
            await UpdateDataAsync(DataService.InsertAll,
                dataQuickTasks.OrderBy(x => x.CreatedAt).ToList());
        }

        public async Task Insert(QuickTask task)
        {
            await UpdateDataAsync(DataService.Insert, task);
        }

        public async Task ReplaceAllQuickWalkTasks(string quickWalkId, IEnumerable<QuickTask> dataQuickTasks, bool forced = false)
        {
            await SynchronizeLocalAsync(() => Task.FromResult(dataQuickTasks),
                async tasks =>
                {
                    // When forced is true, every task of the walk is replaced. When it is false,
                    // the replace method is used that covers only tasks which are not local.
                    if (forced)
                    {
                        return await DataService.ReplaceAllQuickWalkTasks(tasks, quickWalkId);
                    }

                    return await DataService.ReplaceAllNonLocalQuickWalkTasks(tasks, quickWalkId);
                });
        }

        public async Task<IList<QuickTask>> GetAllByQuickWalkId(string id)
        {
            return await RunAsync(async () => await DataService.GetAllByQuickWalkId(id));
        }

        public async Task DeleteAllByQuickWalkId(string id)
        {
            await SynchronizeLocalAsync(
                async () =>
                    await DataService.GetAllByQuickWalkId(id),
                async model => await DataService.DeleteAll(model));
        }

        public async Task<IList<QuickTask>> GetAllAutoCreatedByQuestionId(string questionId)
        {
            return await RunAsync(async () => await DataService.GetAllAutoCreatedByQuestionId(questionId));
        }

        /// <summary>
        /// Returns the RunAsync task directly without awaiting it, unlike the async wrappers around
        /// it.
        /// </summary>
        public Task<List<QuickTask>> GetAllQuickWalkTasksDeferredActionStates(string quickWalkId, string actionId)
        {
            return RunAsync(() => DataService.GetAllQuickWalkTasksDeferredActionStates(quickWalkId, actionId));
        }

        public Task DeleteAllQuickWalkTasksDeferredActionStates(string quickWalkId, string actionId)
        {
            return RunAsync(() => DataService.DeleteAllQuickWalkTasksDeferredActionStates(quickWalkId, actionId));
        }

        public async Task<IList<QuickTask>> GetAllByQuickWalkIds(IEnumerable<string> ids, bool onlyLocal = false)
        {
            return await RunAsync(async () => await DataService.GetAllByQuickWalkIds(ids, onlyLocal));
        }

        public async Task ChangeStatusForAllByQuickWalkId(string quickWalkId, QuickTaskStatus targetStatus)
        {
            // Reads straight from the data service, without going through RunAsync.
            var tasks = await DataService.GetAllByQuickWalkId(quickWalkId);

            foreach (var task in tasks)
            {
                // Tasks already Complete are skipped, so their CompletedAt and CompletedBy are
                // kept. Each remaining task is updated one at a time, and each update reloads the
                // task by Id.
                if (task.Status != QuickTaskStatus.Complete)
                {
                    await ChangeStatusLocal(task.Id, targetStatus);
                }
            }
        }

        /// <summary>
        /// Loads the task, sets its status, and on Complete stamps the time and user. It then
        /// writes the task back with Insert, not a separate update method.
        /// </summary>
        public async Task ChangeStatusLocal(string id, QuickTaskStatus taskStatus)
        {
            var currentState = await Get(id);
            var modifiedState = currentState;

            modifiedState.Status = taskStatus;

            if (taskStatus == QuickTaskStatus.Complete)
            {
                // DateTime.Now gives local time, not UTC.
                modifiedState.CompletedAt = DateTime.Now;
                modifiedState.CompletedBy = UserProfileService.Profile;
            }

            await UpdateDataAsync(DataService.Insert, modifiedState);

            // Tasks that have no QuickWalkId are saved without refreshing any walk statistic.
            if (!string.IsNullOrEmpty(modifiedState.QuickWalkId))
            {
                await QuickWalkService.InvalidateStatistic(modifiedState.QuickWalkId);
            }
        }
    }
}
