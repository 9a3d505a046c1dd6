using ZennoVex.Services.Data.Models.Common;

namespace ZennoVex.Services.Data.Repositories.Common
{
    /// <summary>
    /// Repository for task categories.
    /// </summary>
    public interface ITaskCategoryRepository : IRepository<TaskCategoryData>
    {
    }
}
