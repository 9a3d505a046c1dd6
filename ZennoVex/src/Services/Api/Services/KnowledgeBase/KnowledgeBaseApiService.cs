/*
 * Fetches knowledge-base dashboards, search results, article and document details, read status and
 * comments, and uploads images over REST. Each method builds its request inside a lambda passed to
 * a base-class runner. RunApiCallCustom is given one response type, RunApiCall a DTO type and an
 * app model type, and RunApiCallEmptyResponse yields a bool. The search methods differ only in
 * their query string: they choose kbaseid or kbasetopicid and decide whether to add topicfacets=1.
 * The detail and attachment methods reshape the runner's result into a new ResponseMetaData,
 * carrying ApiStateData across unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Models.KnowledgeBase;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.KnowledgeBase;

namespace ZennoVex.Services.Api.Services.KnowledgeBase
{
    internal class KnowledgeBaseApiService : ApiService, IKnowledgeBaseApiService
    {
        public async Task<ResponseMetaData<KbHomeResponse>> GetKbaseDashboard()
        {
            // Both dashboard calls mark their requests with SetCancelable(false); no other request
            // in this class sets it.
            return await RunApiCallCustom<KbHomeResponse>(() => 
                RestWebServiceExtensions.CreateGetRequest("searchapi/kb/mobile")
                    .SetCancelable(false)
            );
        }
        
        public async Task<ResponseMetaData<KbArticlesResponse>> GetKbArticlesDashboard(IList<string> ids, string searchText = null)
        {
            // The ids are joined with a pipe, so ["a","b"] becomes kbaseid=a|b. A null ids list
            // makes string.Join throw when the lambda runs.
            return await RunApiCallCustom<KbArticlesResponse>(() => 
                RestWebServiceExtensions.CreateGetRequest("searchapi/kb/mobile/unreadandupdated?kbaseid={0}&q={1}", string.Join("|", ids), searchText)
                    .SetCancelable(false)
            );
        }

        public async Task<ResponseMetaData<KbHomeResponse>> GetKbaseHome()
        {
            return await RunApiCallCustom<KbHomeResponse>(() => 
                RestWebServiceExtensions.CreateGetRequest("searchapi/search/kbhome")
            );
        }
        
        public async Task<ResponseMetaData<KbArticlesResponse>> GetKbArticles(string id, string searchText = null)
        {
            // A null, empty or whitespace id drops the kbaseid parameter, so the search is
            // narrowed only by type and search text.
            if(string.IsNullOrWhiteSpace(id)) {
                return await RunApiCallCustom<KbArticlesResponse>(() =>
                  RestWebServiceExtensions.CreateGetRequest("searchapi/search?type=kbarticle&q={0}", searchText)
                );
            }

            return await RunApiCallCustom<KbArticlesResponse>(() => 
                RestWebServiceExtensions.CreateGetRequest("searchapi/search?type=kbarticle&kbaseid={0}&q={1}", id, searchText)
            );
        }

        public async Task<ResponseMetaData<KbArticlesResponse>> GetKbTopics(string id, string searchText = null)
        {
            // Differs from GetKbArticles with an id only by adding topicfacets=1.
            return await RunApiCallCustom<KbArticlesResponse>(() => 
                RestWebServiceExtensions.CreateGetRequest("searchapi/search?type=kbarticle&kbaseid={0}&topicfacets=1&q={1}", id, searchText)
            );
        }

        public async Task<ResponseMetaData<KbArticlesResponse>> GetKbTopicsArticles(string id, string searchText = null)
        {
            // Filters by kbasetopicid instead of kbaseid, so the id here is a topic id, not a
            // knowledge-base id.
            return await RunApiCallCustom<KbArticlesResponse>(() => 
                RestWebServiceExtensions.CreateGetRequest("searchapi/search?type=kbarticle&kbasetopicid={0}&q={1}", id, searchText)
            );
        }
        
        public async Task<ResponseMetaData<KbArticlesResponse>> GetKbTopic(string id, string searchText = null)
        {
            // Topic-id counterpart of GetKbTopics: it sends kbasetopicid together with
            // topicfacets=1.
            return await RunApiCallCustom<KbArticlesResponse>(() => 
                RestWebServiceExtensions.CreateGetRequest("searchapi/search?type=kbarticle&kbasetopicid={0}&topicfacets=1&q={1}", id, searchText)
            );
        }

        public async Task<ResponseMetaData<ArticleDetail>> GetKbArticleDetail(string id)
        {
            // The server wraps the article in BaseResponseDto, so the runner is typed with the
            // wrapper and its inner Data is mapped here by hand.
            var response = await RunApiCallCustom<BaseResponseDto<ArticleDetailDto>>(() =>
                RestWebServiceExtensions.CreateGetRequest("api/articles/{0}?translate=true&manage=false", id)
            );

            // When the call produced no body, Response?.Data hands null to the mapper.
            // ApiStateData is still copied across, so callers keep the call's state.
            return new ResponseMetaData<ArticleDetail>
            {
                ApiStateData = response.ApiStateData,
                Response = Mapper.Map<ArticleDetailDto, ArticleDetail>(response.Response?.Data)
            };
        }
        
        public async Task<ResponseMetaData<ArticleDetail>> GetKbDocumentDetail(string id)
        {
            // Uses the same unwrapping as GetKbArticleDetail but on the documents route; a
            // document also comes back as ArticleDetail.
            var response = await RunApiCallCustom<BaseResponseDto<ArticleDetailDto>>(() =>
                RestWebServiceExtensions.CreateGetRequest("api/documents/{0}?translate=true&manage=false", id)
            );

            return new ResponseMetaData<ArticleDetail>
            {
                ApiStateData = response.ApiStateData,
                Response = Mapper.Map<ArticleDetailDto, ArticleDetail>(response.Response?.Data)
            };
        }

        public async Task<ResponseMetaData<bool>> SetArticleRead(string id)
        {
            // No body is read back; the bool result comes from RunApiCallEmptyResponse.
            return await RunApiCallEmptyResponse(() =>
                RestWebServiceExtensions.CreatePutRequest("api/articles/setreadstatus?id={0}", id)
            );
        }

        public async Task<ResponseMetaData<Attachment>> AddAttachmentToArtcile(string id, byte[] file, string fileName)
        {
            // The file is sent as a single multipart part named "image" with the given fileName,
            // labelled image/jpeg whatever the bytes are.
            var requestcontent = new MultipartFormDataContent();

            var imageContent = new ByteArrayContent(file);
            imageContent.Headers.ContentType = MediaTypeHeaderValue.Parse("image/jpeg");
            requestcontent.Add(imageContent, "image", fileName);

            var response = await RunApiCall<IList<AttachmentDto>, IList<Attachment>>(() =>
                RestWebServiceExtensions.CreatePostRequest("api/articles/{0}/attachments", id)
                    .AddBody(requestcontent)
            );

            // The endpoint answers with a list. Only its first attachment is returned, or null
            // when the list is missing or empty.
            return new ResponseMetaData<Attachment>
            {
                ApiStateData = response.ApiStateData,
                Response = response.Response?.FirstOrDefault()
            };
        }

        public async Task<ResponseMetaData<IList<Comment>>> GetArticleComments(string id)
        {
            return await RunApiCall<IList<CommentDto>, IList<Comment>>(() =>
                RestWebServiceExtensions.CreateGetRequest("api/articles/{0}/comments", id)
            );
        }
    }
}
