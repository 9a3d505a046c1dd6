/*
 * Reads the subtasks of a task, optionally by status, and replaces a task's whole subtask list.
 * ReplaceAll stamps the task id on every new row and builds a DataSetId from the old rows before
 * replacing them, then merges it with the id built from the new rows.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Tasks;
using ZennoVex.Services.Data.Repositories.Tasks;
using ZennoVex.Services.Mappers;
using ZennoVex.Extensions;
using Xamarin.Forms.Internals;

namespace ZennoVex.Services.Data.Services.Tasks
{
    internal class SubtaskDataService : DeferrableDataService<Subtask, SubtaskData>, ISubtaskDataService
    {
        // Define a data template that exposes all subtasks with a given task id
        public DataSetTemplate SubtasksByTaskId => DefaultDataSetTemplate.CreateTemplateByAppendingLevels("TaskId");
        
        public SubtaskDataService(ISubtaskRepository subtaskRepository) : base(subtaskRepository)
        {
            // No further initialisation needed
        }

        private ISubtaskRepository Repository => (ISubtaskRepository)base.Repository;

        public async Task<IList<Subtask>> GetAllByTaskId(string entityId)
        {
            var data = await Repository.GetAllByTaskId(entityId);
            return DataMapper.Map<IList<SubtaskData>, IList<Subtask>>(data);
        }

        public async Task<DataSetId> ReplaceAll(IList<Subtask> entities, string entityId)
        {
            IList<SubtaskData> newData = DataMapper.Map<IList<Subtask>, IList<SubtaskData>>(entities);
            // Makes every new row belong to this task, whatever TaskId the mapped entity carried.
            newData.ForEach(subtask => subtask.TaskId = entityId); // Assign the TaskId
            IList<SubtaskData> currentData = await Repository.GetAllByTaskId(entityId);

            // Taken before the replace so that removed subtasks are still reported, even when the
            // new list is empty.
            DataSetId dataSetId = GetDataSetId(currentData);
            await Repository.ReplaceAll(currentData, newData);

            // Merge the data set ids of old and new data and return the merged data set id.
            return dataSetId.Merge(GetDataSetId(newData));
        }

        public async Task<IList<Subtask>> GetAllByTaskIdAndStatus(string taskId, SubtaskStatus status)
        {
            // The repository gets the status as the enum member's name, built by ToString, rather
            // than as a number.
            var data = await Repository.GetAllByTaskIdAndStatus(taskId, status.ToString());
            return MapToEntitiesList(data);
        }
    }
}
