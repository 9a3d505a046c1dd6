/*
 * Extends the generic data service for TaskCategory with its own default dataset template and a
 * ReplaceAll overload that takes an IList and returns a DataSetId.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Common;

namespace ZennoVex.Services.Data.Services.Common
{
    public interface ITaskCategoryDataService : IDataService<TaskCategory, Data.Models.Common.TaskCategoryData>
    {
        DataSetTemplate DefaultTaskCategoryDataSetTemplate { get; }
        Task<DataSetId> ReplaceAll(IList<TaskCategory> model);
    }
}
