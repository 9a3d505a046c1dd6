/*
 * Maps stored QuickTaskData rows to QuickTask entities and back, reading rows by parent task,
 * store visit, quick walk, id or unique guid through the quick-task repository. The grouped
 * replace methods follow one pattern: they map the incoming entities, stamp the grouping key on
 * every new row, and load the rows currently in that group. They then build a DataSetId from those
 * old rows before changing storage, and return it merged with the new rows' id, so both what left
 * and what arrived is reported. The bulk replace across all walks returns the global broadcast id
 * instead. Before insert, OnPreInsert fills a missing StoreVisitId or ParentTaskId from the stored
 * copy of the same Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Tasks;
using ZennoVex.Services.Data.Repositories.Tasks;
using ZennoVex.Services.Mappers;
using Xamarin.Forms.Internals;

namespace ZennoVex.Services.Data.Services.Tasks
{
    internal class QuickTaskDataService : DeferrableDataService<QuickTask, QuickTaskData>, IQuickTaskDataService
    {
        // Define a data template that exposes all quick tasks with a given parent task id
        public DataSetTemplate QuickTasksByParentTaskId => DefaultDataSetTemplate.CreateTemplateByAppendingLevels("ParentTaskId");

        // Define a data template that exposes all quick tasks with a given quick walk id
        public DataSetTemplate QuickTasksByQuickWalkId => DefaultDataSetTemplate.CreateTemplateByAppendingLevels("QuickWalkId");

        public QuickTaskDataService(IQuickTaskRepository quickTaskRepository) : base(quickTaskRepository)
        {
            // No further initialisation needed
        }

        protected IQuickTaskRepository Repository => (IQuickTaskRepository)base.Repository;

        // PreInsert: We need to make sure that the StoreVisitId and ParentTaskId are set.
        // When the entity lacks one of these values, it is taken from the existing record in the repository.
        protected override async Task OnPreInsert(QuickTask entity)
        {
            // With no stored row for this Id, nothing is copied and the entity goes to the base
            // hook as it is.
            var existingRecord = await Repository.Get(entity.Id);
            if (existingRecord != null)
            {

                // Only a null value is filled; a value already on the entity wins even when the
                // stored row has a different one.
                if (entity.StoreVisitId == null)
                {
                    entity.StoreVisitId = existingRecord.StoreVisitId;
                }

                if (entity.ParentTaskId == null)
                {
                    entity.ParentTaskId = existingRecord.ParentTaskId;
                }
            }
            // Runs after the gaps are filled, so the base insert logic sees the completed keys.
            await base.OnPreInsert(entity);
        }

        public async Task<IList<QuickTask>> GetAllByParentTaskId(string entityId)
        {
            var data = await Repository.GetAllByParentTaskId(entityId);
            return MapToEntitiesList(data);
        }

        public async Task<IList<QuickTask>> GetAllByStoreVisitId(string entityId)
        {
            IList<QuickTaskData> data = await Repository.GetAllByStoreVisitId(entityId);
            return MapToEntitiesList(data);
        }

        public async Task<IList<QuickTask>> GetAllByStoreVisitIds(IEnumerable<string> storeVisitIds)
        {
            var data = await Repository.GetAllByStoreVisitIds(storeVisitIds);
            return MapToEntitiesList(data);
        }

        /// <summary>
        /// Unlike ReplaceAllQuickWalkTasks, this deletes first and then inserts, as two separate
        /// repository calls. A failure between them leaves the walk with no non-local tasks at all.
        /// </summary>
        public async Task<DataSetId> ReplaceAllNonLocalQuickWalkTasks(IEnumerable<QuickTask> entities, string entityId)
        {
            IList<QuickTaskData> newData = MapToDataList(entities);
            newData.ForEach(taskData => taskData.QuickWalkId = entityId); // Assign the quickWalkId

            // Rows with IsLocal set are kept: a walk holding two local and three synced rows keeps
            // the two and loses the three, and then gains the new rows.
            IList<QuickTaskData> currentData = (await Repository.GetAllByQuickWalkId(entityId)).Where(x => !x.IsLocal).ToList();
            // Built before the delete, because the deleted rows can't be read back afterwards.
            DataSetId dataSetId = GetDataSetId(currentData);

            await Repository.DeleteAll(currentData);
            await Repository.InsertAll(newData);

            // Merge the data set ids of old and new data and return the merged data set id.
            return dataSetId.Merge(GetDataSetId(newData));
        }

        public async Task<DataSetId> ReplaceAllQuickWalkTasks(IEnumerable<QuickTask> entities, string entityId)
        {
            IList<QuickTaskData> newData = MapToDataList(entities);
            newData.ForEach(taskData => taskData.QuickWalkId = entityId); // Assign the quickWalkId

            // Unlike the non-local variant, this takes every row of the walk, local ones included,
            // as the set to replace.
            IList<QuickTaskData> currentData = await Repository.GetAllByQuickWalkId(entityId);
            DataSetId dataSetId = GetDataSetId(currentData);

            await Repository.ReplaceAll(currentData, newData);

            // Merge the data set ids of old and new data and return the merged data set id.
            return dataSetId.Merge(GetDataSetId(newData));
        }

        /// <summary>
        /// Has no walk id, so it removes non-local rows of every walk and inserts the new rows with
        /// whatever QuickWalkId the mapping gave them. The touched groups aren't gathered, so it
        /// returns the global broadcast id.
        /// </summary>
        public async Task<DataSetId> ReplaceAllQuickWalkTasks(List<QuickTask> quickWalkTasks)
        {
            IList<QuickTaskData> newData = MapToDataList(quickWalkTasks);
            await Repository.DeleteAll(x => x.QuickWalkId != null && !x.IsLocal);
            await Repository.InsertAll(newData);

            return GetGlobalBroadcastId();
        }

        public async Task<DataSetId> ReplaceAllFollowUpTasks(IEnumerable<QuickTask> entities, string entityId)
        {
            IList<QuickTaskData> newData = MapToDataList(entities);
            // Follow-up tasks are grouped by store visit, so here StoreVisitId is stamped and the
            // current rows are chosen by it.
            newData.ForEach(taskData => taskData.StoreVisitId = entityId); // Assign the StoreVisitId

            IList<QuickTaskData> currentData = await Repository.GetAllByStoreVisitId(entityId);
            DataSetId dataSetId = GetDataSetId(currentData);

            await Repository.ReplaceAll(currentData, newData);

            // Merge the data set ids of old and new data and return the merged data set id.
            return dataSetId.Merge(GetDataSetId(newData));
        }

        public async Task<DataSetId> ReplaceAllQuickTeamTasks(IEnumerable<QuickTask> entities, string teamTaskId)
        {
            IList<QuickTaskData> newData = MapToDataList(entities);
            // The team task id becomes each new row's ParentTaskId, and the rows replaced are
            // those already under that parent.
            newData.ForEach(quickTaskData => quickTaskData.ParentTaskId = teamTaskId);
            var currentData = await Repository.GetAllByParentTaskId(teamTaskId);
            DataSetId dataSetId = GetDataSetId(currentData);
            await Repository.ReplaceAll(currentData, newData);
            return dataSetId.Merge(GetDataSetId(newData));
        }

        public async Task<IList<QuickTask>> GetAllByIds(IEnumerable<string> ids)
        {
            var taskData = await Repository.GetAllByIdsIn(ids);
            return MapToEntitiesList(taskData);
        }

        public async Task<int> CountAllByParentTaskId(string parentTaskId, QuickTaskStatus status = QuickTaskStatus.None)
        {
            // Status is stored as an integer, so the enum's ordinal is compared.
            // QuickTaskStatus.None means no status filter: all rows under the parent are counted.
            int statusInt = status.Ordinal();
            return status == QuickTaskStatus.None
                ? await Repository.Count(x => x.ParentTaskId == parentTaskId)
                : await Repository.Count(x => x.ParentTaskId == parentTaskId && x.Status == statusInt );
        }

        public async Task<QuickTask> GetFirstByParentTaskIdAsync(string id)
        {
            var quickTasks = await Repository.GetAll(x => x.ParentTaskId == id);
            // Takes the first row in the order the repository returns them; when there are none,
            // null goes to MapToEntity.
            return MapToEntity(quickTasks.FirstOrDefault());
        }
        
        public async Task<QuickTask> GetByUniqueGuid(string uniqueGuid)
        {
            try
            {
                return await ExecuteAndMapOne(async () => await Repository.GetByUniqueGuid(uniqueGuid));
            }
            catch (Exception ex)
            {
                // The error is recorded and then rethrown with throw; so the caller still gets the
                // original exception and stack.
                ex.TrackError();
                throw;
            }
        }

        public async Task<DataSetId> DeleteAllByStoreVisitIds(IEnumerable<string> ids)
        {
            IList<QuickTaskData> data = await Repository.GetAllByStoreVisitIds(ids);
            // Local rows are neither deleted nor counted in the returned DataSetId.
            data = data.Where(x => !x.IsLocal).ToList();
            var datasetId = GetDataSetId(data);
            await Repository.DeleteAll(data);
            return datasetId;
        }

        public async Task<IList<QuickTask>> GetAllByQuickWalkId(string id)
        {
            var tasks = await Repository.GetAllByQuickWalkId(id);
            return MapToEntitiesList(tasks);
        }

        public async Task<IList<QuickTask>> GetAllAutoCreatedByQuestionId(string questionId)
        {
            var items = await Repository.GetAllAutoCreatedByQuestionId(questionId);
            return MapToEntitiesList(items);
        }

        /// <summary>
        /// The predicate limits the lookup to this walk's tasks; the action id goes to the base
        /// method unchanged.
        /// </summary>
        public Task<List<QuickTask>> GetAllQuickWalkTasksDeferredActionStates(string quickWalkId, string actionId) =>
            GetAllDeferredActionStates(x => x.QuickWalkId == quickWalkId, actionId);

        public Task DeleteAllQuickWalkTasksDeferredActionStates(string quickWalkId, string actionId) =>
            DeleteAllDeferredActionStates(x => x.QuickWalkId == quickWalkId, actionId);

        public async Task<IList<QuickTask>> GetAllByQuickWalkIds(IEnumerable<string> ids, bool onlyLocal = false) 
        {
            // The onlyLocal flag goes to the repository as it is; by default it is false.
            var data = await Repository.GetAllByQuickWalkIds(ids, onlyLocal);
            return MapToEntitiesList(data);
        }
    }
}
