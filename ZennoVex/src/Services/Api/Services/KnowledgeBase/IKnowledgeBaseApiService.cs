/*
 * Contract for knowledge base calls: dashboard and home data, article and topic lists by id with
 * an optional search text, article and document detail, marking an article read, adding an
 * attachment to an article, and reading article comments.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.KnowledgeBase;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.KnowledgeBase;

namespace ZennoVex.Services.Api.Services.KnowledgeBase
{
    public interface IKnowledgeBaseApiService : IApiService
	{
        Task<ResponseMetaData<KbHomeResponse>> GetKbaseDashboard();

		Task<ResponseMetaData<KbHomeResponse>> GetKbaseHome();

        /// <summary>
        /// The dashboard variant takes a list of ids where the other four list calls take a single
        /// id; searchText defaults to null in all five.
        /// </summary>
        Task<ResponseMetaData<KbArticlesResponse>> GetKbArticlesDashboard(IList<string> ids, string searchText = null);

        Task<ResponseMetaData<KbArticlesResponse>> GetKbArticles(string id, string searchText = null);
        
        Task<ResponseMetaData<KbArticlesResponse>> GetKbTopics(string id, string searchText = null);

        Task<ResponseMetaData<KbArticlesResponse>> GetKbTopicsArticles(string id, string searchText = null);
        
        Task<ResponseMetaData<KbArticlesResponse>> GetKbTopic(string id, string searchText = null);

        Task<ResponseMetaData<ArticleDetail>> GetKbArticleDetail(string id);

        Task<ResponseMetaData<ArticleDetail>> GetKbDocumentDetail(string id);

        Task<ResponseMetaData<bool>> SetArticleRead(string id);

        /// <summary>
        /// Takes the raw file bytes and a file name and returns an Attachment.
        /// </summary>
        Task<ResponseMetaData<Attachment>> AddAttachmentToArtcile(string id, byte[] file, string fileName);

        Task<ResponseMetaData<IList<Comment>>> GetArticleComments(string id);
	}
}
