/*
 * Serves task categories and replaces the whole stored set in one call, returning an id that
 * covers both the removal and the insertion.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.Data.Repositories.Common;
using ZennoVex.Services.Data.Models.Common;

namespace ZennoVex.Services.Data.Services.Common
{
    internal class TaskCategoryDataService : DataService<TaskCategory, TaskCategoryData>, ITaskCategoryDataService
    {
        /// <summary>
        /// Template for the default category: an IsDefault level whose id is "True", the string
        /// form of true.
        /// </summary>
        public DataSetTemplate DefaultTaskCategoryDataSetTemplate => this.DefaultDataSetTemplate.CreateTemplateByAppendingLevels("IsDefault").CreateTemplateByAppendingIdTemplate(true.ToString());


        protected new ITaskCategoryRepository Repository
        {
            get { return (ITaskCategoryRepository)base.Repository; }
        }


        public TaskCategoryDataService(ITaskCategoryRepository repository)
            : base(repository)
        {
        }

       
        public async Task<DataSetId> ReplaceAll(IList<TaskCategory> list)
        {
            // Deletion runs before insertion so the new list is not removed, and the two data-set
            // ids are merged so the result reports both changes.
            var deleteDataSetId = await DeleteAll();
            var mergeDataSetId = await InsertAll(list);
            return deleteDataSetId.Merge(mergeDataSetId);
        }

    }
}
