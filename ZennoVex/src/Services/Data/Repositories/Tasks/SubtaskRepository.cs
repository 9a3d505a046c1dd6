/*
 * Lists the subtasks of one task, optionally only those whose status string equals the given value
 * exactly, through the deferrable repository base.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Data.Core;
using ZennoVex.Services.Data.Models.Tasks;

namespace ZennoVex.Services.Data.Repositories.Tasks
{
	internal class SubtaskRepository : DeferrableRepository<SubtaskData>, ISubtaskRepository
	{
		public async Task<IList<SubtaskData>> GetAllByTaskId(string taskId) =>
			await GetAll(data => data.TaskId == taskId);

		public async Task<IList<SubtaskData>> GetAllByTaskIdAndStatus(string taskId, string status) =>
			await GetAll(data => data.TaskId == taskId && data.Status == status);
	}
}
