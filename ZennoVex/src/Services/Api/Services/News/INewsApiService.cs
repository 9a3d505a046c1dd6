using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.News;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.KnowledgeBase;
using ZennoVex.Services.App.Models.News;

namespace ZennoVex.Services.Api.Services.News
{
    /// <summary>
    /// News list, details, comments and comment attachments.
    /// </summary>
    public interface INewsApiService : IApiService
    {
        Task<ResponseMetaData<NewsResponse>> GetAll(NewsFilterOptions filterOptions);

        Task<ResponseMetaData<ArticleDetail>> GetDetail(string id);
        
        Task<ResponseMetaData<IList<Comment>>> GetComments(string id);

        /// <summary>
        /// The id here is the id of the news article the comment is written on.
        /// </summary>
        Task<ResponseMetaData<Attachment>> AddAttachmentToComment(string id, byte[] file, string fileName);
    }
}
