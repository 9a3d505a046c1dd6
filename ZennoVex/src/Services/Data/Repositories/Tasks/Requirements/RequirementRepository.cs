/*
 * Returns all requirement records that belong to one task, matched by exact task ID through the
 * deferrable repository base.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Data.Core;
using ZennoVex.Services.Data.Models.Tasks.Requirements;

namespace ZennoVex.Services.Data.Repositories.Tasks.Requirements
{
	internal class RequirementRepository : DeferrableRepository<RequirementData>, IRequirementRepository
	{
		public async Task<IList<RequirementData>> GetAllByTaskId(string taskId) =>
			await GetAll(data => data.TaskId == taskId);
	}
}
