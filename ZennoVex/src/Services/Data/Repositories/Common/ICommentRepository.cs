/*
 * Comment queries and bulk deletes keyed by owning entity ids and an integer type.
 */
namespace ZennoVex.Services.Data.Repositories.Common
{
    using ZennoVex.Services.Data.Models.Common;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface ICommentRepository : IDeferrableRepository<CommentData>
    {
        /// <summary>
        /// The single-owner parameter is named taskId but is used the same way as the ids in the
        /// bulk methods.
        /// </summary>
        Task<IList<CommentData>> GetAllByOwningEntityIdAndType(string taskId, int type);

        Task<IList<CommentData>> GetAllByOwningEntityIdsAndType(IEnumerable<string> ids, int type);

        Task DeleteAllByOwningEntityIdsAndType(IEnumerable<string> ids, int type);
    }
}
