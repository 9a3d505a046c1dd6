/*
 * Joins the deferrable and plain repository contracts for RequirementData and adds one
 * asynchronous query by task id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Data.Models.Tasks.Requirements;

namespace ZennoVex.Services.Data.Repositories.Tasks.Requirements
{
    public interface IRequirementRepository : IDeferrableRepository<RequirementData>, IRepository<RequirementData>
    {
        Task<IList<RequirementData>> GetAllByTaskId(string taskId);
    }
}
