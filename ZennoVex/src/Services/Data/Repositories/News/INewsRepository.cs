/*
 * Extends the shared IRepository for NewsItemData with one asynchronous query whose result is
 * shaped by a NewsFilterOptions value.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.News;
using ZennoVex.Services.Data.Models.News;

namespace ZennoVex.Services.Data.Repositories.News
{
    public interface INewsRepository : IRepository<NewsItemData>
    {
        Task<IList<NewsItemData>> GetAll(NewsFilterOptions filterOptions);
    }
}
