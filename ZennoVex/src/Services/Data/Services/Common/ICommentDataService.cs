/*
 * Declares the deferrable data service between Comment domain objects and CommentData records.
 * Each query and write declared here is scoped by an owning entity id or id set plus a
 * CommentType, and the writes return a DataSetId.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Common;

namespace ZennoVex.Services.Data.Services.Common
{
    public interface ICommentDataService : IDeferrableDataService<Comment, CommentData>
    {

        DataSetTemplate CommentsByOwningEntityIdAndType { get; }
        DataSetTemplate CommentsByOwningEntityIdGroupIdAndType { get; }
        Task<IList<Comment>> GetAllByOwningEntityIdAndType(string entityId, CommentType type);
        Task<DataSetId> ReplaceAll(IEnumerable<Comment> entities, string entityId, CommentType type);
        Task<IList<Comment>> GetAllByOwningEntityIdsAndType(IEnumerable<string> ids, CommentType type);
        /// <summary>
        /// Unlike the inherited Insert, this overload takes the owner id and comment type alongside
        /// the comment.
        /// </summary>
        Task<DataSetId> Insert(string owningEntityId, CommentType type, Comment comment);
        Task<DataSetId> DeleteAllByOwningEntityIdsAndType(IEnumerable<string> ids, CommentType type);
    }
}
