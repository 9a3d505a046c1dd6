/*
 * Stores deferred-action states for entities: snapshots saved next to the entity's normal record
 * under a composite id made of the entity id, a slash and an action id. On insert, the entity is
 * mapped to data and WrapId then builds the composite id. On read, the data is mapped back and
 * RestoreId strips the id again, so callers only ever see the plain entity id. If a stored state
 * fails with an AutoMapper or JSON reader error, it is deleted before the exception is rethrown.
 * The sync methods replace locally created records with server versions by deleting and
 * re-inserting them, and report the affected data sets as merged DataSetIds.
 */
using AutoMapper;
using Newtonsoft.Json;
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models;
using ZennoVex.Services.Data.Repositories;
using Xamarin.Forms.Internals;

namespace ZennoVex.Services.Data.Services
{
    internal abstract class DeferrableDataService<TDomain, TData> : DataService<TDomain, TData>, IDeferrableDataService<TDomain, TData>
                                                                   where TDomain : class, IDeferrableEntity
                                                                   where TData : RealmObject, IDeferrableData
    {
        /// <summary>
        /// Narrows the base repository to the deferrable interface; the cast holds because the only
        /// constructor takes an IDeferrableRepository.
        /// </summary>
        protected new IDeferrableRepository<TData> Repository => (IDeferrableRepository<TData>) base.Repository;

        protected DeferrableDataService(IDeferrableRepository<TData> repository) : base(repository) { }

        public async Task<IList<TDomain>> GetAllLocal()
        {
            return await ExecuteAndMapList(Repository.GetAllLocal);
        }

        public async Task<IEnumerable<TDomain>> GetAllByIdsWithDeferredActions(IEnumerable<string> ids)
        {
            return await ExecuteAndMapList(async () => await Repository.GetAllByIdsWithDeferredActions(ids));
        }

        /// <summary>
        /// Looks up by the entity's Id alone; no other property of the passed object is used.
        /// </summary>
        public virtual async Task<TDomain> Get(TDomain domain)
        {
            return await base.Get(domain.Id);
        }

        public async Task<DataSetId> InsertDeferredActionState(TDomain entity, string actionId)
        {
            try
            {
                // A new entity gets its GUID before mapping, so the composite id and the returned
                // DataSetId are built from the same id.
                if (entity.Id == null)
                    entity.Id = Guid.NewGuid().ToString();

                var data = MapToData(entity);

                // Only the mapped data gets the composite id; the domain entity keeps its plain
                // id. For example, entity "abc" with action "close" is stored as "abc/close".
                WrapId(entity, actionId, data);

                await Repository.InsertDeferredActionState(data);

                return GetDataSetId(entity);
            }
            catch (Exception e)
            {
                e.TrackError();
                throw;
            }
        }

        /// <summary>
        /// GetDeferredActionState and DeleteDeferredActionState build the id inline as id + "/" +
        /// actionId, so their lookups match only while an override of this method produces that
        /// same string.
        /// </summary>
        protected virtual void WrapId(TDomain entity, string actionId, TData data)
        {
            data.Id = entity.Id + "/" + actionId;
        }

        public async Task<TDomain> GetDeferredActionState(string id, string actionId)
        {
            try
            {
                var data = await Repository.GetDeferredActionState(id + "/" + actionId);
                var result = MapDeferredActionStateDataToDomain(data);

                RestoreId(result);

                return result;
            }
            catch (Exception e)
            {
                e.TrackError();
                throw;
            }
        }

        /// <summary>
        /// Converts a stored state back to the domain type. A state that AutoMapper or the JSON
        /// reader cannot read is removed from the repository, so it is not read again. Any other
        /// exception is only logged. Every exception is rethrown.
        /// </summary>
        private TDomain MapDeferredActionStateDataToDomain(TData data)
        {
            try
            {
                return DataMapper.Map<TData, TDomain>(data);
            }
            catch (AutoMapperMappingException autoMapperException)
            {
                autoMapperException.TrackError();
                Repository.DeleteDeferredActionState(data);
                throw;
            }
            catch (JsonReaderException jsonException)
            {
                jsonException.TrackError();
                Repository.DeleteDeferredActionState(data);
                throw;
            }
            catch (Exception e)
            {
                e.TrackError();
                throw;
            }
        }
        /// <summary>
        /// Keeps the text before the first slash: "abc/close" becomes "abc". An id with no slash
        /// stays unchanged, because Split then returns the whole string as its only part.
        /// </summary>
        protected virtual void RestoreId(TDomain entity)
        {
            if (entity == null)
                return;

            var parts = entity.Id.Split('/');

            if (parts.Length == 0)
                return;

            entity.Id = parts.FirstOrDefault();
        }

        public async Task<DataSetId> DeleteDeferredActionState(TDomain entity, string actionId)
        {
            try
            {
                var data = MapToData(entity);

                // The composite id is built here directly, not through WrapId.
                data.Id = entity.Id + "/" + actionId;

                await Repository.DeleteDeferredActionState(data);

                return GetDataSetId(entity);
            }
            catch (Exception e)
            {
                e.TrackError();
                throw;
            }
        }

        /// <summary>
        /// Inserts each state in turn, awaiting each one; if one throws, the loop stops and the
        /// states already inserted remain.
        /// </summary>
        public async Task InsertAllDeferredActionStates(IList<TDomain> actionStates, string actionId)
        {
            foreach (var actionState in actionStates)
            {
                await InsertDeferredActionState(actionState, actionId);
            }
        }

        /// <summary>
        /// Gives a GUID to an entity whose id is null or empty before the base pre-insert step
        /// runs.
        /// </summary>
        protected override Task OnPreInsert(TDomain entity)
        {
            if (entity != null && string.IsNullOrEmpty(entity.Id))
                entity.Id = Guid.NewGuid().ToString();

            return base.OnPreInsert(entity);
        }
        public virtual async Task<DataSetId> SyncId(string localId, TDomain entity)
        {
            return await SyncIdInOwnRecord(localId, entity);
        }

        /// <summary>
        /// Swaps the local record for one mapped from the remote entity. The local DataSetId is
        /// taken before the delete, and the new record is marked as not local. The result merges
        /// both ids, so it covers the old record's data sets and the new one's. Returns null when
        /// no record has localId.
        /// </summary>
        private async Task<DataSetId> SyncIdInOwnRecord(string localId, TDomain remote)
        {
            var local = await Repository.Get(localId);

            if (local != null)
            {
                var newData = MapToData(remote);

                var dataSetId = GetDataSetId(local);

                await Repository.Delete(local);
                newData.IsLocal = false;
                await Repository.Insert(newData);

                return dataSetId.Merge(GetDataSetId(newData));
            }
            return null;
        }
        /// <summary>
        /// Repoints records that reference a local GUID to the numeric server id. Each record is
        /// deleted, changed through the setter, and inserted again. Nothing happens when no record
        /// matches.
        /// </summary>
        protected async Task SyncReferencedIds(Guid localReferencedId, long remoteReferencedId, Func<string, Task<IList<TData>>> repositoryGetAllByReferencedId, Action<TData, string> referencedIdSetter)
        {
            var dataList = await repositoryGetAllByReferencedId(localReferencedId.ToString());

            if (dataList != null && dataList.Any())
            {
                await Repository.DeleteAll(dataList);

                dataList.ForEach(data => referencedIdSetter(data, remoteReferencedId.ToString()));

                await Repository.InsertAll(dataList);
            }
        }

        /// <summary>
        /// Each state is mapped and its composite id is cut back to the plain entity id; a mapping
        /// failure ends the loop and propagates.
        /// </summary>
        public async Task<List<TDomain>> GetAllDeferredActionStates(Expression<Func<TData, bool>> predicate, string actionId)
        {
            var dataList = await Repository.GetAllDeferredActionStates(predicate, actionId);
            var result = new List<TDomain>();

            foreach (var data in dataList)
            {
                var domain = MapDeferredActionStateDataToDomain(data);

                RestoreId(domain);
                result.Add(domain);
            }

            return result;
        }

        public Task DeleteAllDeferredActionStates(Expression<Func<TData, bool>> predicate, string actionId)
        {
            return Repository.DeleteAllDeferredActionState(predicate, actionId);
        }
    }
}
