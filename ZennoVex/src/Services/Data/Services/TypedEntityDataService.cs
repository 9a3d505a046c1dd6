/*
 * Generic service for records tagged with values of an enum, where each data record keeps a Types
 * collection of enum ordinals. A read selects records by a single ordinal. MergeAll adds the given
 * ordinal to every incoming record, then merges with the Types property and that ordinal as the
 * merge condition.
 */
using Realms;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models;
using ZennoVex.Services.Data.Repositories;
using Xamarin.Forms.Internals;

namespace ZennoVex.Services.Data.Services
{
    internal class TypedEntityDataService<TDomain, TData, TEnum> : DataService<TDomain, TData>, ITypedEntityDataService<TDomain, TData, TEnum>
                                                          where TDomain : Entity
                                                          where TData : RealmObject, ITypedData
                                                          where TEnum : struct
    {
        protected new ITypedDataRepository<TData> Repository => (ITypedDataRepository<TData>) base.Repository;

        public TypedEntityDataService(ITypedDataRepository<TData> repository) : base(repository) { }

        public async Task<IList<TDomain>> GetAll(TEnum type)
        {
            var dataList = await Repository.GetAll(type.Ordinal());

            return MapToEntitiesList(dataList);
        }

        public async Task<DataSetId> MergeAll(TEnum type, IList<TDomain> list)
        {
            var data = MapToDataList(list);

            // Tagging is done before the merge, so the records written already carry the type
            // named in the merge condition.
            data.ForEach(dataItem => dataItem.Types.Add(type.Ordinal()));

            await Repository.MergeAll(data, new MergeConditionProperty(nameof(ITypedData.Types), type.Ordinal()));

            // The DataSetId is built from the mapped records that were merged, not from the domain
            // list.
            return GetDataSetId(data);
        }
    }
}
