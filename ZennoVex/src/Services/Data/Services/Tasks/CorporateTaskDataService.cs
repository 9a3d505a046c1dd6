/*
 * Gives access to corporate task data on top of the deferrable base, adding lookups by unique GUID
 * and by parent quick-walk id, and a read of local records filtered by task type. Each query goes
 * to the task repository and is mapped to CorporateTask entities through the base mapping helpers.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.Data.Models.Tasks;
using ZennoVex.Services.Data.Repositories.Tasks;

namespace ZennoVex.Services.Data.Services.Tasks
{
    internal class CorporateTaskDataService : DeferrableDataService<CorporateTask, CorporateTaskData>,
                                              ICorporateTaskDataService
    {
        public CorporateTaskDataService(ICorporateTaskRepository repository) : base(repository) { }

        /// <summary>
        /// The only constructor takes an ICorporateTaskRepository, so this cast of the base
        /// repository holds.
        /// </summary>
        private new ICorporateTaskRepository Repository => (ICorporateTaskRepository)base.Repository;

        public async Task<CorporateTask> GetByUniqueGuid(string uniqueGuid)
        {
            try
            {
                // A failure is logged and rethrown, so callers still receive it.
                return await ExecuteAndMapOne(async () => await Repository.GetByUniqueGuid(uniqueGuid));
            }
            catch (Exception e)
            {
                e.TrackError();
                throw;
            }
        }
        public async Task<IList<CorporateTask>> GetAllByQuickWalkId(string quickWalkId)
        {
            var dataList = await Repository.GetAll(x => x.ParentQuickWalkId == quickWalkId);

            return MapToEntitiesList(dataList);
        }
        /// <summary>
        /// On a variable typed as this class, a call with no arguments resolves to this overload
        /// rather than the base GetAllLocal, because C# prefers applicable methods declared in the
        /// more derived type.
        /// </summary>
        public async Task<IList<CorporateTask>> GetAllLocal(TaskType taskType = TaskType.None)
        {
            return await ExecuteAndMapList(() => Repository.GetAllLocal(taskType));
        }
    }
}
