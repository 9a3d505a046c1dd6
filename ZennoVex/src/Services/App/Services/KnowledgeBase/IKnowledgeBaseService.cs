/*
 * Declares read access to knowledge bases and their topics, articles and documents, plus marking
 * an article read, attaching files and reading comments. Most members accept an optional
 * CancellationToken.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.KnowledgeBase;
using ZennoVex.Services.App.Subscriptions;

namespace ZennoVex.Services.App.Services.KnowledgeBase
{
    public interface IKnowledgeBaseService : INetworkingService, IApiStateHolder, ISender<OnApiStateChangedDelegate>
    {
        /// <summary>
        /// The token defaults to default, which is CancellationToken.None and never signals
        /// cancellation; searchText defaults to null.
        /// </summary>
        Task<IList<Kbase>> GetKbDashboard(string searchText = null, CancellationToken cancellationToken = default);

        Task<IList<Kbase>> GetKbHome(CancellationToken cancellationToken = default);

        Task<Kbase> GetKbById(string id, CancellationToken cancellationToken = default);

        Task<IList<KbArticle>> GetKbArticles(string id, string searchText = default, CancellationToken cancellationToken = default);
        
        Task<IList<KbTopic>> GetKbTopics(string id, string searchText = default, CancellationToken cancellationToken = default);

        Task<KbTopic> GetKbTopic(string id, string searchText = null, CancellationToken cancellationToken = default);
        
        Task<ArticleDetail> GetArticleDetail(string id, CancellationToken cancellationToken = default);
        
        Task<ArticleDetail> GetDocumentDetail(string id, CancellationToken cancellationToken = default);

        Task<bool> SetArticleRead(string id, CancellationToken cancellationToken = default);

        /// <summary>
        /// Unlike the lookups above, this method and GetArticleComments take no CancellationToken,
        /// so their calls cannot be cancelled through this contract; the file arrives as a byte
        /// array with its name.
        /// </summary>
        Task<Attachment> AddAttachmentToArtcile(string id, byte[] file, string fileName);

        Task<IList<Comment>> GetArticleComments(string id);
    }
}
