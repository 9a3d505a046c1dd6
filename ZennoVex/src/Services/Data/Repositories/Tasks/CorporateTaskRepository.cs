/*
 * Reads corporate task records through the deferrable repository base, either one record by its
 * unique GUID or all local records, optionally narrowed by task type.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.Data.Core;
using ZennoVex.Services.Data.Models.Tasks;

namespace ZennoVex.Services.Data.Repositories.Tasks
{
	internal class CorporateTaskRepository : DeferrableRepository<CorporateTaskData>, ICorporateTaskRepository
	{
		public async Task<CorporateTaskData> GetByUniqueGuid(string uniqueGuid) =>
			await Get(x => x.UniqueGuid == uniqueGuid);

		public async Task<IList<CorporateTaskData>> GetAllLocal(TaskType taskType = TaskType.None)
		{
			if (taskType == TaskType.None)
				return await GetAll(x => x.IsLocal);

			// Any type other than None or Quick, if such values exist, selects local tasks whose
			// quick flag is false.
			var isQuickTask = taskType == TaskType.Quick;
			return await GetAll(x => x.IsLocal && x.IsQuickTask == isQuickTask);
		}
	}
}
