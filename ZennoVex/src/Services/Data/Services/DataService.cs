/*
 * Wraps an IRepository of Realm objects for one domain type. Reads fetch TData from the repository
 * and map it to TDomain with the IDataMapper, and writes map TDomain to TData before handing it to
 * the repository. Each write returns a DataSetId built from DefaultDataSetTemplate, either filled
 * from the affected objects' references or filled plainly when the whole type is affected, so
 * callers can tell which data sets changed. Subclasses plug in through the virtual members,
 * chiefly the OnPreInsert and OnPostInsert hooks around inserts and the mapping methods. Most
 * public operations report failures through TrackError and rethrow them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Newtonsoft.Json;
using Realms;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models;
using ZennoVex.Services.Data.Repositories;
using ZennoVex.Services.Mappers;


namespace ZennoVex.Services.Data.Services
{
    /// <summary>
    /// TDomain is constrained to a class so missing items can come back as null; the Id and
    /// GetReferences used below are read from TData.
    /// </summary>
    internal abstract class
        DataService<TDomain, TData> : IDataService<TDomain, TData>
        where TDomain : class, IEntity
        where TData : RealmObject, IData
    {
        /// <summary>
        /// Added as one extra level to the default template to form FilteredDataSetTemplate.
        /// </summary>
        public const string FilteredSetTag = "filtered";
        protected IDataMapper DataMapper { get; }
        protected IRepository<TData> Repository { get; }
        public DataSetTemplate DefaultDataSetTemplate { get; }
        public DataSetTemplate FilteredDataSetTemplate { get; }

        protected DataService(IRepository<TData> repository)
        {
            // Resolved once from the Splat locator at construction, so IDataMapper must be
            // registered before any subclass is created; the repository, by contrast, is passed in
            // by the subclass.
            DataMapper = Locator.Current.GetService<IDataMapper>();
            Repository = repository;
            // The template is keyed by typeof(TData).Name, which is the class name without its
            // namespace.
            DefaultDataSetTemplate = new DataSetTemplate(typeof(TData).Name);
            FilteredDataSetTemplate = DefaultDataSetTemplate.CreateTemplateByAppendingLevels(FilteredSetTag);
        }

        #region COUNT
        // get amount of items in collection
        public virtual async Task<int> Count()
        {
            try
            {
                return await Repository.Count();
            }
            catch (Exception exception)
            {
                exception.TrackError();
                throw;
            }
        }

        public async Task<int> Count(DataSetId dataSetId)
        {
            // Loads and maps the whole set just to count it, and answers 0 when GetAll gives null.
            // Records dropped by MapToEntitiesListOneByOne are not counted, so the result can be
            // lower than what the repository holds.
            return (await GetAll(dataSetId))?.Count ?? 0;
        }
        #endregion COUNT

        #region GET
        // get one by id
        public virtual async Task<TDomain> Get(string id)
        {
            try
            {
                return await ExecuteAndMapOne(async () =>
                {
                    return await Repository.Get(id);
                });
            }
            catch (Exception exception)
            {
                exception.TrackError();
                throw;
            }
        }

        public virtual async Task<TDomain> Get(DataSetId id)
        {
            try
            {
                // Returns the first mapped item in the order the repository gives, or null when
                // the set is empty or GetAll returns null.
                var list = await GetAll(id);
                System.Console.WriteLine("DataService - fetched list");
                return list?.FirstOrDefault();
            }
            catch (Exception exception)
            {
                exception.TrackError();
                throw;
            }
        }

        public async Task<IList<TDomain>> GetAllIn(IEnumerable<string> ids)
        {
            try
            {
                return await ExecuteAndMapList(()=> Repository.GetAllByIdsIn(ids));
            }
            catch (Exception exception)
            {
                exception.TrackError();
                throw;
            }
        }

        // get all data
        public virtual async Task<IList<TDomain>> GetAll()
        {
            try
            {
                // The method group binds to the parameterless Repository.GetAll overload because
                // ExecuteAndMapList takes a Func with no arguments.
                return await ExecuteAndMapList(Repository.GetAll);
            }
            catch (Exception exception)
            {
                exception.TrackError();
                throw;
            }
        }

        public virtual async Task<IList<TDomain>> GetAll(DataSetId id)
        {
            try
            {
                return await ExecuteAndMapList(async () =>
                {
                    return await Repository.GetAll(id);
                });
            }
            catch (Exception exception)
            {
                exception.TrackError();
                throw;
            }
        }
        #endregion GET

        #region INSERT

        public virtual async Task<DataSetId> Insert(TDomain entity)
        {
            try
            {
                // OnPreInsert sees the entity before mapping, so its changes reach the stored
                // object; OnPostInsert runs only after the repository call, with the mapped
                // instance that was stored.
                await OnPreInsert(entity);
                var response = await MapOneAndExecute(entity, Repository.Insert);
                await OnPostInsert(entity, response);
                return GetDataSetId(response);
            }
            catch (Exception exception)
            {
                exception.TrackError();
                throw;
            }
        }
        
        protected virtual Task OnPreInsert(TDomain entity)
        {
            return Task.CompletedTask;
        }

        protected virtual Task OnPostInsert(TDomain entity, TData data)
        {
            try
            {
                // Copies the stored object's Id back so the caller's entity carries it. A failure
                // here is tracked but not rethrown, so the insert still completes; overrides that
                // need this copy must call the base.
                entity.Id = data.Id;
            }
            catch (Exception exception)
            {
                exception.TrackError();
            }
            return Task.CompletedTask;
        }

        public virtual async Task<DataSetId> InsertAll(IEnumerable<TDomain> entities)
        {
            try
            {
                // Materialises entities once so the pre hooks, the mapping and the post hooks all
                // see the same objects. The post loop pairs list[i] with response[i], which needs
                // the mapper to return one TData per entity in the same order. Example: three
                // entities map to three TData, and list[1] receives response[1].Id.
                var list = entities.ToList();
                var i = 0;
                while (i < list.ToList().Count)
                {
                    await OnPreInsert(list[i]);
                    i++;
                }
                var response = await MapEnumerableAndExecute(list, Repository.InsertAll);

                i = 0;
                while (i < list.ToList().Count)
                {
                    await OnPostInsert(list[i], response[i]);
                    i++;
                }

                // response is an IList<TData>, so this goes through GetDataSetId<T> and its
                // IEnumerable<TData> case, combining the references of every inserted object.
                return GetDataSetId(response);
            }
            catch (Exception exception)
            {
                exception.TrackError();
                throw;
            }
        }

        #region REPLACE
        public virtual async Task<DataSetId> ReplaceAll(IEnumerable<TDomain> entities)
        {
            // Clears every stored record before inserting, so if InsertAll throws, the deletion
            // has already happened. The result merges DeleteAll's broadcast id with the ids of the
            // inserted objects.
            var deleteDataSetId = await DeleteAll();
            var insertDataSetId = await this.InsertAll(entities);
            return deleteDataSetId.Merge(insertDataSetId);
        }
        #endregion REPLACE
        #endregion INSERT

        #region DELETE
        public virtual async Task<DataSetId> Delete(TDomain entity)
        {
            try
            {
                var data = this.MapToData(entity);
                // The id is computed from the mapped copy before Repository.Delete runs.
                DataSetId dataSetId = GetDataSetId(data);
                await Repository.Delete(data);
                return dataSetId;
            }
            catch (Exception exception)
            {
                exception.TrackError();
                throw;
            }
        }

        public virtual async Task<DataSetId> DeleteAll()
        {
            try
            {
                await Repository.DeleteAll();
                // Every record of this type is gone, so the filled default template stands for all
                // of its data sets instead of ids built per object.
                return GetGlobalBroadcastId();
            }
            catch (Exception exception)
            {
                exception.TrackError();
                throw;
            }
        }

        public virtual async Task<DataSetId> DeleteAll(IEnumerable<TDomain> entities)
        {
            try
            {
                var data = MapToDataList(entities);
                var dataSetId = this.GetDataSetId(data);
                await Repository.DeleteAll(data);
                return dataSetId;
            }
            catch (Exception exception)
            {
                exception.TrackError();
                throw;
            }
        }
        #endregion DELETE

        #region HELPER METHODS
        protected async Task<TData> MapOneAndExecute(TDomain entity, Func<TData, Task> function)
        {
            try
            {
                var data = this.MapToData(entity);
                await function.Invoke(data);
                // Returns the same instance it handed to function, so any value the repository
                // writes onto it is visible to the caller; Insert relies on this when OnPostInsert
                // reads its Id.
                return data;
            }
            catch (Exception exception)
            {
                exception.TrackError();
                throw;
            }
        }
        protected async Task<IList<TData>> MapEnumerableAndExecute(IEnumerable<TDomain> entities,
            Func<IEnumerable<TData>, Task> function)
        {
            try
            {
                var data = this.MapToDataList(entities);
                await function.Invoke(data);
                return data;
            }
            catch (Exception exception)
            {
                exception.TrackError();
                throw;
            }
        }

        protected async Task<TDomain> ExecuteAndMapOne(Func<Task<TData>> function)
        {
            try
            {
                var response = await function.Invoke();
                // A missing record gives null instead of being passed to the mapper.
                if (response == null) return default;
                return this.MapToEntity(response);
            }
            catch (Exception exception)
            {
                exception.TrackError();
                throw;
            }
        }

        protected async Task<IList<TDomain>> ExecuteAndMapList(Func<Task<IList<TData>>> function)
        {
            try
            {
                var response = await function.Invoke();
                return MapToEntitiesList(response);
            }
            catch (Exception exception)
            {
                exception.TrackError();
                throw;
            }
        }

        /// <summary>
        /// When the mapper fails or the stored JSON cannot be read, the record is deleted from the
        /// repository before the exception is rethrown, so the same record does not fail later
        /// reads. Other exceptions leave the record in place.
        /// </summary>
        protected virtual TDomain MapToEntity(TData entity)
        {
            try
            {
                return DataMapper.Map<TData, TDomain>(entity);
            }
            catch (AutoMapperMappingException exception)
            {
                exception.TrackError();
                Repository.Delete(entity);
                throw;
            }
            catch (JsonReaderException exception)
            {
                exception.TrackError();
                Repository.Delete(entity);
                throw;
            }
            catch (Exception exception)
            {
                exception.TrackError();
                throw;
            }
        }

        protected virtual IList<TDomain> MapToEntitiesList(IList<TData> dataList)
        {
            try
            {
                // Tries one bulk map first and falls back to mapping item by item if it throws for
                // any reason; the bulk failure itself is not tracked. Example: five stored
                // records, one with unreadable JSON. The bulk map fails, the fallback returns the
                // other four, and MapToEntity deletes the bad record.
                var response = DataMapper.Map<IList<TData>, IList<TDomain>>(dataList);
                System.Console.WriteLine("MapToEntitiesList - Mapped");

                return response;
            }
            catch (Exception)
            {
                return MapToEntitiesListOneByOne(dataList);
            }
        }

        protected virtual IList<TDomain> MapToEntitiesListOneByOne(IList<TData> dataList)
        {
            // Each failure is tracked and the item left out, so the result can be shorter than
            // dataList and no longer lines up with it by index.
            var response = new List<TDomain>();
            foreach (var data in dataList)
            {
                try
                {
                    response.Add(this.MapToEntity(data));
                }
                catch (Exception e)
                {
                    e.TrackError();
                }
            }

            System.Console.WriteLine("MapToEntitiesListOneByOne - Mapped");

            return response;
        }

        protected virtual IList<TData> MapToDataList(IEnumerable<TDomain> domainList)
        {
            try
            {
                return DataMapper.Map<IEnumerable<TDomain>, IList<TData>>(domainList);
            }
            catch (Exception exception)
            {
                exception.TrackError();
                throw;
            }
        }

        protected virtual TData MapToData(TDomain entity)
        {
            try
            {
                return DataMapper.Map<TDomain, TData>(entity);
            }
            catch (Exception exception)
            {
                exception.TrackError();
                throw;
            }
        }
        #endregion HELPER METHODS

        #region DATASET METHODS
        // get all broadcast
        public DataSetId GetGlobalBroadcastId()
        {
            try
            {
                return DefaultDataSetTemplate.FillTemplate();
            }
            catch (Exception exception)
            {
                exception.TrackError();
                throw;
            }
        }

        public async Task<DataSetId> DeleteAllNotIn(IList<string> ids)
        {
            // Deletes every stored record whose id is not in ids and returns the ids built from
            // those records. If nothing matches, the empty list still yields the filled default
            // template rather than null.
            var data = await Repository.GetAllByIdsNotIn(ids);
            var dataSetId = this.GetDataSetId(data);
            await Repository.DeleteAll(data);
            return dataSetId;
        }

        public async Task<IList<TDomain>> GetAllByIdsNotIn(IEnumerable<string> ids)
        {
            return await ExecuteAndMapList(() => Repository.GetAllByIdsNotIn(ids));
        }
        public async Task<IList<TDomain>> GetAllByIdsIn(IEnumerable<string> ids)
        {
            return await ExecuteAndMapList(() => Repository.GetAllByIdsIn(ids));
        }

        /// <summary>
        /// Routes input by its runtime type: domain objects and lists are mapped to TData first,
        /// TData and TData lists go to the protected overloads, null gives null, and anything else
        /// gives the filled default template. IEnumerable&lt;TDomain&gt; is tested before TDomain,
        /// and TData before IEnumerable&lt;TData&gt;.
        /// </summary>
        public DataSetId GetDataSetId<T>(T input = default)
        {
            if (input == null) return null;
            
            try
            {
                switch (input)
                {
                    case IEnumerable<TDomain> domainEnumerable:
                    {
                        return GetDataSetId(MapToDataList(domainEnumerable));
                    }
                    case TDomain domain:
                        {
                            return GetDataSetId(MapToData(domain));
                        }
                    case TData data:
                        {
                            return GetDataSetId(data);
                        }
                    case IEnumerable<TData> dataList:
                        {
                            return GetDataSetId(dataList);
                        }
                    default: return DefaultDataSetTemplate.FillTemplate();
                }
            }
            catch (Exception exception)
            {
                System.Console.WriteLine(exception.Message);
                System.Console.WriteLine(exception.StackTrace);
                throw;
            }
        }

        protected virtual DataSetId GetDataSetId(TData data)
        {
            try
            {
                // Fills one level of the default template with the object's references; a null
                // object yields null.
                return data != null ? DefaultDataSetTemplate.FillLevel(data.GetReferences().ToArray()) : null;
            }
            catch (Exception exception)
            {
                System.Console.WriteLine(exception.Message);
                System.Console.WriteLine(exception.StackTrace);
                throw;
            }
        }
        protected virtual DataSetId GetDataSetId(IEnumerable<TData> list)
        {
            if(list == null) return null;
            try
            {
                // Starts from the filled default template and calls Merge with each object's id,
                // so an empty list returns that template and only a null list returns null.
                DataSetId dataSetId = DefaultDataSetTemplate.FillTemplate();

                foreach (var data in list)
                {
                    var dataSetIdPart = GetDataSetId(data);
                    if (dataSetId == null)
                    {
                        dataSetId = dataSetIdPart;
                    }
                    else
                    {
                        dataSetId.Merge(dataSetIdPart);
                    }
                }

                return dataSetId;
            }
            catch (Exception exception)
            {
                System.Console.WriteLine(exception.Message);
                System.Console.WriteLine(exception.StackTrace);
                throw;
            }
        }
        #endregion DATASET METHODS
    }
}
