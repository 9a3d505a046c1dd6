/*
 * Declares news reading and synchronization: listing items and their details, comments and comment
 * attachments, facet lookups for categories and filters, and filter options that can be fetched,
 * saved, reset or cleared.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.KnowledgeBase;
using ZennoVex.Services.App.Models.News;
using ZennoVex.Services.App.Subscriptions;

namespace ZennoVex.Services.App.Services.News
{
    public interface INewsService : INetworkingService, IApiStateHolder, ISender<OnApiStateChangedDelegate>,
        ISynchronizationService, ISender<IDataChangeListener>
    {
        Task<IList<NewsItem>> GetAll();

        Task SynchronizeAll();

        /// <summary>
        /// The three facet lookups are synchronous, unlike the Task-returning members around them.
        /// </summary>
        NewsFacet GetCategoryFacet();

        IList<NewsFacet> GetFilterFacets();

        NewsFacet GetFacetById(string id);

        Task<ArticleDetail> GetDetail(string id);

        Task UpdateNewsItem(NewsItem newsItem);

        Task<IList<Comment>> GetComments(string id);

        Task<Attachment> AddAttachmentToComment(string id, byte[] file, string fileName);

        Task<NewsFilterOptions> GetFilterOptions();

        Task SaveFilterOptions(NewsFilterOptions filterOptions);

        Task ResetFilterOptions();

        Task ClearFilterOptions();
    }
}
