/*
 * Joins the deferrable and plain repository contracts for DistributedTaskData, with queries by
 * quick walk, parent task or question id and bulk deletes driven by lists of parent corporate task
 * or store visit ids.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Data.Models.Tasks;

namespace ZennoVex.Services.Data.Repositories.Tasks
{
    public interface IDistributedTaskRepository : IDeferrableRepository<DistributedTaskData>, IRepository<DistributedTaskData>
    {
        Task<IList<DistributedTaskData>> GetAllByQuickWalkId(string quickWalkId);
        Task<IList<DistributedTaskData>> GetAllByParentTaskId(string parentTaskId);
        /// <summary>
        /// The result is a nullable DateTimeOffset, so callers must handle null.
        /// </summary>
        Task<DateTimeOffset?> GetLastUpdateDate(IList<string> parentIds);
        Task DeleteAllParentCorporateTaskIdNotIn(IList<string> parentCorporateTaskId);
        Task DeleteAllParentStoreVisitIdsIn(IList<string> parentSvIds);
        Task<IList<DistributedTaskData>> GetAllAutoCreatedByQuestionId(string questionId);
    }
}
