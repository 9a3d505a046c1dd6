using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Tasks;
using ZennoVex.Services.Data.Repositories.Tasks;

namespace ZennoVex.Services.Data.Services.Tasks
{
    // Define DistributedTaskDataService class that inherits from DeferrableDataService<DistributedTask, DistributedTaskData> and implements IDistributedTaskDataService
    internal class DistributedTaskDataService : DeferrableDataService<DistributedTask, DistributedTaskData>, IDistributedTaskDataService
    {
        // Define a data template that exposes all distributed tasks with a given store visit id
        public DataSetTemplate DistributedTasksByStoreVisitId => DefaultDataSetTemplate.CreateTemplateByAppendingLevels("ParentStoreVisitId");

        // Define a data template that exposes all tasks with a given store visit id, section id and question id
        public DataSetTemplate DistributedTasksByStoreVisitIdAndSectionIdAndQuestionId => DefaultDataSetTemplate.CreateTemplateByAppendingLevels("ParentStoreVisitId", "SectionId", "QuestionId");

        // Define a data template that exposes all distributed tasks with a given parent id
        public DataSetTemplate DistributedTasksByParentTaskId => DefaultDataSetTemplate.CreateTemplateByAppendingLevels("ParentId");

        // Define property Repository that returns the Repository property of the base class as an IDistributedTaskRepository
        private IDistributedTaskRepository Repository => (IDistributedTaskRepository)base.Repository;

        // Define constructor that takes IDistributedTaskRepository as parameter and passes it to the base class
        public DistributedTaskDataService(IDistributedTaskRepository repository) : base(repository)
        {
        }

        // Define method GetAllByQuickWalkId that takes string quickWalkId as parameter and returns a Task<IList<DistributedTask>>
        public async Task<IList<DistributedTask>> GetAllByQuickWalkId(string quickWalkId)
        {
            // Call Repository.GetAllByQuickWalkId(quickWalkId) to get a list of DistributedTaskData as a task and await it
            IList<DistributedTaskData> distributedTasksData = await Repository.GetAllByQuickWalkId(quickWalkId);

            // Map the DistributedTaskData to DistributedTask using MapToEntitiesList method and return it
            return MapToEntitiesList(distributedTasksData);
        }

        // Define method GetAllByParentTaskId that takes string parentTaskId as parameter and returns a Task<IList<DistributedTask>>
        public async Task<IList<DistributedTask>> GetAllByParentTaskId(string parentTaskId)
        {
            // Call Repository.GetAllByParentTaskId(parentTaskId) to get a list of DistributedTaskData as a task and await it
            IList<DistributedTaskData> distributedTasks = await Repository.GetAllByParentTaskId(parentTaskId);

            // Map the DistributedTaskData to DistributedTask using MapToEntitiesList method and return it
            return MapToEntitiesList(distributedTasks);
        }

        // Define method ReplaceAll that takes IEnumerable<DistributedTask> and string parentTaskId as parameters and returns a Task<DataSetId>
        public async Task<DataSetId> ReplaceAll(IEnumerable<DistributedTask> tasks, string parentTaskId)
        {
            // Map the IEnumerable<DistributedTask> to IList<DistributedTaskData> using MapToDataList method and store it in a variable
            IList<DistributedTaskData> newData = MapToDataList(tasks);

            // Call Repository.GetAllByParentTaskId(parentTaskId) to get a list of DistributedTaskData as a task and await it and store it in a variable
            IList<DistributedTaskData> currentData = await Repository.GetAllByParentTaskId(parentTaskId);

            // Call GetDataSetId method with currentData as parameter and store it in a variable
            DataSetId dataSetId = GetDataSetId(currentData);

            // Call Repository.ReplaceAll(currentData, newData) to replace all data with new data as a task and await it
            await Repository.ReplaceAll(currentData, newData);

            // Merge the data set ids of current and new data using Merge method and return it
            return dataSetId.Merge(GetDataSetId(newData));
        }

        // Define method GetLastUpdateDate that takes IList<string> as parameter and returns a Task<DateTimeOffset?>
        public Task<DateTimeOffset?> GetLastUpdateDate(IList<string> parentIds)
        {
            // Call Repository.GetLastUpdateDate(parentIds) and return it as a task
            return Repository.GetLastUpdateDate(parentIds);
        }

        // Define method DeleteAllParentCorporateTaskIdNotIn that takes List<string> as parameter and returns a Task<DataSetId>
        public async Task<DataSetId> DeleteAllParentCorporateTaskIdNotIn(List<string> parentIds)
        {
            // Call Repository.DeleteAllParentCorporateTaskIdNotIn(parentIds) to delete all data whose parent id is not in the given ids as a task and await it
            await Repository.DeleteAllParentCorporateTaskIdNotIn(parentIds);

            // Return the global broadcast id using GetGlobalBroadcastId method
            return GetGlobalBroadcastId();
        }

        // Define method DeleteAllParentStoreVisitIdIn that takes IList<string> as parameter and returns a Task<DataSetId>
        public async Task<DataSetId> DeleteAllParentStoreVisitIdIn(IList<string> parentSvIds)
        {
            // Call Repository.DeleteAllParentStoreVisitIdsIn(parentSvIds) to delete all data with the given store visit ids as a task and await it
            await Repository.DeleteAllParentStoreVisitIdsIn(parentSvIds);

            // Return the global broadcast id using GetGlobalBroadcastId method
            return GetGlobalBroadcastId();
        }

        /// <summary>
        /// Returns only the tasks the repository marks as auto-created for this question; an
        /// unknown id gives an empty list rather than null, as long as the repository returns an
        /// empty list.
        /// </summary>
        public async Task<IList<DistributedTask>> GetAllAutoCreatedByQuestionId(string questionId)
        {
            // The filter on auto-created tasks runs in the repository, so tasks added by hand
            // under the same question never reach this list.
            var items = await Repository.GetAllAutoCreatedByQuestionId(questionId);
            // Mapping after the await keeps Realm objects inside the data layer; callers only get
            // DistributedTask entities.
            return MapToEntitiesList(items);
        }
    }
}
