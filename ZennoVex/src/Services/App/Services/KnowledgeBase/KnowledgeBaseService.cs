using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Splat;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.KnowledgeBase;
using ZennoVex.Services.Api.Services;
using ZennoVex.Services.Api.Services.KnowledgeBase;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.KnowledgeBase;
using ZennoVex.Services.Mappers;

namespace ZennoVex.Services.App.Services.KnowledgeBase
{
    /// <summary>
    /// Fetches knowledge-base data straight from the API with nothing cached; every getter returns
    /// null when the response or its list is missing.
    /// </summary>
    internal class KnowledgeBaseService : NetworkingService, IKnowledgeBaseService
    {
        protected new IKnowledgeBaseApiService ApiService => (IKnowledgeBaseApiService)base.ApiService;

        private IApiMapper ApiMapper => Locator.Current.GetService<IApiMapper>();

        public KnowledgeBaseService(IApiService apiService) : base(apiService)
        {
        }

        /// <summary>
        /// Gets the dashboard knowledge bases together with their articles
        /// </summary>
        /// <param name="searchText"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>List<Kbase></returns>
        public async Task<IList<Kbase>> GetKbDashboard(string? searchText = null, CancellationToken cancellationToken = default)
        {
            var kbHomeResponse = await CallApiAsync(async () => { return await ApiService.GetKbaseDashboard(); });
            // Returns null rather than an empty list when the dashboard has no knowledge bases, so
            // callers must check for null.
            if (kbHomeResponse?.TopKbases == null)
            {
                return default!;
            }

            var kbaseItems = ApiMapper.Map<IList<KbaseItemDto>, IList<Kbase>>(kbHomeResponse.TopKbases);

            // One request fetches articles for all knowledge bases, which are then grouped by
            // ArticleKbaseId on the client.
            var kbArticlesResponse = await CallApiAsync(async () => { return await ApiService.GetKbArticlesDashboard(kbaseItems.Select(x => x.Id).ToList(), searchText); });
            if (kbArticlesResponse?.Articles == null)
            {
                return default!;
            }

            foreach (var item in kbaseItems)
            {
                item.ArticleList = new List<KbArticle>();
                var articleForKnowledgeBase = kbArticlesResponse.Articles.Where(x => x.ArticleKbaseId == item.Id).ToList();
                item.ArticleList = ApiMapper.Map<IList<Api.Models.KnowledgeBase.KbArticleDto>, IList<KbArticle>>(articleForKnowledgeBase);
            }

            // Walks backwards so that RemoveAt does not shift the items still to be checked;
            // knowledge bases with no matching articles are left out of the dashboard.
            for (int i = kbaseItems.Count - 1; i >= 0; i--)
            {
                if (kbaseItems[i].ArticleList.Count == 0)
                {
                    kbaseItems.RemoveAt(i);
                }
            }

            return kbaseItems;
        }
        /// <summary>
        /// Gets a list of Kbase items
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns>List<Kbase></returns>
        public async Task<IList<Kbase>> GetKbHome(CancellationToken cancellationToken = default)
        {
            var kbHomeResponse = await CallApiAsync(async () => { return await ApiService.GetKbaseHome(); });
            if (kbHomeResponse?.TopKbases == null)
            {
                return default!;
            }

            return ApiMapper.Map<IList<KbaseItemDto>, IList<Kbase>>(kbHomeResponse.TopKbases);
        }
        /// <summary>
        /// Gets kbase details by Id
        /// </summary>
        /// <param name="id"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>Kbase</returns>
        public async Task<Kbase> GetKbById(string id, CancellationToken cancellationToken = default)
        {
            // No lookup by id here: the full home list is fetched and searched, so an id not in
            // that list gives null.
            var kbase = await GetKbHome(cancellationToken);
            return kbase?.FirstOrDefault(x => x.Id.ToString() == id);
        }

        /// <summary>
        /// Gets a list of KbArtciles based on the Kbase item that was selected
        /// </summary>
        /// <param name="id"></param>
        /// <param name="searchText"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>List<KbArticle></returns>
        public async Task<IList<KbArticle>> GetKbArticles(string id, string? searchText = null, CancellationToken cancellationToken = default)
        {
            // Both "0" and a blank id mean no particular knowledge base and are sent as an empty
            // string.
            if (id == "0" || string.IsNullOrWhiteSpace(id))
            {
                id = string.Empty;
            }

            var kbArticlesResponse = await CallApiAsync(async () => { return await ApiService.GetKbArticles(id, searchText); });
            if (kbArticlesResponse?.Articles == null)
            {
                return default!;
            }

            return ApiMapper.Map<IList<KbArticleDto>, IList<KbArticle>>(kbArticlesResponse.Articles);
        }

        /// <summary>
        /// Gets a list of KbTopics based on the Kbase item that was selected
        /// </summary>
        /// <param name="id"></param>
        /// <param name="searchText"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>List<KbTopic></returns>
        public async Task<IList<KbTopic>> GetKbTopics(string id, string? searchText = null, CancellationToken cancellationToken = default)
        {
            var kbTopicsResponse = await CallApiAsync(async () => { return await ApiService.GetKbTopics(id, searchText); });
            // Only the first facet is used; its values become the topics.
            if (kbTopicsResponse?.Articles == null || kbTopicsResponse.Facets == null)
            {
                return default!;
            }

            var kbTopics = new List<KbTopic>();
            var facets = kbTopicsResponse.Facets?.FirstOrDefault();

            if (facets == null)
            {
                return default!;
            }

            foreach (var val in facets.Values)
            {
                kbTopics.Add(ApiMapper.Map<Api.Models.KnowledgeBase.KbFacetValueDto, KbTopic>(val));
            }

            // One request per topic, run one after another, so the time grows with the number of
            // topics.
            foreach (var topic in kbTopics)
            {
                var articleList = await GetKbTopicsArticles(topic.Id, searchText, cancellationToken);
                // A topic whose article request fails or returns nothing keeps its mapped
                // ArticleList.
                if (articleList != null)
                    topic.ArticleList = articleList;
            }

            return kbTopics;
        }

        /// <summary>
        /// Gets a list of KbArticles based on the KbTopic item that was selected
        /// </summary>
        /// <param name="id"></param>
        /// <param name="searchText"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>List<KbArticle></returns>
        public async Task<IList<KbArticle>> GetKbTopicsArticles(string id, string? searchText = null, CancellationToken cancellationToken = default)
        {
            // "0" or blank means no topic, so null is returned without calling the API.
            if (id == "0" || string.IsNullOrWhiteSpace(id))
            {
                return default!;
            }

            var kbArticlesResponse = await CallApiAsync(async () => { return await ApiService.GetKbTopicsArticles(id, searchText); });
            if (kbArticlesResponse?.Articles == null)
            {
                return default!;
            }

            return ApiMapper.Map<IList<KbArticleDto>, IList<KbArticle>>(kbArticlesResponse.Articles);
        }

        /// <summary>
        /// Gets details of a KbArticle based on Id
        /// </summary>
        /// <param name="id"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>ArticleDetail</returns>
        public async Task<ArticleDetail> GetArticleDetail(string id, CancellationToken cancellationToken = default)
        {
            return await CallApiAsync(async () => { return await ApiService.GetKbArticleDetail(id); });
        }

        /// <summary>
        /// Gets details of a knowledge base document based on Id
        /// </summary>
        /// <param name="id"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        public async Task<ArticleDetail> GetDocumentDetail(string id, CancellationToken cancellationToken = default)
        {
            return await CallApiAsync(async () => { return await ApiService.GetKbDocumentDetail(id); });
        }

        /// <summary>
        /// Gets details of a KbTopic based on Id
        /// </summary>
        /// <param name="id"></param>
        /// <param name="searchText"></param>
        /// <param name="cancellationToken"></param>
        /// <returns>KbTopic</returns>
        public async Task<KbTopic> GetKbTopic(string id, string? searchText = null, CancellationToken cancellationToken = default)
        {
            var kbTopicsResponse = await CallApiAsync(async () => { return await ApiService.GetKbTopic(id, searchText); });
            if (kbTopicsResponse?.Articles == null || kbTopicsResponse.Facets == null)
            {
                return default!;
            }

            var kbTopic = new KbTopic();
            var facets = kbTopicsResponse.Facets?.FirstOrDefault();

            if (facets == null)
            {
                return default!;
            }

            // Only the first value of the first facet is used; null is returned if that facet has no
            // values.
            if (!facets.Values.Any())
            {
                return default!;
            }

            kbTopic = ApiMapper.Map<Api.Models.KnowledgeBase.KbFacetValueDto, KbTopic>(facets.Values.First());

            var articleList = await GetKbTopicsArticles(kbTopic.Id, searchText, cancellationToken);
            if (articleList != null)
                kbTopic.ArticleList = articleList;

            return kbTopic;
        }

        /// <summary>
        /// Set an article to read
        /// </summary>
        /// <param name="id">The article Id</param>
        /// <param name="cancellationToken"></param>
        /// <returns>bool</returns>
        public async Task<bool> SetArticleRead(string id, CancellationToken cancellationToken = default)
        {
            return await CallApiAsync(async () => { return await ApiService.SetArticleRead(id); });
        }

        /// <summary>
        /// Add attachment to KbArticle
        /// </summary>
        /// <param name="id"></param>
        /// <param name="file"></param>
        /// <param name="fileName"></param>
        /// <returns>Attachment</returns>
        public async Task<Models.Common.Attachment> AddAttachmentToArtcile(string id, byte[] file, string fileName)
        {
            return await CallApiAsync(async () => { return await ApiService.AddAttachmentToArtcile(id, file, fileName); });
        }

        /// <summary>
        /// Get comments on a KbArticle based on Id
        /// </summary>
        /// <param name="id"></param>
        /// <returns>IList<Comment></returns>
        public async Task<IList<Comment>> GetArticleComments(string id)
        {
            return await CallApiAsync(async () => { return await ApiService.GetArticleComments(id); });
        }
    }
}
