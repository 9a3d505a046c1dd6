/*
 * Declares comment storage and sync keyed by owning entity and CommentType, with local replace and
 * bulk delete, remote create and delete, and deferred-action state through IDeferrableService of
 * Comment.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Services.Common
{
    public interface ICommentService : INetworkingService, ISynchronizationService, IDeferrableService<Comment>
    {
        Data.DataSet.DataSetTemplate CommentsByOwningEntityIdAndType { get; }
        Data.DataSet.DataSetTemplate CommentsByOwningEntityIdGroupIdAndType { get; }

        Task<Comment> AddOrUpdateComment(Comment comment);
        Task<IList<Comment>> GetAll(string owningEntityId, CommentType type);
        Task ReplaceAll(string owningEntityId, CommentType type, IEnumerable<Comment> dataComments);

        /// <summary>
        /// The generic bulk calls accept any list of IEntity owners, so one call covers a batch of
        /// owners under a single CommentType.
        /// </summary>
        Task DeleteAllByOwningEntitiesAndType<T>(IList<T> owningEntities, CommentType type)
            where T : IEntity;

        Task ReplaceAllByOwningEntitiesAndType<T>(IEnumerable<Comment> allComments, IList<T> owningEntities,
            CommentType type) where T : IEntity;

        Task<IList<Comment>> SynchronizeAll(string id, CommentType type, string owningEntityId);

        Task<bool> DeleteComment(Comment comment);

        Task Insert(Comment comment);
        
        /// <summary>
        /// The remote calls require a state delegate, while Insert and Delete take only the
        /// comment.
        /// </summary>
        Task<Comment> CreateRemote(Comment comment, OnApiStateChangedDelegate apiStateChangedDelegate);
        
        Task<bool> DeleteRemote(Comment comment, OnApiStateChangedDelegate apiStateChangedDelegate);
        
        Task Delete(Comment actionNewState);
    }
}
