/*
 * Defines the generic contract that every data service here extends, pairing a domain type
 * constrained to IEntity with a data type constrained to IData. Reads return TDomain objects or
 * counts, writes return a DataSetId, and dataset templates are exposed as properties.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models;

namespace ZennoVex.Services.Data.Services
{
    public interface IDataService<TDomain, TData> where TDomain : IEntity where TData : IData
    {
        Task<int> Count();
        Task<int> Count(DataSetId dataSetId);

        Task<TDomain> Get(string id);

        Task<TDomain> Get(DataSetId id);

        Task<IList<TDomain>> GetAll();

        Task<IList<TDomain>> GetAll(DataSetId id);

        Task<DataSetId> Insert(TDomain entity);

        Task<DataSetId> Delete(TDomain entity);

        Task<DataSetId> DeleteAll();

        Task<DataSetId> DeleteAll(IEnumerable<TDomain> entities);

        Task<DataSetId> InsertAll(IEnumerable<TDomain> entity);

        Task<DataSetId> ReplaceAll(IEnumerable<TDomain> entity);

        /// <summary>
        /// Synchronous, unlike the Task-returning members.
        /// </summary>
        DataSetId GetGlobalBroadcastId();

        /// <summary>
        /// T is unconstrained, so any value may be passed as the entity.
        /// </summary>
        DataSetId GetDataSetId<T>(T entity);

        /// <summary>
        /// Takes an IList of ids, while the id-set queries below accept any IEnumerable.
        /// </summary>
        Task<DataSetId> DeleteAllNotIn(IList<string> ids);
        Task<IList<TDomain>> GetAllByIdsNotIn(IEnumerable<string> ids);

        Task<IList<TDomain>> GetAllByIdsIn(IEnumerable<string> ids);

        Task<IList<TDomain>> GetAllIn(IEnumerable<string> ids);

        DataSetTemplate DefaultDataSetTemplate { get; }
        DataSetTemplate FilteredDataSetTemplate { get; }
    }
}
