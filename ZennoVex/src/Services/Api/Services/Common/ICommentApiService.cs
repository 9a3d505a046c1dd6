/*
 * Contract for comment calls keyed by CommentType and owning entity id: add or update, delete,
 * list all, and list the comments of a store visit.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.Api.Services.Common
{
    public interface ICommentApiService : IApiService
    {
        /// <summary>
        /// groupId is optional and defaults to null.
        /// </summary>
        Task<ResponseMetaData<Comment>> AddOrUpdateComment(CommentType type, Comment comment, string owningEntityId, string groupId = null);

        Task<ResponseMetaData<IList<Comment>>> GetStoreVisitComments(string id);

        Task<ResponseMetaData<SuccessOperationDto>> DeleteComment(CommentType type, string commentId, string owningEntityId);

        Task<ResponseMetaData<IList<Comment>>> GetAll(string owningEntityId, CommentType type);
    }
}
