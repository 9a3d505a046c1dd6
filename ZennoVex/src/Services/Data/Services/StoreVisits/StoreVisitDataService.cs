/*
 * Persists store visits, mapping rows directly to the concrete StoreVisit type for single and "not
 * in" lookups. The displaying-options read instead goes through the base MapToEntitiesList. Id
 * listing is passed straight from the repository. Lookup errors are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.StoreVisits;
using ZennoVex.Services.Data.Repositories.StoreVisits;

namespace ZennoVex.Services.Data.Services.StoreVisits
{
    internal class StoreVisitDataService : DeferrableDataService<BaseStoreVisit, StoreVisitData>, IStoreVisitDataService
    {
        protected IStoreVisitRepository Repository => (IStoreVisitRepository)base.Repository;

        public StoreVisitDataService(IStoreVisitRepository storeVisitRepository) : base(storeVisitRepository)
        { }

        public override async Task<BaseStoreVisit> Get(DataSetId id)
        {
            try
            {
                // Takes the first row of the data set, or none if the data set is empty; the
                // result is mapped to StoreVisit, not through MapToEntity.
                var data = (await Repository.GetAll(id)).FirstOrDefault();
                return DataMapper.Map<StoreVisit>(data);
            }
            catch (Exception ex)
            {
                ex.TrackError();
                throw;
            }
        }
        public override async Task<BaseStoreVisit> Get(string id)
        {
            try
            {
                // Same direct mapping to StoreVisit for a lookup by string id; failures are logged
                // and rethrown.
                var data = await Repository.Get(id);
                return DataMapper.Map<StoreVisit>(data);
            }
            catch (Exception ex)
            {
                ex.TrackError();
                throw;
            }
        }

        public async Task<IList<StoreVisit>> GetAllNotIn(List<string> ids)
        {
            try
            {
                // Rows whose ids are not in ids are mapped as a list of the concrete StoreVisit
                // type.
                var data = await Repository.GetAllByIdsNotIn(ids);
                return DataMapper.Map<IList<StoreVisit>>(data);
            }
            catch (Exception ex)
            {
                ex.TrackError();
                throw;
            }
        }

        public async Task<IList<BaseStoreVisit>> GetAll(StoreVisitsDisplayingOptions displayingOptions)
        {
            // Unlike the Get overrides, this read maps with the base MapToEntitiesList to
            // BaseStoreVisit.
            var data = await Repository.GetAll(displayingOptions);
            return MapToEntitiesList(data);
        }

        public Task<IList<string>> GetAllIds()
        {
            // Returns the repository's ids without mapping or error logging.
            return Repository.GetAllIds();
        }
    }
}
