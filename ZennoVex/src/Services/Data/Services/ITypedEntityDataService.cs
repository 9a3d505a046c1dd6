/*
 * Adds reads and merges keyed by a type value to the generic data service, where TEnum must be a
 * value type and is contravariant, and TData must implement ITypedData.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models;

namespace ZennoVex.Services.Data.Services
{
    public interface ITypedEntityDataService<TDomain, TData, in TEnum> : IDataService<TDomain, TData>
        where TDomain : Entity
        where TData : ITypedData
        where TEnum : struct
    {
        Task<IList<TDomain>> GetAll(TEnum type);
        Task<DataSetId> MergeAll(TEnum type, IList<TDomain> list);
    }
}
