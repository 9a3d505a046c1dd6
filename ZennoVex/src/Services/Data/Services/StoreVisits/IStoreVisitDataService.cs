/*
 * Declares storage for store visits on top of the deferrable data service for BaseStoreVisit. It
 * adds queries that return full StoreVisit objects, BaseStoreVisit lists shaped by displaying
 * options, or only the id strings.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.Data.Models.StoreVisits;

namespace ZennoVex.Services.Data.Services.StoreVisits
{
    public interface IStoreVisitDataService : IDeferrableDataService<BaseStoreVisit, StoreVisitData>
    {
        Task<IList<StoreVisit>> GetAllNotIn(List<string> ids);

        Task<IList<BaseStoreVisit>> GetAll(StoreVisitsDisplayingOptions displayingOptions);

        Task<IList<string>> GetAllIds();
    }
}
