/*
 * Keeps a local store of news items in step with the API, using filter options saved per user
 * under one key. SynchronizeAll loads those options and fetches matching news. It caches the
 * response facets in memory and fills UpdatedAt and Keywords on each item. It then clears the
 * local store when the page starts at Skip 0, so a new search replaces the old results and later
 * pages are appended. The facet getters read only that in-memory cache, which is empty until a
 * synchronization has run. Reads for filtered data sets go to a local query that uses the same
 * saved options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Splat;
using ZennoVex.Services.Api.Services.News;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.App.Models.News;
using ZennoVex.Services.App.Services.Settings;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Services.News;
using ZennoVex.Services.Data.Models.News;
using ZennoVex.Services.Mappers;
using ApiNews = ZennoVex.Services.Api.Models.News;

namespace ZennoVex.Services.App.Services.News
{
    internal class NewsService : SynchronizationService<NewsItem, NewsItemData>, INewsService
    {
        /// <summary>
        /// These constants are facet ids; CategoryFacetName separates the category facet from the
        /// facets offered as filters.
        /// </summary>
        internal const string CreatorFacetName = "creator.keyword";
        internal const string KeywordFacetName = "keywords.keyword";
        internal const string DateUpdatedFacetName = "dateUpdated";
        internal const string CategoryFacetName = "articleKbaseId";

        protected new INewsApiService ApiService => (INewsApiService)base.ApiService;
        protected new INewsDataService DataService => (INewsDataService)base.DataService;

        private IUserKeyValueService UserKeyValueService => Locator.Current.GetService<IUserKeyValueService>();
        private IApiMapper ApiMapper => Locator.Current.GetService<IApiMapper>();

        /// <summary>
        /// This cache lives only in memory and is replaced on every successful sync; it is not
        /// saved with the news items.
        /// </summary>
        IList<NewsFacet> _facets = new List<NewsFacet>();

        internal NewsService(
            INewsDataService dataService,
            INewsApiService apiService) : base(dataService, apiService)
        {

        }

        /// <summary>
        /// The options are read again on every call, so anything saved by SaveFilterOptions applies
        /// to the next read.
        /// </summary>
        public async Task<IList<NewsItem>> GetAll()
        {
            var nFilterOptions = await GetFilterOptions();
            return await DataService.GetAll(nFilterOptions);
        }

        /// <summary>
        /// Filtered data set ids are served by the local query with the saved filter options; every
        /// other id falls through to the base implementation.
        /// </summary>
        protected override async Task<IList<NewsItem>> GetAll(DataSetId dataSetId)
        {
            if (IsFilteredDataSetId(dataSetId))
            {
                return await GetAll();
            }

            return await base.GetAll(dataSetId);
        }

        public async Task SynchronizeAll()
        {
            var nFilterOptions = await GetFilterOptions();
            await SynchronizeAsync<ApiNews.NewsResponse>(
                async () => await ApiService.GetAll(nFilterOptions),
                async (model) =>
                {
                    // Save words used in this search aswell and add any facets.
                    _facets = ApiMapper.Map<IList<Api.Models.KnowledgeBase.KbFacetDto>, IList<NewsFacet>>(model.Facets);

                    var newsList = ApiMapper.Map<IList<ApiNews.NewsItemDto>, IList<NewsItem>>(model.News);
                    foreach (var item in newsList)
                    {
                        // An item with no update time takes its creation time, so UpdatedAt is set
                        // whenever CreatedAt is.
                        if (item.UpdatedAt is null)
                        {
                            item.UpdatedAt = item.CreatedAt;
                        }

                        // Each item records the active search term in Keywords, and a null list is
                        // created first; the term is added without checking whether it is already
                        // there.
                        if (!string.IsNullOrWhiteSpace(nFilterOptions.SearchTerm))
                        {
                            item.Keywords ??= new List<string>();
                            item.Keywords.Add(nFilterOptions.SearchTerm);
                        }
                    };

                    // If this is the first page of results since the search was done. Then delete everything.
                    if (nFilterOptions.Skip == 0)
                    {
                        // Skip of 0 marks the first page of a search, so earlier results are
                        // removed before inserting. With a Skip of 20, for example, the new items
                        // are added to what is already stored.
                        await DataService.DeleteAll();
                    }

                    return await DataService.InsertAll(newsList);
                });
        }

        public NewsFacet? GetCategoryFacet()
        {
            // This returns null when no cached facet has the category id, including before the
            // first sync.
            return _facets?.FirstOrDefault(x => x.Id == CategoryFacetName);
        }

        public IList<NewsFacet> GetFilterFacets()
        {
            // The result is a new list of every cached facet except the category facet.
            return _facets.Where(x => x.Id != CategoryFacetName).ToList();
        }

        public NewsFacet? GetFacetById(string id)
        {
            return _facets?.FirstOrDefault(x => x.Id == id);
        }

        public async Task<Models.KnowledgeBase.ArticleDetail> GetDetail(string id)
        {
            return await CallApiAsync(async () => await ApiService.GetDetail(id));
        }

        public async Task UpdateNewsItem(NewsItem newsItem)
        {
            // This writes only to the local store; nothing is sent to the API.
            await DataService.Insert(newsItem);
        }

        public async Task<IList<Models.Common.Comment>> GetComments(string id)
        {
            return await CallApiAsync(async () => await ApiService.GetComments(id));
        }

        public async Task<Models.Common.Attachment> AddAttachmentToComment(string id, byte[] file, string fileName)
        {
            return await CallApiAsync(async () => await ApiService.AddAttachmentToComment(id, file, fileName));
        }

        public async Task<NewsFilterOptions> GetFilterOptions()
        {
            // When nothing has been saved under the key, a fresh default NewsFilterOptions is
            // returned instead of null.
            return await UserKeyValueService.Get<NewsFilterOptions>("NEWS_DISPLAY_OPTIONS_KEY") ?? GetDefaultDisplayOptions();
        }

        /// <summary>
        /// Gets the default filter options for viewing news items. 
        /// </summary>
        /// <returns>
        /// The <see cref="NewsFilterOptions"/>.
        /// </returns>
        private NewsFilterOptions GetDefaultDisplayOptions()
        {
            return new NewsFilterOptions();
        }

        public async Task SaveFilterOptions(NewsFilterOptions filterOptions)
        {
            await UserKeyValueService.Insert("NEWS_DISPLAY_OPTIONS_KEY", filterOptions);
        }

        /// <summary>
        /// Resets the saved filter options.
        /// </summary>
        /// <returns>Task.</returns>
        public async Task ResetFilterOptions()
        {
            await ClearFilterOptions();
            // Clearing runs first so that this sync fetches with default options and, through the
            // Skip check, rebuilds the local store.
            await SynchronizeAll();
        }

        /// <summary>
        /// Clear only the filter options and not the data
        /// </summary>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        public async Task ClearFilterOptions()
        {
            // Saving a fresh NewsFilterOptions overwrites the stored options; local news items
            // stay unchanged until the next sync.
            await SaveFilterOptions(new NewsFilterOptions());
        }
    }
}
