/*
 * Stores and loads deferred actions, each handled by an IDeferredActionStrategy that Splat's
 * Locator resolves from the action's strategy id. Reads go through MapToEntity, which asks the
 * strategy for the concrete action type, maps the stored row to it and lets the strategy fill its
 * extra states. Writes call the strategy's SaveStates before the base insert, and deletes call
 * DeleteStates after the base delete. Replace merges a new action into an older one found for the
 * same ActionId and reuses its Id. Rows that fail to map or to parse as JSON are deleted and the
 * error is rethrown.
 */
using AutoMapper;
using Newtonsoft.Json;
using Splat;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Strategies;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.DeferredActions;
using ZennoVex.Services.Data.Repositories.DeferredActions;

namespace ZennoVex.Services.Data.Services.DeferredActions
{
    internal class DeferredActionDataService : DataService<BaseDeferredAction, DeferredActionData>, IDeferredActionDataService
    {
        /// <summary>
        /// The default template extended by one StrategyId level; the next template appends
        /// StrategyId and then Status.
        /// </summary>
        public DataSetTemplate DeferredActionsByType => DefaultDataSetTemplate.CreateTemplateByAppendingLevels("StrategyId");
        public DataSetTemplate DeferredActionsByTypeAndStatus => DefaultDataSetTemplate.CreateTemplateByAppendingLevels("StrategyId", "Status");

        /// <summary>
        /// The base repository viewed as IDeferredActionRepository for the queue and lookup queries
        /// below; the cast holds because the constructor only accepts that type.
        /// </summary>
        protected IDeferredActionRepository Repository => (IDeferredActionRepository)base.Repository;

        public DeferredActionDataService(IDeferredActionRepository repository) : base(repository)
        {}

        protected override BaseDeferredAction MapToEntity(DeferredActionData entity)
        {
            if (entity == null)
                return null;

            // An unknown strategy id yields null, so lists mapped from such rows hold null entries
            // rather than skipping them.
            var strategy = Locator.Current.GetService<IDeferredActionStrategy>(entity.StrategyId);
            if (strategy == null)
                return null;

            try
            {
                // The target type comes from the strategy at run time, so one stored shape serves
                // every action subclass; FillStates is waited on synchronously because this
                // override is not async.
                var action = DataMapper.Map(entity, typeof(DeferredActionData), strategy.GetActionType()) as BaseDeferredAction;
                strategy.FillStates(action).GetAwaiter().GetResult();

                return action;
            }
            catch (AutoMapperMappingException ex)
            {
                // A row that cannot be mapped is logged and removed from the repository before the
                // exception is rethrown, so the caller still sees the failure but the row is not
                // read again; the JSON case below does the same.
                ex.TrackError();
                Repository.Delete(entity);
                throw;
            }
            catch (JsonReaderException ex)
            {
                ex.TrackError();
                Repository.Delete(entity);
                throw;
            }
        }

        /// <summary>
        /// Maps each row through MapToEntity in order; any exception, including those that already
        /// deleted a row, is logged again and rethrown, so one bad row fails the whole list.
        /// </summary>
        protected override IList<BaseDeferredAction> MapToEntitiesList(IList<DeferredActionData> dataList)
        {
            try
            {
                var resultList = new List<BaseDeferredAction>();
                foreach (var dataEntry in dataList)
                {
                    resultList.Add(MapToEntity(dataEntry));
                }
                System.Console.WriteLine("MapToEntitiesList - Mapped");
                return resultList;
            }
            catch (Exception ex)
            {
                ex.TrackError();
                throw;
            }
        }

        public override async Task<DataSetId> Delete(BaseDeferredAction entity)
        {
            // The row is deleted first, then the strategy removes the extra states; if no strategy
            // is registered for the type, only the row is deleted.
            var dataSetId = await base.Delete(entity);

            var strategy = Locator.Current.GetService<IDeferredActionStrategy>(entity.Type.ToStrategyId());
            if (strategy != null)
                await strategy.DeleteStates(entity);

            return dataSetId;
        }

        public override async Task<DataSetId> InsertAll(IEnumerable<BaseDeferredAction> entities)
        {
            // Inserts one at a time through Insert so each entity's states are saved; entities
            // with no strategy are skipped without error, yet the returned id is still built from
            // the whole input.
            foreach (var entity in entities)
            {
                await Insert(entity);
            }

            return this.GetDataSetId(entities);
        }

        public override async Task<DataSetId> Insert(BaseDeferredAction entity)
        {
            var strategy = Locator.Current.GetService<IDeferredActionStrategy>(entity.Type.ToStrategyId());
            // Without a strategy nothing is written, not even the states, and null is returned.
            if (strategy == null)
                return null;

            // States are saved before the Id is assigned, so SaveStates sees the Id exactly as
            // passed in, which may be empty.
            await strategy.SaveStates(entity);

            // A missing id is filled from the current UTC tick count, kept unique per insert.
            if (string.IsNullOrEmpty(entity.Id))
                entity.Id = BaseDeferredAction.NextId();

            return await base.Insert(entity);
        }

        public async Task<IList<BaseDeferredAction>> GetAllOrdered()
        {
            return await ExecuteAndMapList(Repository.GetAllOrdered);
        }

        public async Task<BaseDeferredAction> GetNextInQueue(bool forced = false)
        {
            try
            {
                // forced is passed on to the repository's GetFirstAvailable; the single row found
                // is mapped through MapToEntity.
                return await ExecuteAndMapOne(async () => await Repository.GetFirstAvailable(forced));
            }
            catch (Exception ex)
            {
                ex.TrackError();
                throw;
            }
        }

        /// <summary>
        /// When an existing action for newAction.ActionId and currentId maps, the strategy for the
        /// new action's type merges the old one into the new, and the result takes the old Id.
        /// Insert only fills an empty Id, so the stored action keeps the old Id; with no old
        /// action, newAction is inserted unchanged.
        /// </summary>
        public async Task<DataSetId> Replace(BaseDeferredAction newAction, string currentId)
        {
            var oldEntity = await Repository.GetFirstForReplace(newAction.ActionId, currentId);
            var oldDomainEntity = MapToEntity(oldEntity);

            if (oldDomainEntity != null)
            {
                var strategy = Locator.Current.GetService<IDeferredActionStrategy>(newAction.Type.ToStrategyId());
                if (strategy != null)
                    newAction = await strategy.MergeActions(oldDomainEntity, newAction);

                newAction.Id = oldDomainEntity.Id;
            }

            return await Insert(newAction);
        }

        public async Task<BaseDeferredAction> GetFirstForReplace(string actionId, string currentId)
        {
            var oldEntity = await Repository.GetFirstForReplace(actionId, currentId);
            return MapToEntity(oldEntity);
        }

        /// <summary>
        /// These lookups map through MapToEntitiesList or MapToEntity, so they share the null
        /// results and the delete-and-rethrow handling above.
        /// </summary>
        public async Task<IList<BaseDeferredAction>> GetAllByActionIds(IList<string> actionIds)
        {
            var data = await Repository.GetAllByActionIds(actionIds);
            return MapToEntitiesList(data);
        }

        public async Task<BaseDeferredAction> FirstRelatedActionsAheadInQueue(BaseDeferredAction action, IList<string> relatedActionIds)
        {
            var data = await Repository.FirstRelatedActionsAheadInQueue(action, relatedActionIds);
            return MapToEntity(data);
        }

        public async Task<IList<BaseDeferredAction>> GetAllByIds(IList<string> deferredActionIds)
        {
            var data = await Repository.GetAllByIdsIn(deferredActionIds);
            return MapToEntitiesList(data);
        }

        public async Task<IList<BaseDeferredAction>> GetAllByStrategyId(string strategyId)
        {
            var data = await Repository.GetAllByStrategyId(strategyId);
            return MapToEntitiesList(data);
        }

        public async Task<int> CountAllByStrategyId(string strategyId)
        {
            // Counts in the repository without mapping, so rows whose strategy is missing are
            // still counted, while GetAllByStrategyId returns null for them.
            return await Repository.CountAllByStrategyId(strategyId);
        }
    }
}
