/*
 * Declares storage for subtasks on top of the deferrable data service. It has a DataSetTemplate
 * keyed by task id, lookups by task id with or without a SubtaskStatus, and a replace for one
 * task's subtasks.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Tasks;

namespace ZennoVex.Services.Data.Services.Tasks
{
    public interface ISubtaskDataService : IDeferrableDataService<Subtask, SubtaskData>
    {
        DataSetTemplate SubtasksByTaskId { get; }

        Task<IList<Subtask>> GetAllByTaskId(string entityId);

        /// <summary>
        /// Returns the DataSetId of the set written for that task id.
        /// </summary>
        Task<DataSetId> ReplaceAll(IList<Subtask> entities, string taskId);

        Task<IList<Subtask>> GetAllByTaskIdAndStatus(string taskId, SubtaskStatus status);
    }
}
