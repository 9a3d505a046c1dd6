/*
 * Declares storage for task requirements on top of the deferrable data service. It has a
 * DataSetTemplate keyed by task id, a lookup by task id, and ReplaceAll, which rewrites one task's
 * requirements and returns a DataSetId.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Tasks.Requirements;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Tasks.Requirements;

namespace ZennoVex.Services.Data.Services.Tasks.Requirements
{
    public interface IRequirementDataService : IDeferrableDataService<Requirement, RequirementData>
    {
        DataSetTemplate RequirementsByTaskId { get; }

        Task<IList<Requirement>> GetAllByTaskId(string entityId);

        Task<DataSetId> ReplaceAll(IList<Requirement> entities, string taskId);
    }
}
