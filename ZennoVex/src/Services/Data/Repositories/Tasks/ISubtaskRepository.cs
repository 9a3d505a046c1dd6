/*
 * Joins the deferrable and plain repository contracts for SubtaskData with queries by task id,
 * alone or together with a status passed as a string.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Data.Models.Tasks;

namespace ZennoVex.Services.Data.Repositories.Tasks
{
    public interface ISubtaskRepository : IDeferrableRepository<SubtaskData>, IRepository<SubtaskData>
    {
        Task<IList<SubtaskData>> GetAllByTaskId(string taskId);
        Task<IList<SubtaskData>> GetAllByTaskIdAndStatus(string taskId, string status);
    }
}
