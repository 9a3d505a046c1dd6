/*
 * Extends the generic data service for NewsItem with a GetAll overload shaped by
 * NewsFilterOptions.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.News;
using ZennoVex.Services.Data.Models.News;

namespace ZennoVex.Services.Data.Services.News
{
    public interface INewsDataService : IDataService<NewsItem, NewsItemData>
    {
        Task<IList<NewsItem>> GetAll(NewsFilterOptions filterOptions);
    }
}
