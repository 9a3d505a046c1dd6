/*
 * Persists news items and adds a filtered read that passes NewsFilterOptions to the repository and
 * maps the rows back to NewsItem.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.News;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.News;
using ZennoVex.Services.Data.Models.Tasks;
using ZennoVex.Services.Data.Repositories.News;

namespace ZennoVex.Services.Data.Services.News
{
    internal class NewsDataService : DataService<NewsItem, NewsItemData>, INewsDataService
    {
        protected new INewsRepository Repository => (INewsRepository)base.Repository;

        public NewsDataService(INewsRepository repository) : base(repository)
        { }
        
        public async Task<IList<NewsItem>> GetAll(NewsFilterOptions filterOptions)
        {
            // A null filter returns null, not an empty list, so callers must check for null.
            if (filterOptions == null)
                return null;

            var data = await Repository.GetAll(filterOptions);
            return MapToEntitiesList(data);
        }
    }
}
