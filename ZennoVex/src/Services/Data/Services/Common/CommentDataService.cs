/*
 * Converts between Comment app models and CommentData records through ICommentRepository, where
 * each comment belongs to an owning entity and a CommentType. The type is stored and queried as
 * the value of Ordinal(), so reads and writes must use the same conversion. Writes return a
 * DataSetId for the written records. The exception is bulk delete, which returns the global
 * broadcast id.
 */
using Xamarin.Forms.Internals;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.Common;
using ZennoVex.Services.Data.Repositories.Common;
using ZennoVex.Services.Mappers;

namespace ZennoVex.Services.Data.Services.Common
{
    internal class CommentDataService
        : DeferrableDataService<Comment, CommentData>, ICommentDataService
    {
        /// <summary>
        /// Level names come from CommentData property names via nameof, appended to the default
        /// template on each get.
        /// </summary>
        public DataSetTemplate CommentsByOwningEntityIdAndType => DefaultDataSetTemplate.CreateTemplateByAppendingLevels(
            nameof(CommentData.OwningEntityId),
            nameof(CommentData.Type)
        );

        public DataSetTemplate CommentsByOwningEntityIdGroupIdAndType => DefaultDataSetTemplate.CreateTemplateByAppendingLevels(
            nameof(CommentData.OwningEntityId),
            nameof(CommentData.GroupId),
            nameof(CommentData.Type)
        );

        
        public CommentDataService(ICommentRepository commentRepository) : base(commentRepository)
        {
        }

        protected new ICommentRepository Repository => (ICommentRepository)base.Repository;

        public async Task<IList<Comment>> GetAllByOwningEntityIdAndType(string entityId, CommentType type)
        {
            return DataMapper.Map<IList<CommentData>, IList<Comment>>(
                await Repository.GetAllByOwningEntityIdAndType(entityId, type.Ordinal()));
        }

        /// <summary>
        /// Every mapped record is forced onto entityId and the type's ordinal. All previous records
        /// with that pair are passed as the set to replace, local or not.
        /// </summary>
        public async Task<DataSetId> ReplaceAll(IEnumerable<Comment> entities,
            string entityId, CommentType type)
        {
            var data = DataMapper.Map<IEnumerable<Comment>, IList<CommentData>>(entities);

            data.ForEach(comment =>
            {
                comment.OwningEntityId = entityId;
                comment.Type = type.Ordinal();
            });

            var previousData = await Repository.GetAllByOwningEntityIdAndType(entityId, type.Ordinal());
            var previousDataSetId = GetDataSetId(previousData);

            await Repository.ReplaceAll(previousData, data);

            // Merges the ids of the old and new records so both are covered.
            return previousDataSetId.Merge(GetDataSetId(data));
        }

        public async Task<IList<Comment>> GetAllByOwningEntityIdsAndType(IEnumerable<string> ids, CommentType type)
        {
            return DataMapper.Map<IList<CommentData>, IList<Comment>>(
                await Repository.GetAllByOwningEntityIdsAndType(ids, type.Ordinal()));
        }

        /// <summary>
        /// A record whose mapped Id is null gets a new GUID string before insert. The owner and
        /// type arguments always override the values carried by the comment.
        /// </summary>
        public async Task<DataSetId> Insert(string owningEntityId, CommentType type,  Comment comment)
        {
            var data = DataMapper.Map<Comment, CommentData>(comment);

            if (data.Id == null)
                data.Id = Guid.NewGuid().ToString();

            data.OwningEntityId = owningEntityId;
            data.Type = type.Ordinal();

            await Repository.Insert(data);

            return GetDataSetId(data);
        }

        /// <summary>
        /// The deleted records are never read, so no per-record id exists and the global broadcast
        /// id is returned instead.
        /// </summary>
        public async Task<DataSetId> DeleteAllByOwningEntityIdsAndType(IEnumerable<string> ids, CommentType type)
        {
            await Repository.DeleteAllByOwningEntityIdsAndType(ids, type.Ordinal());

            return GetGlobalBroadcastId();
        }
    }
}
