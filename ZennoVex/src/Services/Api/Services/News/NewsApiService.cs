/*
 * Reads news articles through the search API and the news-article routes, and uploads images to
 * them. GetAll turns NewsFilterOptions into a NewsRequest. It always asks for type news sorted by
 * dateUpdated descending, then adds one ValueFilter for each option that is set. GetDetail makes
 * two calls in order: a POST to the views route, then the GET that supplies the returned detail.
 * Each request is built inside a lambda handed to a base-class runner. The upload reshapes the
 * runner's list result into a single attachment.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Models.KnowledgeBase;
using ZennoVex.Services.Api.Models.News;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.KnowledgeBase;
using ZennoVex.Services.App.Models.News;

namespace ZennoVex.Services.Api.Services.News
{
    internal class NewsApiService : ApiService, INewsApiService
    {
        public async Task<ResponseMetaData<NewsResponse>> GetAll(NewsFilterOptions filterOptions)
        {
            // Skip and Take pass straight through for paging. The sort on dateUpdated descending
            // is fixed and not taken from filterOptions.
            var request = new NewsRequest
            {
                Types = new[] { "news" },
                SearchText = filterOptions.SearchTerm,
                Skip = filterOptions.Skip,
                Take = filterOptions.Take,
                SortFilters = new List<SortFilter>
                {
                    new SortFilter
                    {
                        Field = "dateUpdated",
                        Order = "desc"
                    }
                }
            };

            // A null KeywordsList makes ?.Count null, and null > 0 is false, so the filter is
            // skipped just as for an empty list. Keywords are matched by Name.
            if (filterOptions.KeywordsList?.Count > 0)
            {
                request.ValueFilters.Add(new ValueFilter
                {
                    Field = "keywords.keyword",
                    Values = filterOptions.KeywordsList.Select(x => x.Name).ToArray()
                });
            }

            // The category is sent as articleKbaseId, so its Id must be a knowledge-base id.
            if (filterOptions.Category != null)
            {
                request.ValueFilters.Add(new ValueFilter
                {
                    Field = "articleKbaseId",
                    Values = new []{filterOptions.Category.Id}
                });
            }

            // The range is sent as the option's Id under the dateUpdated field, not as explicit
            // dates.
            if (filterOptions.DateUpdatedRange != null)
            {
                var dateRangeValue = new ValueFilter
                {
                    Field = "dateUpdated",
                    Values = new[] {filterOptions.DateUpdatedRange.Id}
                };

                request.ValueFilters.Add(dateRangeValue);
            }

            // Owners are matched on creator.keyword by Id, unlike keywords, which are matched by
            // Name.
            if (filterOptions.OwnersList?.Count > 0)
            {
                request.ValueFilters.Add(new ValueFilter
                {
                    Field = "creator.keyword",
                    Values = filterOptions.OwnersList.Select(x => x.Id).ToArray()
                });
            }

            // The search is a POST carrying the whole request object as its body, marked with
            // SetCancelable(false) like the knowledge-base dashboard calls.
            return await RunApiCallCustom<NewsResponse>(() => RestWebServiceExtensions.CreatePostRequest("searchapi/kb/search")
                         .SetCancelable(false)
                         .AddBody(request)
             );
        }
        
        public async Task<ResponseMetaData<ArticleDetail>> GetDetail(string id)
        {
            // The views POST runs first and its result is discarded, so the returned detail comes
            // only from the GET below.
            await RunApiCall<ArticleDetailDto, ArticleDetail>(() => 
                RestWebServiceExtensions.CreatePostRequest("api/newsarticles/{0}/views", id)
                    .SetCancelable(true)
            );
            
            // The GET asks for translate=true and manage=false, the same flags the knowledge-base
            // detail calls use.
            return await RunApiCall<ArticleDetailDto, ArticleDetail>(() => 
                RestWebServiceExtensions.CreateGetRequest("api/newsarticles/{0}?translate=true&manage=false", id)
            );
        }
        
        public async Task<ResponseMetaData<IList<Comment>>> GetComments(string id)
        {
            return await RunApiCall<IList<CommentDto>, IList<Comment>>(() =>
                RestWebServiceExtensions.CreateGetRequest("api/newsarticles/{0}/comments", id)
            );
        }
        
        /// <summary>
        /// The upload goes to the news article's attachments route, so the id must be the news
        /// article id, and the part is always labelled image/jpeg whatever the bytes are.
        /// </summary>
        public async Task<ResponseMetaData<Attachment>> AddAttachmentToComment(string id, byte[] file, string fileName)
        {
            var requestContent = new MultipartFormDataContent();

            var imageContent = new ByteArrayContent(file);
            imageContent.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("image/jpeg");
            requestContent.Add(imageContent, "image", fileName);

            var response = await RunApiCall<IList<AttachmentDto>, IList<Attachment>>(() =>
                RestWebServiceExtensions.CreatePostRequest("api/newsarticles/{0}/attachments", id)
                    .AddBody(requestContent)
            );

            // Only the first attachment in the returned list is kept; a missing or empty list
            // gives a null Response while ApiStateData is still passed through.
            return new ResponseMetaData<Attachment>
            {
                ApiStateData = response.ApiStateData,
                Response = response.Response?.FirstOrDefault()
            };
        }
    }
}
