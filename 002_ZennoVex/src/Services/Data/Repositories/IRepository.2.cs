namespace ZennoVex.Services.Data.Repositories
{
    using ZennoVex.Services.Data.DataSet;
    using ZennoVex.Services.Data.Models;
    using Realms;
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Threading.Tasks;

    /// <summary>
    /// Generic async Realm repository keyed by string Id.
    /// </summary>
    public interface IRepository<TData>
        where TData : RealmObject, IData
    {
        Task<int> Count();

        /// <summary>
        /// The predicate defaults to null, which presumably counts all entities.
        /// </summary>
        Task<int> Count(Expression<Func<TData, bool>> predicate = null);

        Task Delete(TData entity);

        Task DeleteAll();

        Task DeleteAll(IEnumerable<TData> entities);

        Task DeleteAll(Expression<Func<TData, bool>> predicate);

        Task<TData> Get(string id);

        Task<IList<TData>> GetAll();

        Task<IList<TData>> GetAll(IEnumerable<string> ids);

        Task<IList<TData>> GetAll(DataSetId dataSetId);

        Task<IList<TData>> GetAll(Expression<Func<TData, bool>> predicate);

        Task Insert(TData entity);

        Task InsertAll(IEnumerable<TData> entities);

        /// <summary>
        /// Replaces the old entity set with the new one in a single call.
        /// </summary>
        Task ReplaceAll(IList<TData> oldEntities, IEnumerable<TData> newEntities);

        /// <summary>
        /// Returns entities whose ids are not in the given list.
        /// </summary>
        Task<IList<TData>> GetAllByIdsNotIn(IEnumerable<string> ids);

        Task<IList<TData>> GetAllByIdsIn(IEnumerable<string> ids);

        /// <summary>
        /// Merges new entities into existing ones using the given property conditions.
        /// </summary>
        Task MergeAll(IList<TData> newEntities, params MergeConditionProperty[] conditions);
    }

    /// <summary>
    /// Repository that can filter entities by their integer type list.
    /// </summary>
    public interface ITypedDataRepository<T> : IRepository<T>
        where T : RealmObject, ITypedData
    {
        Task<IList<T>> GetAll(int intType);
    }
}
