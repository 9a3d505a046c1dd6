using Realms;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models;

namespace ZennoVex.Services.Data.Repositories
{
    /// <summary>
    /// Data-access contract for one Realm record type keyed by a string id.
    /// </summary>
    public interface IRepository<T> where T : RealmObject, IData
    {
        /// <summary>
        /// Gets all items whose identifiers are not among the specified ids.
        /// </summary>
        /// <param name="ids">The ids.</param>
        Task<IList<T>> GetAllByIdsNotIn(IEnumerable<string> ids);
        /// <summary>
        /// Gets the records whose ids are among the given ids; ids with no record are left out.
        /// </summary>
        Task<IList<T>> GetAllByIdsIn(IEnumerable<string> ids);
        /// <summary>
        /// Deletes all.
        /// </summary>
        /// <param name="entities">The entities.</param>
        Task DeleteAll(IEnumerable<T> entities);

        /// <summary>
        /// Deletes all.
        /// </summary>
        /// <param name="predicate">The predicate.</param>
        Task DeleteAll(Expression<Func<T, bool>> predicate);

        /// <summary>
        /// Deletes all.
        /// </summary>
        Task DeleteAll();

        /// <summary>
        /// Counts all items in repository.
        /// </summary>
        /// <returns>Count of all items.</returns>
        Task<int> Count();

        /// <summary>
        /// Counts the specified items in repository. The predicate defaults to null, which counts all entities.
        /// </summary>
        /// <param name="predicate">The predicate.</param>
        /// <returns>Count of items matching given predicate.</returns>
        Task<int> Count(Expression<Func<T, bool>> predicate = null);

        /// <summary>
        /// Adds the specified entity.
        /// </summary>
        /// <param name="entity"></param>
        Task Insert(T entity);

        /// <summary>
        /// Inserts all.
        /// </summary>
        /// <param name="entities">The entities.</param>
        Task InsertAll(IEnumerable<T> entities);

        /// <summary>
        /// Gets the item by specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>Object found or null, if there is none with such an identifier.</returns>
        Task<T> Get(string id);

        /// <summary>
        /// Gets all.
        /// </summary>
        Task<IList<T>> GetAll();

        /// <summary>
        /// Gets all.
        /// </summary>
        /// <param name="ids">The ids.</param>
        Task<IList<T>> GetAll(IEnumerable<string> ids);

        /// <summary>
        /// Gets all.
        /// </summary>
        /// <param name="dataSetId">The data set identifier.</param>
        Task<IList<T>> GetAll(DataSetId dataSetId);

        /// <summary>
        /// Gets all items matching given filter.
        /// </summary>
        /// <param name="predicate">A predicate used for filtering.</param>
        /// <returns>List of items, empty list is returned as the last resort.</returns>
        Task<IList<T>> GetAll(Expression<Func<T, bool>> predicate);

        /// <summary>
        /// Replaces the old entity set with the new one in a single call.
        /// </summary>
        /// <param name="oldEntities">Old entities.</param>
        /// <param name="newEntities">New entities.</param>
        Task ReplaceAll(IList<T> oldEntities, IEnumerable<T> newEntities);

        /// <summary>
        /// Merges records by membership lists: incoming records gain each condition value, stale
        /// ones lose it and may be deleted, and existing ones keep their earlier memberships before
        /// all incoming records are upserted.
        /// </summary>
        Task MergeAll(IList<T> newEntities, params MergeConditionProperty[] conditions);

        /// <summary>
        /// Deletes the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        Task Delete(T entity);
    }
}
