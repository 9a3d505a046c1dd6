/*
 * Task category lookup and sync with a default-category data-set template; the list calls take a
 * forced flag that defaults to false.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.Data.DataSet;

namespace ZennoVex.Services.App.Services.Common
{
    public interface ITaskCategoryService : INetworkingService, ISynchronizationService
    {
        DataSetTemplate DefaultTaskCategoryDataSetTemplate { get; }
        Task<IList<TaskCategory>> GetAll(bool forced = false);
        Task<IList<TaskCategory>> SynchronizeAll(bool forced = false);
        Task<TaskCategory> Get(string id);
    }
}
