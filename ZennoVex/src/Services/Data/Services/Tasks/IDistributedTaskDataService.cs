/*
 * Declares storage for distributed tasks on top of the deferrable data service. Three
 * DataSetTemplate properties cover store visit, store visit plus section and question, and parent
 * task. Queries return DistributedTask lists, while replacement and the bulk deletes return a
 * DataSetId for the affected set.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Tasks;

namespace ZennoVex.Services.Data.Services.Tasks
{
    public interface IDistributedTaskDataService : IDeferrableDataService<DistributedTask, DistributedTaskData>
    {
        DataSetTemplate DistributedTasksByStoreVisitId { get; }

        DataSetTemplate DistributedTasksByStoreVisitIdAndSectionIdAndQuestionId { get; }

        DataSetTemplate DistributedTasksByParentTaskId { get; }

        Task<IList<DistributedTask>> GetAllByQuickWalkId(string quickWalkId);

        Task<IList<DistributedTask>> GetAllByParentTaskId(string parentTaskId);

        /// <summary>
        /// Replaces the tasks that belong to one parent task id and returns the DataSetId of the
        /// written set.
        /// </summary>
        Task<DataSetId> ReplaceAll(IEnumerable<DistributedTask> tasks, string parentTaskId);

        /// <summary>
        /// The result is a nullable DateTimeOffset, so callers must handle a null result.
        /// </summary>
        Task<DateTimeOffset?> GetLastUpdateDate(IList<string> parentIds);

        Task<DataSetId> DeleteAllParentCorporateTaskIdNotIn(List<string> parentIds);

        Task<DataSetId> DeleteAllParentStoreVisitIdIn(IList<string> parentSvIds);

        Task<IList<DistributedTask>> GetAllAutoCreatedByQuestionId(string questionId);
    }
}
